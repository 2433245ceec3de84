// Stand-in for Farseer Physics 3.3 (not available here): a small 2D rigid-body engine written from the game's calls.
// This file: bounding boxes, shapes (convex polygon, circle), contact manifolds and the narrow phase that builds them.
using System;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision
{
    /// <summary>Axis-aligned box.</summary>
    public struct AABB
    {
        public Vector2 LowerBound;
        public Vector2 UpperBound;

        public AABB(Vector2 min, Vector2 max)
        {
            LowerBound = min;
            UpperBound = max;
        }

        public AABB(Vector2 center, float width, float height)
        {
            Vector2 half = new Vector2(width / 2f, height / 2f);
            LowerBound = center - half;
            UpperBound = center + half;
        }

        public Vector2 Center { get { return (LowerBound + UpperBound) / 2f; } }

        /// <summary>Half size.</summary>
        public Vector2 Extents { get { return (UpperBound - LowerBound) / 2f; } }

        public bool Contains(ref Vector2 point)
        {
            return point.X >= LowerBound.X && point.X <= UpperBound.X && point.Y >= LowerBound.Y && point.Y <= UpperBound.Y;
        }

        internal bool Overlaps(ref AABB other)
        {
            return LowerBound.X <= other.UpperBound.X && other.LowerBound.X <= UpperBound.X
                && LowerBound.Y <= other.UpperBound.Y && other.LowerBound.Y <= UpperBound.Y;
        }

        internal void Combine(ref AABB other)
        {
            LowerBound = Vector2.Min(LowerBound, other.LowerBound);
            UpperBound = Vector2.Max(UpperBound, other.UpperBound);
        }
    }

    public enum ManifoldType
    {
        Circles,
        FaceA,
        FaceB
    }

    /// <summary>Identifies the features that made a contact point, so impulses carry over between steps.</summary>
    public struct ContactID
    {
        public uint Key;
    }

    public struct ManifoldPoint
    {
        /// <summary>Circles/FaceA: the point on body B; FaceB: the point on body A (local to that body).</summary>
        public Vector2 LocalPoint;
        public float NormalImpulse;
        public float TangentImpulse;
        public ContactID Id;
    }

    /// <summary>Contact points of two touching shapes, in body-local terms.</summary>
    public struct Manifold
    {
        /// <summary>Circles: unused; FaceA: normal on body A; FaceB: normal on body B (local).</summary>
        public Vector2 LocalNormal;
        /// <summary>Circles: centre of circle A; FaceA/FaceB: a point on the reference face (local).</summary>
        public Vector2 LocalPoint;
        public FixedArray2<ManifoldPoint> Points;
        public ManifoldType Type;
        public int PointCount;
    }

    /// <summary>The narrow phase: builds the manifold of two shapes placed by their transforms.</summary>
    internal static class Collide
    {
        public const float LinearSlop = 0.005f;

        /// <summary>
        /// Only polygon and circle shapes reach the narrow phase here, whereas Farseer 3.3 also
        /// collides edge and loop shapes.
        /// </summary>
        public static void Compute(ref Manifold m, Shapes.Shape a, ref Transform xfA, Shapes.Shape b, ref Transform xfB)
        {
            m.PointCount = 0;
            Shapes.PolygonShape pa = a as Shapes.PolygonShape, pb = b as Shapes.PolygonShape;
            if (pa != null && pb != null)
            {
                Polygons(ref m, pa, ref xfA, pb, ref xfB);
            }
            else if (pa != null)
            {
                PolygonAndCircle(ref m, pa, ref xfA, (Shapes.CircleShape)b, ref xfB);
            }
            else
            {
                Circles(ref m, (Shapes.CircleShape)a, ref xfA, (Shapes.CircleShape)b, ref xfB);
            }
        }

        static void Circles(ref Manifold m, Shapes.CircleShape a, ref Transform xfA, Shapes.CircleShape b, ref Transform xfB)
        {
            Vector2 d = xfB.Apply(b.Position) - xfA.Apply(a.Position);
            float r = a.Radius + b.Radius + LinearSlop;
            if (d.LengthSquared() > r * r)
            {
                return;
            }
            m.Type = ManifoldType.Circles;
            m.LocalPoint = a.Position;
            m.LocalNormal = Vector2.Zero;
            m.PointCount = 1;
            m.Points[0] = new ManifoldPoint { LocalPoint = b.Position };
        }

        static void PolygonAndCircle(ref Manifold m, Shapes.PolygonShape poly, ref Transform xfA, Shapes.CircleShape circle, ref Transform xfB)
        {
            Vector2 c = xfA.InvApply(xfB.Apply(circle.Position)); // circle centre in the polygon's frame
            float radius = circle.Radius + LinearSlop;
            Vector2[] v = poly.V, n = poly.N;

            int face = 0;
            float separation = float.MinValue;
            for (int i = 0; i < v.Length; i++)
            {
                float s = Vector2.Dot(n[i], c - v[i]);
                if (s > radius)
                {
                    return;
                }
                if (s > separation)
                {
                    separation = s;
                    face = i;
                }
            }

            Vector2 v1 = v[face], v2 = v[(face + 1) % v.Length];
            m.Type = ManifoldType.FaceA;
            m.PointCount = 1;
            m.Points[0] = new ManifoldPoint { LocalPoint = circle.Position };

            if (separation > 0f && Vector2.Dot(c - v1, v2 - v1) <= 0f)
            {
                // vertex region of v1
                if (Vector2.DistanceSquared(c, v1) > radius * radius) { m.PointCount = 0; return; }
                m.LocalNormal = Vector2.Normalize(c - v1);
                m.LocalPoint = v1;
            }
            else if (separation > 0f && Vector2.Dot(c - v2, v1 - v2) <= 0f)
            {
                if (Vector2.DistanceSquared(c, v2) > radius * radius) { m.PointCount = 0; return; }
                m.LocalNormal = Vector2.Normalize(c - v2);
                m.LocalPoint = v2;
            }
            else
            {
                m.LocalNormal = n[face];
                m.LocalPoint = (v1 + v2) * 0.5f;
            }
        }

        /// <summary>Largest separation of poly2 from one of poly1's faces (both placed in the world).</summary>
        static float MaxSeparation(Shapes.PolygonShape p1, ref Transform xf1, Shapes.PolygonShape p2, ref Transform xf2, out int edge)
        {
            edge = 0;
            float max = float.MinValue;
            for (int i = 0; i < p1.V.Length; i++)
            {
                // face of p1 expressed in p2's frame
                Vector2 n = xf2.InvRotate(xf1.Rotate(p1.N[i]));
                Vector2 v = xf2.InvApply(xf1.Apply(p1.V[i]));
                float min = float.MaxValue;
                for (int j = 0; j < p2.V.Length; j++)
                {
                    min = Math.Min(min, Vector2.Dot(n, p2.V[j] - v));
                }
                if (min > max)
                {
                    max = min;
                    edge = i;
                }
            }
            return max;
        }

        struct ClipVertex
        {
            public Vector2 V;
            public uint Id;
        }

        static int Clip(ClipVertex[] input, ClipVertex[] output, Vector2 normal, float offset, uint clipId)
        {
            int count = 0;
            float d0 = Vector2.Dot(normal, input[0].V) - offset;
            float d1 = Vector2.Dot(normal, input[1].V) - offset;
            if (d0 <= 0f) { output[count++] = input[0]; }
            if (d1 <= 0f) { output[count++] = input[1]; }
            if (d0 * d1 < 0f)
            {
                float t = d0 / (d0 - d1);
                output[count].V = input[0].V + t * (input[1].V - input[0].V);
                output[count].Id = clipId;
                count++;
            }
            return count;
        }

        [ThreadStatic] static ClipVertex[] _inc, _clip1, _clip2;

        static void Polygons(ref Manifold m, Shapes.PolygonShape pA, ref Transform xfA, Shapes.PolygonShape pB, ref Transform xfB)
        {
            int edgeA, edgeB;
            float sepA = MaxSeparation(pA, ref xfA, pB, ref xfB, out edgeA);
            if (sepA > LinearSlop)
            {
                return;
            }
            float sepB = MaxSeparation(pB, ref xfB, pA, ref xfA, out edgeB);
            if (sepB > LinearSlop)
            {
                return;
            }

            Shapes.PolygonShape refP, incP;
            Transform refXf, incXf;
            int edge;
            bool flip;
            if (sepB > sepA + 0.1f * LinearSlop)
            {
                refP = pB; incP = pA; refXf = xfB; incXf = xfA; edge = edgeB; flip = true;
            }
            else
            {
                refP = pA; incP = pB; refXf = xfA; incXf = xfB; edge = edgeA; flip = false;
            }

            // incident edge: the face of the other polygon most against the reference normal
            Vector2 refNormalInInc = incXf.InvRotate(refXf.Rotate(refP.N[edge]));
            int inc = 0;
            float minDot = float.MaxValue;
            for (int i = 0; i < incP.N.Length; i++)
            {
                float d = Vector2.Dot(refNormalInInc, incP.N[i]);
                if (d < minDot)
                {
                    minDot = d;
                    inc = i;
                }
            }
            int inc2 = (inc + 1) % incP.V.Length;

            if (_inc == null) { _inc = new ClipVertex[2]; _clip1 = new ClipVertex[2]; _clip2 = new ClipVertex[2]; }
            uint baseId = ((uint)edge << 20) | (flip ? 1u << 28 : 0u);
            _inc[0].V = incXf.Apply(incP.V[inc]);
            _inc[0].Id = baseId | (uint)inc | (1u << 16);
            _inc[1].V = incXf.Apply(incP.V[inc2]);
            _inc[1].Id = baseId | (uint)inc2 | (1u << 16);

            int e2 = (edge + 1) % refP.V.Length;
            Vector2 v11 = refXf.Apply(refP.V[edge]), v12 = refXf.Apply(refP.V[e2]);
            Vector2 tangent = Vector2.Normalize(v12 - v11);
            Vector2 normal = MathX.Cross(tangent, 1f);

            if (Clip(_inc, _clip1, -tangent, -Vector2.Dot(tangent, v11), baseId | (uint)edge | (2u << 16) | ((uint)inc << 8)) < 2)
            {
                return;
            }
            if (Clip(_clip1, _clip2, tangent, Vector2.Dot(tangent, v12), baseId | (uint)e2 | (2u << 16) | ((uint)inc << 8)) < 2)
            {
                return;
            }

            float front = Vector2.Dot(normal, v11);
            m.Type = flip ? ManifoldType.FaceB : ManifoldType.FaceA;
            m.LocalNormal = refP.N[edge];
            m.LocalPoint = (refP.V[edge] + refP.V[e2]) * 0.5f;
            int count = 0;
            for (int i = 0; i < 2; i++)
            {
                if (Vector2.Dot(normal, _clip2[i].V) - front <= LinearSlop)
                {
                    ManifoldPoint mp = new ManifoldPoint();
                    mp.LocalPoint = incXf.InvApply(_clip2[i].V);
                    mp.Id.Key = _clip2[i].Id;
                    m.Points[count++] = mp;
                }
            }
            m.PointCount = count;
        }

        /// <summary>World normal (from A to B), and per point the world position and separation.</summary>
        public static void WorldPoints(ref Manifold m, ref Transform xfA, float radiusA, ref Transform xfB, float radiusB,
            out Vector2 normal, out FixedArray2<Vector2> points, out FixedArray2<float> separations)
        {
            normal = Vector2.Zero;
            points = new FixedArray2<Vector2>();
            separations = new FixedArray2<float>();
            if (m.PointCount == 0)
            {
                return;
            }
            switch (m.Type)
            {
                case ManifoldType.Circles:
                {
                    Vector2 pA = xfA.Apply(m.LocalPoint), pB = xfB.Apply(m.Points[0].LocalPoint);
                    Vector2 d = pB - pA;
                    normal = d.LengthSquared() > 1e-12f ? Vector2.Normalize(d) : Vector2.UnitX;
                    Vector2 cA = pA + radiusA * normal, cB = pB - radiusB * normal;
                    points[0] = (cA + cB) * 0.5f;
                    separations[0] = Vector2.Dot(cB - cA, normal);
                    break;
                }
                case ManifoldType.FaceA:
                case ManifoldType.FaceB:
                {
                    bool faceA = m.Type == ManifoldType.FaceA;
                    Transform refXf = faceA ? xfA : xfB, incXf = faceA ? xfB : xfA;
                    float refR = faceA ? radiusA : radiusB, incR = faceA ? radiusB : radiusA;
                    Vector2 n = refXf.Rotate(m.LocalNormal);
                    Vector2 plane = refXf.Apply(m.LocalPoint);
                    for (int i = 0; i < m.PointCount; i++)
                    {
                        Vector2 clip = incXf.Apply(m.Points[i].LocalPoint);
                        float s = Vector2.Dot(clip - plane, n);
                        Vector2 onRef = clip + (refR - s) * n, onInc = clip - incR * n;
                        points[i] = (onRef + onInc) * 0.5f;
                        separations[i] = s - refR - incR;
                    }
                    normal = faceA ? n : -n;
                    break;
                }
            }
        }
    }
}

namespace FarseerPhysics.Collision.Shapes
{
    public abstract class Shape
    {
        internal float Density;
        internal float Area;
        internal Vector2 Centroid;
        /// <summary>Second moment of area about the body origin (inertia per unit density).</summary>
        internal float AreaInertia;
        /// <summary>Skin radius used by the narrow phase (circle radius, 0 for polygons).</summary>
        internal float SkinRadius;

        internal abstract void ComputeAABB(ref Transform xf, out AABB aabb);
        internal abstract bool TestPoint(ref Transform xf, Vector2 point);
        internal abstract bool RayCast(ref Transform xf, Vector2 p1, Vector2 p2, float maxFraction, out float fraction, out Vector2 normal);
    }

    /// <summary>Convex polygon, vertices local to the body.</summary>
    public class PolygonShape : Shape
    {
        internal Vector2[] V;
        internal Vector2[] N;

        /// <summary>
        /// This stub accepts any number of vertices. Farseer's PolygonShape allows at most
        /// Settings.MaxPolygonVertices (8 by default) and asserts on more.
        /// </summary>
        public PolygonShape(Vertices vertices, float density)
        {
            Vertices = new Vertices(vertices.Count);
            foreach (Vector2 p in vertices)
            {
                if (Vertices.Count == 0 || Vector2.DistanceSquared(Vertices[Vertices.Count - 1], p) > 1e-10f)
                {
                    Vertices.Add(p); // skip repeated points: a zero-length edge has no normal
                }
            }
            if (Vertices.Count > 1 && Vector2.DistanceSquared(Vertices[0], Vertices[Vertices.Count - 1]) <= 1e-10f)
            {
                Vertices.RemoveAt(Vertices.Count - 1);
            }
            Vertices.ForceCounterClockWise();
            Density = density;

            V = Vertices.ToArray();
            N = new Vector2[V.Length];
            for (int i = 0; i < V.Length; i++)
            {
                N[i] = Vector2.Normalize(MathX.Cross(V[(i + 1) % V.Length] - V[i], 1f));
            }

            // area, centroid and second moment by a fan of triangles from the origin
            float area = 0f, j = 0f;
            Vector2 center = Vector2.Zero;
            for (int i = 0; i < V.Length; i++)
            {
                Vector2 e1 = V[i], e2 = V[(i + 1) % V.Length];
                float d = MathX.Cross(e1, e2);
                area += d * 0.5f;
                center += d * 0.5f * (e1 + e2) / 3f;
                j += d / 12f * (e1.X * e1.X + e2.X * e1.X + e2.X * e2.X + e1.Y * e1.Y + e2.Y * e1.Y + e2.Y * e2.Y);
            }
            Area = area;
            Centroid = area > 0f ? center / area : Vector2.Zero;
            AreaInertia = j;
        }

        /// <summary>The outline, local to the body, counter-clockwise (for drawing).</summary>
        public Vertices Vertices { get; private set; }

        internal override void ComputeAABB(ref Transform xf, out AABB aabb)
        {
            Vector2 min = xf.Apply(V[0]), max = min;
            for (int i = 1; i < V.Length; i++)
            {
                Vector2 p = xf.Apply(V[i]);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            aabb = new AABB(min, max);
        }

        internal override bool TestPoint(ref Transform xf, Vector2 point)
        {
            Vector2 local = xf.InvApply(point);
            for (int i = 0; i < V.Length; i++)
            {
                if (Vector2.Dot(N[i], local - V[i]) > 0f)
                {
                    return false;
                }
            }
            return true;
        }

        internal override bool RayCast(ref Transform xf, Vector2 p1, Vector2 p2, float maxFraction, out float fraction, out Vector2 normal)
        {
            fraction = 0f;
            normal = Vector2.Zero;
            Vector2 a = xf.InvApply(p1), d = xf.InvApply(p2) - a;
            float lower = 0f, upper = maxFraction;
            int index = -1;
            for (int i = 0; i < V.Length; i++)
            {
                float numerator = Vector2.Dot(N[i], V[i] - a);
                float denominator = Vector2.Dot(N[i], d);
                if (denominator == 0f)
                {
                    if (numerator < 0f)
                    {
                        return false;
                    }
                }
                else if (denominator < 0f && numerator < lower * denominator)
                {
                    lower = numerator / denominator; // entering this face
                    index = i;
                }
                else if (denominator > 0f && numerator < upper * denominator)
                {
                    upper = numerator / denominator; // leaving through this face
                }
                if (upper < lower)
                {
                    return false;
                }
            }
            if (index < 0)
            {
                return false; // starts inside
            }
            fraction = lower;
            normal = xf.Rotate(N[index]);
            return true;
        }
    }

    public class CircleShape : Shape
    {
        public CircleShape(float radius, float density)
        {
            Radius = radius;
            Density = density;
            SkinRadius = radius;
            Area = MathHelper.Pi * radius * radius;
            // Position has no setter in this stub, so it is always zero. The centroid and inertia
            // are therefore those of a circle centred on the body origin: for radius 1, Area is pi
            // and AreaInertia is pi times 0.5. Farseer's CircleShape lets Position be set.
            Centroid = Position;
            AreaInertia = Area * (0.5f * radius * radius + Position.LengthSquared());
        }

        public float Radius { get; private set; }

        /// <summary>Centre, local to the body.</summary>
        public Vector2 Position { get; private set; }

        internal override void ComputeAABB(ref Transform xf, out AABB aabb)
        {
            Vector2 c = xf.Apply(Position), r = new Vector2(Radius, Radius);
            aabb = new AABB(c - r, c + r);
        }

        internal override bool TestPoint(ref Transform xf, Vector2 point)
        {
            return Vector2.DistanceSquared(xf.Apply(Position), point) <= Radius * Radius;
        }

        internal override bool RayCast(ref Transform xf, Vector2 p1, Vector2 p2, float maxFraction, out float fraction, out Vector2 normal)
        {
            fraction = 0f;
            normal = Vector2.Zero;
            Vector2 s = p1 - xf.Apply(Position), d = p2 - p1;
            float b = Vector2.Dot(s, s) - Radius * Radius;
            float c = Vector2.Dot(s, d), rr = Vector2.Dot(d, d);
            float sigma = c * c - rr * b;
            if (sigma < 0f || rr < 1e-12f)
            {
                return false;
            }
            float t = -(c + (float)Math.Sqrt(sigma)); // the entering root; negative when starting inside
            if (t < 0f || t > maxFraction * rr)
            {
                return false;
            }
            fraction = t / rr;
            normal = Vector2.Normalize(s + fraction * d);
            return true;
        }
    }
}
