// Stand-in for Farseer Physics 3.3 (not available here): a small 2D rigid-body engine written from the game's calls.
// This file: helpers that create bodies and chains of bodies.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        /// <summary>A new static body without fixtures at the position (sim units).</summary>
        public static Body CreateBody(World world, Vector2 position, object userData)
        {
            Body body = new Body(world, position);
            body.UserData = userData;
            return body;
        }
    }

    public static class PathManager
    {
        /// <summary>
        /// Places the given number of bodies at equal distances from the start to the end of the path, each with the shape.
        /// A body is turned so that its local -y axis points along the path: links joined at (0,-a) and (0,+a) then line up.
        /// </summary>
        public static List<Body> EvenlyDistributeShapesAlongPath(World world, Path path, Shape shape, BodyType type, int copies)
        {
            List<Body> bodies = new List<Body>(copies);
            float length = path.GetLength();
            for (int i = 0; i < copies; i++)
            {
                float distance = copies > 1 ? length * i / (copies - 1) : 0f;
                Vector2 direction;
                Vector2 position = path.GetPoint(distance, out direction);
                Body body = BodyFactory.CreateBody(world, position, null);
                body.BodyType = type;
                body.Rotation = (float)Math.Atan2(direction.Y, direction.X) + MathHelper.PiOver2;
                body.CreateFixture(shape);
                bodies.Add(body);
            }
            return bodies;
        }

        /// <summary>Joins each body to the next (anchor A on the first, anchor B on the second) and adds the joints to the world.</summary>
        public static List<RevoluteJoint> AttachBodiesWithRevoluteJoint(World world, List<Body> bodies, Vector2 localAnchorA, Vector2 localAnchorB,
            bool connectFirstAndLast, bool collideConnected)
        {
            List<RevoluteJoint> joints = new List<RevoluteJoint>();
            for (int i = 1; i < bodies.Count; i++)
            {
                joints.Add(Attach(world, bodies[i - 1], bodies[i], localAnchorA, localAnchorB, collideConnected));
            }
            if (connectFirstAndLast && bodies.Count > 2)
            {
                joints.Add(Attach(world, bodies[bodies.Count - 1], bodies[0], localAnchorA, localAnchorB, collideConnected));
            }
            return joints;
        }

        static RevoluteJoint Attach(World world, Body a, Body b, Vector2 localAnchorA, Vector2 localAnchorB, bool collideConnected)
        {
            RevoluteJoint joint = new RevoluteJoint(a, b, localAnchorA, localAnchorB);
            joint.CollideConnected = collideConnected;
            world.AddJoint(joint);
            return joint;
        }
    }
}
