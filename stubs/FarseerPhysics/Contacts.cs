// Stand-in for Farseer Physics 3.3 (not available here): a small 2D rigid-body engine written from the game's calls.
// This file: a contact between two fixtures and its solver (sequential impulses with warm starting, friction,
// restitution, then position correction).
using System;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>
    /// Holds the manifold of one fixture pair and solves it. Update recomputes the manifold and
    /// keeps the stored impulses of points whose Id.Key still matches. InitVelocityConstraints
    /// scales those impulses by dtRatio into per-point solver state. StoreImpulses writes the
    /// solved impulses back into the manifold, so the next Update and InitVelocityConstraints can
    /// reuse them. OnCollision runs only on the step touching begins; a false from either fixture
    /// leaves Enabled false until touching ends. SolvePositionConstraints recomputes the world
    /// points for each point, because every push moves the bodies.
    /// </summary>
    public class Contact
    {
        const float Baumgarte = 0.2f;
        const float MaxLinearCorrection = 0.2f;
        const float RestitutionThreshold = 1f;

        struct SolverPoint
        {
            public Vector2 RA, RB;
            public float NormalMass, TangentMass, Bias;
            public float NormalImpulse, TangentImpulse;
        }

        internal readonly Fixture FixtureA, FixtureB;
        internal readonly long Key;
        internal bool Touching;
        internal bool Enabled = true;
        internal bool Destroyed;
        Manifold _manifold;

        // solver state of the current sub-step
        readonly SolverPoint[] _points = new SolverPoint[2];
        int _count;
        Vector2 _normal;
        float _friction, _restitution;

        internal Contact(Fixture a, Fixture b, long key)
        {
            FixtureA = a;
            FixtureB = b;
            Key = key;
        }

        public Manifold Manifold { get { return _manifold; } }

        /// <summary>Normal (from A to B) and contact points in world coordinates; unused points are zero.</summary>
        public void GetWorldManifold(out Vector2 normal, out FixedArray2<Vector2> points)
        {
            FixedArray2<float> separations;
            Collide.WorldPoints(ref _manifold, ref FixtureA.Body.Xf, FixtureA.Shape.SkinRadius, ref FixtureB.Body.Xf, FixtureB.Shape.SkinRadius,
                out normal, out points, out separations);
        }

        /// <summary>Rebuilds the manifold, keeps the impulses of matching points, raises OnCollision on begin-touch.</summary>
        internal void Update()
        {
            Manifold old = _manifold;
            Collide.Compute(ref _manifold, FixtureA.Shape, ref FixtureA.Body.Xf, FixtureB.Shape, ref FixtureB.Body.Xf);
            for (int i = 0; i < _manifold.PointCount; i++)
            {
                ManifoldPoint p = _manifold.Points[i];
                p.NormalImpulse = 0f;
                p.TangentImpulse = 0f;
                for (int j = 0; j < old.PointCount; j++)
                {
                    if (old.Points[j].Id.Key == p.Id.Key)
                    {
                        p.NormalImpulse = old.Points[j].NormalImpulse;
                        p.TangentImpulse = old.Points[j].TangentImpulse;
                        break;
                    }
                }
                _manifold.Points[i] = p;
            }

            bool wasTouching = Touching;
            Touching = _manifold.PointCount > 0;
            if (Touching && !wasTouching)
            {
                bool enabled = true;
                if (FixtureA.OnCollision != null)
                {
                    enabled = FixtureA.OnCollision(FixtureA, FixtureB, this);
                }
                if (FixtureB.OnCollision != null)
                {
                    enabled = FixtureB.OnCollision(FixtureB, FixtureA, this) && enabled;
                }
                Enabled = enabled;
            }
            else if (!Touching)
            {
                Enabled = true;
            }
        }

        internal void InitVelocityConstraints(float dtRatio)
        {
            Body a = FixtureA.Body, b = FixtureB.Body;
            _friction = (float)Math.Sqrt(FixtureA.Friction * FixtureB.Friction);
            _restitution = Math.Max(FixtureA.Restitution, FixtureB.Restitution);

            FixedArray2<Vector2> points;
            FixedArray2<float> separations;
            Collide.WorldPoints(ref _manifold, ref a.Xf, FixtureA.Shape.SkinRadius, ref b.Xf, FixtureB.Shape.SkinRadius,
                out _normal, out points, out separations);
            Vector2 tangent = MathX.Cross(_normal, 1f);
            _count = _manifold.PointCount;

            for (int i = 0; i < _count; i++)
            {
                SolverPoint sp = new SolverPoint();
                sp.RA = points[i] - a.C;
                sp.RB = points[i] - b.C;
                float rnA = MathX.Cross(sp.RA, _normal), rnB = MathX.Cross(sp.RB, _normal);
                float k = a.InvMass + b.InvMass + a.InvI * rnA * rnA + b.InvI * rnB * rnB;
                sp.NormalMass = k > 0f ? 1f / k : 0f;
                float rtA = MathX.Cross(sp.RA, tangent), rtB = MathX.Cross(sp.RB, tangent);
                k = a.InvMass + b.InvMass + a.InvI * rtA * rtA + b.InvI * rtB * rtB;
                sp.TangentMass = k > 0f ? 1f / k : 0f;

                float vn = Vector2.Dot(_normal, b.V + MathX.Cross(b.W, sp.RB) - a.V - MathX.Cross(a.W, sp.RA));
                sp.Bias = vn < -RestitutionThreshold ? -_restitution * vn : 0f;

                // last step's impulses, applied by WarmStart
                sp.NormalImpulse = dtRatio * _manifold.Points[i].NormalImpulse;
                sp.TangentImpulse = dtRatio * _manifold.Points[i].TangentImpulse;
                _points[i] = sp;
            }
        }

        /// <summary>
        /// Starts from last step's impulses. Runs once every contact has taken its restitution bias from the velocities
        /// before any warm start: a warm start pushing a light body hard would otherwise look like an impact and bounce.
        /// </summary>
        internal void WarmStart()
        {
            Vector2 tangent = MathX.Cross(_normal, 1f);
            for (int i = 0; i < _count; i++)
            {
                Apply(FixtureA.Body, FixtureB.Body, _points[i].RA, _points[i].RB, _points[i].NormalImpulse * _normal + _points[i].TangentImpulse * tangent);
            }
        }

        static void Apply(Body a, Body b, Vector2 rA, Vector2 rB, Vector2 p)
        {
            a.V -= a.InvMass * p;
            a.W -= a.InvI * MathX.Cross(rA, p);
            b.V += b.InvMass * p;
            b.W += b.InvI * MathX.Cross(rB, p);
        }

        internal void SolveVelocityConstraints()
        {
            // written out in scalars: this loop runs most often
            Body a = FixtureA.Body, b = FixtureB.Body;
            float mA = a.InvMass, iA = a.InvI, mB = b.InvMass, iB = b.InvI;
            float vAx = a.V.X, vAy = a.V.Y, wA = a.W, vBx = b.V.X, vBy = b.V.Y, wB = b.W;
            float nx = _normal.X, ny = _normal.Y, tx = ny, ty = -nx;

            for (int pass = 0; pass < 2; pass++) // friction first, then the normal impulses
            {
                for (int i = 0; i < _count; i++)
                {
                    SolverPoint sp = _points[i];
                    float dvx = vBx - wB * sp.RB.Y - vAx + wA * sp.RA.Y;
                    float dvy = vBy + wB * sp.RB.X - vAy - wA * sp.RA.X;
                    float px, py;
                    if (pass == 0)
                    {
                        float lambda = -sp.TangentMass * (dvx * tx + dvy * ty);
                        float maxFriction = _friction * sp.NormalImpulse;
                        float newImpulse = MathHelper.Clamp(sp.TangentImpulse + lambda, -maxFriction, maxFriction);
                        lambda = newImpulse - sp.TangentImpulse;
                        sp.TangentImpulse = newImpulse;
                        px = lambda * tx;
                        py = lambda * ty;
                    }
                    else
                    {
                        float lambda = -sp.NormalMass * (dvx * nx + dvy * ny - sp.Bias);
                        float newImpulse = Math.Max(sp.NormalImpulse + lambda, 0f);
                        lambda = newImpulse - sp.NormalImpulse;
                        sp.NormalImpulse = newImpulse;
                        px = lambda * nx;
                        py = lambda * ny;
                    }
                    vAx -= mA * px;
                    vAy -= mA * py;
                    wA -= iA * (sp.RA.X * py - sp.RA.Y * px);
                    vBx += mB * px;
                    vBy += mB * py;
                    wB += iB * (sp.RB.X * py - sp.RB.Y * px);
                    _points[i] = sp;
                }
            }

            a.V = new Vector2(vAx, vAy);
            a.W = wA;
            b.V = new Vector2(vBx, vBy);
            b.W = wB;
        }

        /// <summary>Pushes overlapping bodies apart; true when the overlap is already small.</summary>
        internal bool SolvePositionConstraints()
        {
            Body a = FixtureA.Body, b = FixtureB.Body;
            bool moveA = a.InvMass > 0f || a.InvI > 0f, moveB = b.InvMass > 0f || b.InvI > 0f;
            float minSeparation = 0f;
            for (int i = 0; i < _count; i++)
            {
                Vector2 normal;
                FixedArray2<Vector2> points;
                FixedArray2<float> separations;
                Collide.WorldPoints(ref _manifold, ref a.Xf, FixtureA.Shape.SkinRadius, ref b.Xf, FixtureB.Shape.SkinRadius,
                    out normal, out points, out separations);
                Vector2 point = points[i];
                float separation = separations[i];
                minSeparation = Math.Min(minSeparation, separation);

                float c = MathHelper.Clamp(Baumgarte * (separation + Collide.LinearSlop), -MaxLinearCorrection, 0f);
                Vector2 rA = point - a.C, rB = point - b.C;
                float rnA = MathX.Cross(rA, normal), rnB = MathX.Cross(rB, normal);
                float k = a.InvMass + b.InvMass + a.InvI * rnA * rnA + b.InvI * rnB * rnB;
                Vector2 p = (k > 0f ? -c / k : 0f) * normal;

                if (moveA)
                {
                    a.C -= a.InvMass * p;
                    a.Angle -= a.InvI * MathX.Cross(rA, p);
                    a.SynchronizeTransform();
                }
                if (moveB)
                {
                    b.C += b.InvMass * p;
                    b.Angle += b.InvI * MathX.Cross(rB, p);
                    b.SynchronizeTransform();
                }
            }
            return minSeparation >= -3f * Collide.LinearSlop;
        }

        internal void StoreImpulses()
        {
            for (int i = 0; i < _count; i++)
            {
                ManifoldPoint p = _manifold.Points[i];
                p.NormalImpulse = _points[i].NormalImpulse;
                p.TangentImpulse = _points[i].TangentImpulse;
                _manifold.Points[i] = p;
            }
        }

        internal void RaiseAfterCollision()
        {
            if (FixtureA.AfterCollision != null)
            {
                FixtureA.AfterCollision(FixtureA, FixtureB, this);
            }
            if (FixtureB.AfterCollision != null)
            {
                FixtureB.AfterCollision(FixtureB, FixtureA, this);
            }
        }
    }
}
