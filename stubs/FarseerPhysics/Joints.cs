// Stand-in for Farseer Physics 3.3 (not available here): a small 2D rigid-body engine written from the game's calls.
// This file: joints. A revolute joint pins a point of one body to a point of another (or of the world); a weld joint
// also holds their relative angle. Joints break when their reaction force exceeds Breakpoint.
using System;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    /// <summary>Entry of a body's list of joints.</summary>
    public sealed class JointEdge
    {
        public Joint Joint;
        /// <summary>The body at the other end (null for a joint to the world).</summary>
        public Body Other;
        public JointEdge Next;
        internal JointEdge Prev;
    }

    public abstract class Joint
    {
        const float AngularSlop = 2f / 180f * MathHelper.Pi;
        const float MaxCorrection = 0.2f;
        const float PositionCorrection = 0.5f; // share of the error fixed per pass: spreads the stretch of an over-long chain

        readonly Body _bodyA, _bodyB;      // a null body stands for the world
        readonly Vector2 _anchorA, _anchorB; // local to their body, or a world point for the world
        readonly bool _holdsAngle;
        readonly float _referenceAngle;
        readonly JointEdge _edgeA = new JointEdge(), _edgeB = new JointEdge();
        internal bool CollideConnected;

        // solver state
        Vector3 _impulse;
        Vector2 _rA, _rB;
        float _k11, _k12, _k13, _k22, _k23, _k33;

        internal Joint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool holdsAngle)
        {
            _bodyA = bodyA;
            _bodyB = bodyB;
            _anchorA = anchorA;
            _anchorB = anchorB;
            _holdsAngle = holdsAngle;
            _referenceAngle = Angle(bodyB) - Angle(bodyA);
            Enabled = true;
            Breakpoint = float.MaxValue;
        }

        public Body BodyA { get { return _bodyA; } }

        public Body BodyB { get { return _bodyB; } }

        public object UserData { get; set; }

        /// <summary>False once the joint has broken.</summary>
        public bool Enabled { get; internal set; }

        /// <summary>Reaction force above which the joint breaks.</summary>
        public float Breakpoint { get; set; }

        /// <summary>Raised when the joint breaks, with the force that broke it.</summary>
        public event Action<Joint, float> Broke;

        internal void RaiseBroke(float force)
        {
            if (Broke != null)
            {
                Broke(this, force);
            }
        }

        internal void Link()
        {
            Link(_bodyA, _edgeA, _bodyB);
            Link(_bodyB, _edgeB, _bodyA);
        }

        void Link(Body body, JointEdge edge, Body other)
        {
            if (body == null)
            {
                return;
            }
            edge.Joint = this;
            edge.Other = other;
            edge.Prev = null;
            edge.Next = body.JointHead;
            if (body.JointHead != null)
            {
                body.JointHead.Prev = edge;
            }
            body.JointHead = edge;
            body.Awake = true;
        }

        internal void Unlink()
        {
            Unlink(_bodyA, _edgeA);
            Unlink(_bodyB, _edgeB);
        }

        static void Unlink(Body body, JointEdge edge)
        {
            if (body == null)
            {
                return;
            }
            if (edge.Prev != null) { edge.Prev.Next = edge.Next; }
            if (edge.Next != null) { edge.Next.Prev = edge.Prev; }
            if (body.JointHead == edge) { body.JointHead = edge.Next; }
            edge.Prev = edge.Next = null;
            body.Awake = true;
        }

        static float Angle(Body b) { return b == null ? 0f : b.Angle; }
        static float InvMass(Body b) { return b == null ? 0f : b.InvMass; }
        static float InvI(Body b) { return b == null ? 0f : b.InvI; }
        static Vector2 Center(Body b) { return b == null ? Vector2.Zero : b.C; }

        static Vector2 Arm(Body b, Vector2 anchor)
        {
            return b == null ? anchor : b.Xf.Rotate(anchor - b.LocalCenter);
        }

        void ComputeArmsAndMass()
        {
            _rA = Arm(_bodyA, _anchorA);
            _rB = Arm(_bodyB, _anchorB);
            float mA = InvMass(_bodyA), mB = InvMass(_bodyB), iA = InvI(_bodyA), iB = InvI(_bodyB);
            _k11 = mA + mB + iA * _rA.Y * _rA.Y + iB * _rB.Y * _rB.Y;
            _k12 = -iA * _rA.X * _rA.Y - iB * _rB.X * _rB.Y;
            _k22 = mA + mB + iA * _rA.X * _rA.X + iB * _rB.X * _rB.X;
            _k13 = -iA * _rA.Y - iB * _rB.Y;
            _k23 = iA * _rA.X + iB * _rB.X;
            _k33 = iA + iB;
        }

        Vector3 Solve(Vector2 linear, float angular)
        {
            if (_holdsAngle)
            {
                return MathX.Solve33(_k11, _k12, _k13, _k22, _k23, _k33, new Vector3(linear, angular));
            }
            Vector2 x = MathX.Solve22(_k11, _k12, _k22, linear);
            return new Vector3(x, 0f);
        }

        static void ApplyVelocity(Body b, float sign, Vector2 r, Vector3 impulse)
        {
            if (b == null)
            {
                return;
            }
            Vector2 p = new Vector2(impulse.X, impulse.Y);
            b.V += sign * b.InvMass * p;
            b.W += sign * b.InvI * (MathX.Cross(r, p) + impulse.Z);
        }

        internal void InitVelocityConstraints(float dtRatio)
        {
            ComputeArmsAndMass();
            _impulse *= dtRatio;
            ApplyVelocity(_bodyA, -1f, _rA, _impulse);
            ApplyVelocity(_bodyB, 1f, _rB, _impulse);
        }

        internal void SolveVelocityConstraints()
        {
            Vector2 vA = Vector2.Zero, vB = Vector2.Zero;
            float wA = 0f, wB = 0f;
            if (_bodyA != null) { vA = _bodyA.V; wA = _bodyA.W; }
            if (_bodyB != null) { vB = _bodyB.V; wB = _bodyB.W; }
            Vector2 cdot = vB + MathX.Cross(wB, _rB) - vA - MathX.Cross(wA, _rA);
            Vector3 impulse = -Solve(cdot, wB - wA);
            _impulse += impulse;
            ApplyVelocity(_bodyA, -1f, _rA, impulse);
            ApplyVelocity(_bodyB, 1f, _rB, impulse);
        }

        /// <summary>Moves the bodies so the anchors meet (and the angle holds); true when already close.</summary>
        internal bool SolvePositionConstraints()
        {
            ComputeArmsAndMass();
            Vector2 c1 = Center(_bodyB) + _rB - Center(_bodyA) - _rA;
            float c2 = _holdsAngle ? Angle(_bodyB) - Angle(_bodyA) - _referenceAngle : 0f;
            bool ok = c1.Length() <= Collision.Collide.LinearSlop && Math.Abs(c2) <= AngularSlop;
            if (c1.Length() > MaxCorrection)
            {
                c1 *= MaxCorrection / c1.Length();
            }
            Vector3 impulse = -PositionCorrection * Solve(c1, c2);
            Vector2 p = new Vector2(impulse.X, impulse.Y);
            if (_bodyA != null && (_bodyA.InvMass > 0f || _bodyA.InvI > 0f))
            {
                _bodyA.C -= _bodyA.InvMass * p;
                _bodyA.Angle -= _bodyA.InvI * (MathX.Cross(_rA, p) + impulse.Z);
                _bodyA.SynchronizeTransform();
            }
            if (_bodyB != null && (_bodyB.InvMass > 0f || _bodyB.InvI > 0f))
            {
                _bodyB.C += _bodyB.InvMass * p;
                _bodyB.Angle += _bodyB.InvI * (MathX.Cross(_rB, p) + impulse.Z);
                _bodyB.SynchronizeTransform();
            }
            return ok;
        }

        /// <summary>Force the joint applied over the last step (linear part).</summary>
        internal float GetReactionForce(float invDt)
        {
            return new Vector2(_impulse.X, _impulse.Y).Length() * invDt;
        }
    }

    /// <summary>Pins anchor A of body A (local) to anchor B of body B (local); the bodies turn freely.</summary>
    public class RevoluteJoint : Joint
    {
        public RevoluteJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
            : base(bodyA, bodyB, localAnchorA, localAnchorB, false)
        {
        }
    }

    /// <summary>Joins two bodies at their anchors and keeps their relative angle.</summary>
    public class WeldJoint : Joint
    {
        public WeldJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
            : base(bodyA, bodyB, localAnchorA, localAnchorB, true)
        {
        }
    }

    /// <summary>Pins a point of a body (local) to a fixed point of the world; the body turns freely.</summary>
    public class FixedRevoluteJoint : Joint
    {
        public FixedRevoluteJoint(Body body, Vector2 bodyLocalAnchor, Vector2 worldAnchor)
            : base(body, null, bodyLocalAnchor, worldAnchor, false)
        {
        }
    }
}
