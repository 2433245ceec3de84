// Stand-in for Farseer Physics 3.3 (not available here): a small 2D rigid-body engine written from the game's calls.
// This file: vertices, paths, fixed arrays, decomposition, shared maths, and the namespaces the game only imports.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics
{
    // The game only imports these namespaces; a namespace reaches another assembly only through a type in it.
    internal static class NamespaceMarker { }
}

namespace FarseerPhysics.Common.PolygonManipulation { internal static class NamespaceMarker { } }
namespace FarseerPhysics.Controllers { internal static class NamespaceMarker { } }
namespace FarseerPhysics.DebugViews { internal static class NamespaceMarker { } }
namespace FarseerPhysics.Interfaces { internal static class NamespaceMarker { } }
namespace FarseerPhysics.SamplesFramework { internal static class NamespaceMarker { } }

namespace FarseerPhysics.Common
{
    /// <summary>A polygon outline (sim units).</summary>
    public class Vertices : List<Vector2>
    {
        public Vertices() { }

        public Vertices(int capacity) : base(capacity) { }

        public Vertices(IList<Vector2> vertices) : base(vertices) { }

        internal float GetSignedArea()
        {
            float area = 0f;
            for (int i = 0; i < Count; i++)
            {
                area += MathX.Cross(this[i], this[(i + 1) % Count]);
            }
            return area * 0.5f;
        }

        /// <summary>Orders the vertices so that the signed area is positive (the order every shape expects).</summary>
        public void ForceCounterClockWise()
        {
            if (GetSignedArea() < 0f)
            {
                Reverse();
            }
        }

        public bool IsConvex()
        {
            float sign = 0f;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count], c = this[(i + 2) % Count];
                float cross = MathX.Cross(b - a, c - b);
                if (cross == 0f)
                {
                    continue;
                }
                if (sign != 0f && Math.Sign(cross) != Math.Sign(sign))
                {
                    return false;
                }
                sign = cross;
            }
            return true;
        }
    }

    public static class PolygonTools
    {
        public static Vertices CreateRectangle(float halfWidth, float halfHeight)
        {
            Vertices v = new Vertices(4);
            v.Add(new Vector2(-halfWidth, -halfHeight));
            v.Add(new Vector2(halfWidth, -halfHeight));
            v.Add(new Vector2(halfWidth, halfHeight));
            v.Add(new Vector2(-halfWidth, halfHeight));
            return v;
        }
    }

    /// <summary>A polyline through the added points.</summary>
    public class Path
    {
        /// <summary>
        /// Points are joined by straight segments here, so GetLength and GetPoint follow a
        /// polyline. Farseer's Path treats the points as control points of a Catmull-Rom curve.
        /// </summary>
        internal readonly List<Vector2> ControlPoints = new List<Vector2>();

        public void Add(Vector2 point)
        {
            ControlPoints.Add(point);
        }

        public float GetLength()
        {
            float length = 0f;
            for (int i = 1; i < ControlPoints.Count; i++)
            {
                length += Vector2.Distance(ControlPoints[i - 1], ControlPoints[i]);
            }
            return length;
        }

        /// <summary>Point at the given distance along the path, with the direction of the path there.</summary>
        internal Vector2 GetPoint(float distance, out Vector2 direction)
        {
            direction = Vector2.UnitX;
            for (int i = 1; i < ControlPoints.Count; i++)
            {
                Vector2 a = ControlPoints[i - 1], b = ControlPoints[i];
                float segment = Vector2.Distance(a, b);
                if (segment <= 0f)
                {
                    continue;
                }
                direction = (b - a) / segment;
                if (distance <= segment || i == ControlPoints.Count - 1)
                {
                    return a + direction * Math.Min(distance, segment);
                }
                distance -= segment;
            }
            return ControlPoints.Count > 0 ? ControlPoints[0] : Vector2.Zero;
        }
    }

    public struct FixedArray2<T>
    {
        public T Value0;
        public T Value1;

        /// <summary>
        /// Any index other than 0 reads or writes Value1 here, whereas Farseer's FixedArray2 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public T this[int index]
        {
            get { return index == 0 ? Value0 : Value1; }
            set { if (index == 0) { Value0 = value; } else { Value1 = value; } }
        }
    }

    /// <summary>Position and rotation of a body.</summary>
    internal struct Transform
    {
        public Vector2 P;
        public float Cos, Sin;

        public Transform(Vector2 position, float angle)
        {
            P = position;
            Cos = (float)Math.Cos(angle);
            Sin = (float)Math.Sin(angle);
        }

        public Vector2 Rotate(Vector2 v) { return new Vector2(Cos * v.X - Sin * v.Y, Sin * v.X + Cos * v.Y); }
        public Vector2 InvRotate(Vector2 v) { return new Vector2(Cos * v.X + Sin * v.Y, -Sin * v.X + Cos * v.Y); }
        public Vector2 Apply(Vector2 local) { return P + Rotate(local); }
        public Vector2 InvApply(Vector2 world) { return InvRotate(world - P); }
    }

    internal static class MathX
    {
        public static float Cross(Vector2 a, Vector2 b) { return a.X * b.Y - a.Y * b.X; }
        public static Vector2 Cross(float w, Vector2 r) { return new Vector2(-w * r.Y, w * r.X); }
        public static Vector2 Cross(Vector2 r, float s) { return new Vector2(s * r.Y, -s * r.X); }

        public static Vector2 Solve22(float k11, float k12, float k22, Vector2 b)
        {
            float det = k11 * k22 - k12 * k12;
            if (det != 0f)
            {
                det = 1f / det;
            }
            return new Vector2(det * (k22 * b.X - k12 * b.Y), det * (k11 * b.Y - k12 * b.X));
        }

        /// <summary>Solves the symmetric 3x3 system K x = b (Cramer's rule).</summary>
        public static Vector3 Solve33(float k11, float k12, float k13, float k22, float k23, float k33, Vector3 b)
        {
            Vector3 c1 = new Vector3(k11, k12, k13), c2 = new Vector3(k12, k22, k23), c3 = new Vector3(k13, k23, k33);
            float det = Vector3.Dot(c1, Vector3.Cross(c2, c3));
            if (det != 0f)
            {
                det = 1f / det;
            }
            return new Vector3(det * Vector3.Dot(b, Vector3.Cross(c2, c3)),
                               det * Vector3.Dot(c1, Vector3.Cross(b, c3)),
                               det * Vector3.Dot(c1, Vector3.Cross(c2, b)));
        }
    }
}

namespace FarseerPhysics.Common.Decomposition
{
    /// <summary>Splits a simple polygon into convex pieces: ear clipping, then neighbouring pieces merged while they stay convex.</summary>
    public static class EarclipDecomposer
    {
        public static List<Vertices> ConvexPartition(Vertices vertices)
        {
            Vertices poly = new Vertices(vertices);
            poly.ForceCounterClockWise();

            List<Vertices> pieces = new List<Vertices>();
            while (poly.Count > 3)
            {
                int ear = -1;
                for (int i = 0; i < poly.Count && ear < 0; i++)
                {
                    if (IsEar(poly, i))
                    {
                        ear = i;
                    }
                }
                if (ear < 0)
                {
                    break; // degenerate outline: keep the rest as it is
                }
                int n = poly.Count;
                pieces.Add(new Vertices(new[] { poly[(ear + n - 1) % n], poly[ear], poly[(ear + 1) % n] }));
                poly.RemoveAt(ear);
            }
            pieces.Add(poly);

            // merge pieces that share an edge when the union is still convex
            bool merged = true;
            while (merged)
            {
                merged = false;
                for (int i = 0; i < pieces.Count && !merged; i++)
                {
                    for (int j = i + 1; j < pieces.Count && !merged; j++)
                    {
                        Vertices union = TryMerge(pieces[i], pieces[j]);
                        if (union != null)
                        {
                            pieces[i] = union;
                            pieces.RemoveAt(j);
                            merged = true;
                        }
                    }
                }
            }
            return pieces;
        }

        static bool IsEar(Vertices p, int i)
        {
            int n = p.Count;
            Vector2 a = p[(i + n - 1) % n], b = p[i], c = p[(i + 1) % n];
            if (Common.MathX.Cross(b - a, c - b) <= 0f)
            {
                return false; // reflex or flat corner
            }
            for (int k = 0; k < n; k++)
            {
                if (k == i || k == (i + n - 1) % n || k == (i + 1) % n)
                {
                    continue;
                }
                Vector2 q = p[k];
                if (Common.MathX.Cross(b - a, q - a) >= 0f && Common.MathX.Cross(c - b, q - b) >= 0f && Common.MathX.Cross(a - c, q - c) >= 0f)
                {
                    return false;
                }
            }
            return true;
        }

        static Vertices TryMerge(Vertices p, Vertices q)
        {
            for (int i = 0; i < p.Count; i++)
            {
                Vector2 a = p[i], b = p[(i + 1) % p.Count];
                for (int j = 0; j < q.Count; j++)
                {
                    // shared edge runs a->b in p and b->a in q
                    if (q[j] == b && q[(j + 1) % q.Count] == a)
                    {
                        Vertices union = new Vertices(p.Count + q.Count - 2);
                        for (int k = 0; k < p.Count; k++)
                        {
                            union.Add(p[(i + 1 + k) % p.Count]); // b ... a
                        }
                        for (int k = 2; k < q.Count; k++)
                        {
                            union.Add(q[(j + k) % q.Count]); // q's vertices after a, up to before b
                        }
                        return union.IsConvex() ? union : null;
                    }
                }
            }
            return null;
        }
    }
}
