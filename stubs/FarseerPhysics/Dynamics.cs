// Stand-in for Farseer Physics 3.3 (not available here): a small 2D rigid-body engine written from the game's calls.
// This file: the world (stepping, islands and sleep, queries) and bodies and fixtures.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType
    {
        Static,
        Kinematic,
        Dynamic
    }

    [Flags]
    public enum Category
    {
        None = 0,
        Cat1 = 1, Cat2 = 1 << 1, Cat3 = 1 << 2, Cat4 = 1 << 3, Cat5 = 1 << 4, Cat6 = 1 << 5, Cat7 = 1 << 6, Cat8 = 1 << 7,
        Cat9 = 1 << 8, Cat10 = 1 << 9, Cat11 = 1 << 10, Cat12 = 1 << 11, Cat13 = 1 << 12, Cat14 = 1 << 13, Cat15 = 1 << 14,
        Cat16 = 1 << 15, Cat17 = 1 << 16, Cat18 = 1 << 17, Cat19 = 1 << 18, Cat20 = 1 << 19, Cat21 = 1 << 20, Cat22 = 1 << 21,
        Cat23 = 1 << 22, Cat24 = 1 << 23, Cat25 = 1 << 24, Cat26 = 1 << 25, Cat27 = 1 << 26, Cat28 = 1 << 27, Cat29 = 1 << 28,
        Cat30 = 1 << 29, Cat31 = 1 << 30,
        All = int.MaxValue
    }

    /// <summary>Raised once when two fixtures begin to touch, for each fixture with itself first; false disables the contact while they touch.</summary>
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    /// <summary>Raised after each solve for touching contacts; the manifold points hold the applied normal impulses.</summary>
    public delegate void AfterCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public class World
    {
        // solver settings (sim units: metres, seconds)
        const int VelocityIterations = 8;
        const int PositionIterations = 3;
        const float MaxSubStep = 1f / 60f;
        const int MaxSubSteps = 8;
        const float MaxTravelPerSubStep = 0.1f;   // sub-step fast bodies so they do not pass through thin ground
        const float MaxTranslation = 2f;
        const float TimeToSleep = 0.5f;
        const float LinearSleepTolerance = 0.02f;
        const float AngularSleepTolerance = 2f / 180f * MathHelper.Pi;

        readonly Vector2 _gravity;
        internal readonly List<Joint> Joints = new List<Joint>();
        internal readonly List<Contact> Contacts = new List<Contact>();
        readonly Dictionary<long, Contact> _contactMap = new Dictionary<long, Contact>();
        int _fixtureIds;
        float _previousH;

        // per sub-step scratch
        Body[] _bodies = new Body[64], _sorted = new Body[64];
        int _bodyCount;
        int[] _parent = new int[64];
        bool[] _rootAwake = new bool[64], _rootKeepAwake = new bool[64];
        float[] _rootSleep = new float[64];
        readonly List<Contact> _contactBuffer = new List<Contact>();
        readonly List<Contact> _activeContacts = new List<Contact>();
        readonly List<Joint> _activeJoints = new List<Joint>();

        public World(Vector2 gravity)
        {
            _gravity = gravity;
            Enabled = true;
            BodyList = new List<Body>();
        }

        /// <summary>When false, Step does nothing.</summary>
        public bool Enabled { get; set; }

        /// <summary>Every body of the world, enabled or not.</summary>
        public List<Body> BodyList { get; private set; }

        internal int NextFixtureId()
        {
            return _fixtureIds++;
        }

        /// <summary>
        /// This stub splits dt into one to eight equal sub-steps, with more of them when a fast
        /// body is near others. Farseer takes a single step of dt and handles fast bodies with its
        /// continuous (time of impact) collision pass instead.
        /// </summary>
        public void Step(float dt)
        {
            if (!Enabled || dt <= 0f)
            {
                return;
            }

            // a fast body near others gets sub-steps short enough not to pass through them
            int n = (int)Math.Ceiling(dt / MaxSubStep - 0.05f);
            TakeBodySnapshot();
            for (int i = 0; i < _bodyCount; i++)
            {
                if (_bodies[i].InWorld)
                {
                    _bodies[i].ComputeBoxes();
                }
            }
            for (int i = 0; i < _bodyCount; i++)
            {
                Body b = _bodies[i];
                float travel = b.V.Length() * dt;
                if (travel > n * MaxTravelPerSubStep && (b.IsSolved || b.IsMovingKinematic) && IsNearOthers(b, travel))
                {
                    n = (int)Math.Ceiling(travel / MaxTravelPerSubStep);
                }
            }
            n = MathHelper.Clamp(n, 1, MaxSubSteps);
            for (int i = 0; i < n; i++)
            {
                SubStep(dt / n);
            }
        }

        bool IsNearOthers(Body body, float distance)
        {
            AABB reach = body.Box;
            reach.LowerBound -= new Vector2(distance);
            reach.UpperBound += new Vector2(distance);
            for (int i = 0; i < _bodyCount; i++)
            {
                Body b = _bodies[i];
                if (b != body && b.InWorld && b.FixtureList.Count > 0 && b.Box.Overlaps(ref reach))
                {
                    return true;
                }
            }
            return false;
        }

        void SubStep(float h)
        {
            float dtRatio = _previousH > 0f ? h / _previousH : 1f;
            _previousH = h;

            UpdateContacts();
            BuildIslands();

            foreach (Body b in BodyList)
            {
                if (b.IsSolved)
                {
                    b.V += h * _gravity;
                }
            }

            _activeContacts.Clear();
            foreach (Contact c in Contacts)
            {
                if (c.Touching && c.Enabled && !c.FixtureA.IsSensor && !c.FixtureB.IsSensor
                    && (c.FixtureA.Body.IsSolved || c.FixtureB.Body.IsSolved))
                {
                    _activeContacts.Add(c);
                    c.InitVelocityConstraints(dtRatio);
                }
            }
            foreach (Contact c in _activeContacts)
            {
                c.WarmStart();
            }
            _activeJoints.Clear();
            foreach (Joint j in Joints)
            {
                Body a = j.BodyA, b = j.BodyB;
                if (j.Enabled && (a == null || a.InWorld) && (b == null || b.InWorld)
                    && ((a != null && a.IsSolved) || (b != null && b.IsSolved)))
                {
                    _activeJoints.Add(j);
                    j.InitVelocityConstraints(dtRatio);
                }
            }

            for (int i = 0; i < VelocityIterations; i++)
            {
                foreach (Joint j in _activeJoints) { j.SolveVelocityConstraints(); }
                foreach (Contact c in _activeContacts) { c.SolveVelocityConstraints(); }
            }

            foreach (Body b in BodyList)
            {
                if (b.IsSolved || (b.InWorld && b.BodyType == BodyType.Kinematic))
                {
                    Vector2 move = h * b.V;
                    if (move.LengthSquared() > MaxTranslation * MaxTranslation)
                    {
                        b.V *= MaxTranslation / move.Length();
                    }
                    b.C += h * b.V;
                    b.Angle += h * b.W;
                    b.SynchronizeTransform();
                }
            }

            for (int i = 0; i < PositionIterations; i++)
            {
                bool contactsOk = true, jointsOk = true;
                foreach (Contact c in _activeContacts) { contactsOk &= c.SolvePositionConstraints(); }
                foreach (Joint j in _activeJoints) { jointsOk &= j.SolvePositionConstraints(); }
                if (contactsOk && jointsOk)
                {
                    break;
                }
            }

            foreach (Contact c in _activeContacts)
            {
                c.StoreImpulses();
            }

            foreach (Joint j in _activeJoints)
            {
                float force = j.GetReactionForce(1f / h);
                if (j.Enabled && force > j.Breakpoint)
                {
                    // a broken joint stays on its bodies' joint lists, disabled, and is no longer solved
                    j.Enabled = false;
                    if (j.BodyA != null) { j.BodyA.Awake = true; }
                    if (j.BodyB != null) { j.BodyB.Awake = true; }
                    j.RaiseBroke(force);
                }
            }

            foreach (Contact c in _activeContacts)
            {
                if (!c.Destroyed)
                {
                    c.RaiseAfterCollision();
                }
            }

            UpdateSleep(h);
        }

        void TakeBodySnapshot()
        {
            _bodyCount = BodyList.Count;
            if (_bodies.Length < _bodyCount)
            {
                int size = Math.Max(_bodyCount, _bodies.Length * 2);
                _bodies = new Body[size];
                _parent = new int[size];
                _rootAwake = new bool[size];
                _rootKeepAwake = new bool[size];
                _rootSleep = new float[size];
            }
            BodyList.CopyTo(_bodies);
            for (int i = 0; i < _bodyCount; i++)
            {
                _bodies[i].Index = i;
            }
        }

        /// <summary>Finds new touching pairs (sweep over boxes sorted by left edge), refreshes the manifolds, raises OnCollision on begin-touch.</summary>
        void UpdateContacts()
        {
            TakeBodySnapshot();
            if (_sorted.Length < _bodyCount)
            {
                _sorted = new Body[_bodies.Length];
            }
            int count = 0;
            for (int i = 0; i < _bodyCount; i++)
            {
                Body b = _bodies[i];
                if (b.InWorld && b.FixtureList.Count > 0)
                {
                    b.ComputeBoxes();
                    b.ActiveThisStep = b.IsActive;
                    _sorted[count++] = b;
                }
            }
            Array.Sort(_sorted, 0, count, BoxLeftComparer.Instance);

            for (int i = 0; i < count; i++)
            {
                Body a = _sorted[i];
                for (int j = i + 1; j < count; j++)
                {
                    Body b = _sorted[j];
                    if (b.Box.LowerBound.X > a.Box.UpperBound.X)
                    {
                        break;
                    }
                    if ((!a.ActiveThisStep && !b.ActiveThisStep) || (a.BodyType != BodyType.Dynamic && b.BodyType != BodyType.Dynamic)
                        || !a.Box.Overlaps(ref b.Box))
                    {
                        continue; // resting bodies keep their contacts as they are
                    }
                    foreach (Fixture fa in a.FixtureList)
                    {
                        foreach (Fixture fb in b.FixtureList)
                        {
                            if (!fa.Box.Overlaps(ref fb.Box))
                            {
                                continue;
                            }
                            long key = Key(fa, fb);
                            if (_contactMap.ContainsKey(key) || !ShouldCollide(fa, fb))
                            {
                                continue;
                            }
                            // a circle against a polygon is kept with the polygon first
                            Contact c = fa.Shape is CircleShape && fb.Shape is PolygonShape ? new Contact(fb, fa, key) : new Contact(fa, fb, key);
                            Contacts.Add(c);
                            _contactMap.Add(key, c);
                            a.Contacts.Add(c);
                            b.Contacts.Add(c);
                        }
                    }
                }
            }

            _contactBuffer.Clear();
            _contactBuffer.AddRange(Contacts);
            foreach (Contact c in _contactBuffer)
            {
                if (c.Destroyed)
                {
                    continue;
                }
                Body a = c.FixtureA.Body, b = c.FixtureB.Body;
                if (!a.IsActive && !b.IsActive)
                {
                    continue; // both resting: the contact stays as it was
                }
                if (!c.FixtureA.Box.Overlaps(ref c.FixtureB.Box) || !ShouldCollide(c.FixtureA, c.FixtureB))
                {
                    DestroyContact(c);
                    continue;
                }
                c.Update();
            }
        }

        static long Key(Fixture a, Fixture b)
        {
            int lo = Math.Min(a.Id, b.Id), hi = Math.Max(a.Id, b.Id);
            return ((long)lo << 32) | (uint)hi;
        }

        static bool ShouldCollide(Fixture fa, Fixture fb)
        {
            if (fa.CollisionGroup == fb.CollisionGroup && fa.CollisionGroup != 0)
            {
                if (fa.CollisionGroup < 0)
                {
                    return false;
                }
            }
            else if ((fa.CollidesWith & fb.CollisionCategories) == 0 || (fa.CollisionCategories & fb.CollidesWith) == 0)
            {
                return false;
            }
            for (JointEdge e = fa.Body.JointList; e != null; e = e.Next)
            {
                if (e.Other == fb.Body && e.Joint.Enabled && !e.Joint.CollideConnected)
                {
                    return false;
                }
            }
            return true;
        }

        internal void DestroyContact(Contact c)
        {
            c.Destroyed = true;
            Contacts.Remove(c);
            _contactMap.Remove(c.Key);
            c.FixtureA.Body.Contacts.Remove(c);
            c.FixtureB.Body.Contacts.Remove(c);
        }

        /// <summary>Drops the body's contacts and wakes the bodies it touched.</summary>
        internal void DestroyContacts(Body body)
        {
            while (body.Contacts.Count > 0)
            {
                Contact c = body.Contacts[body.Contacts.Count - 1];
                Body other = c.FixtureA.Body == body ? c.FixtureB.Body : c.FixtureA.Body;
                other.Awake = true;
                DestroyContact(c);
            }
        }

        int Find(int i)
        {
            while (_parent[i] != i)
            {
                _parent[i] = _parent[_parent[i]];
                i = _parent[i];
            }
            return i;
        }

        void Union(int a, int b)
        {
            a = Find(a);
            b = Find(b);
            if (a != b)
            {
                _parent[a] = b;
            }
        }

        /// <summary>Groups dynamic bodies linked by touching contacts or joints; an island with an awake body wakes whole.</summary>
        void BuildIslands()
        {
            TakeBodySnapshot();
            for (int i = 0; i < _bodyCount; i++)
            {
                _parent[i] = i;
                _rootAwake[i] = false;
                _rootKeepAwake[i] = false;
                _rootSleep[i] = float.MaxValue;
                _bodies[i].TouchesMover = false;
            }
            foreach (Contact c in Contacts)
            {
                if (!c.Touching || !c.Enabled || c.FixtureA.IsSensor || c.FixtureB.IsSensor)
                {
                    continue;
                }
                Body a = c.FixtureA.Body, b = c.FixtureB.Body;
                if (!a.InWorld || !b.InWorld)
                {
                    continue;
                }
                if (a.BodyType == BodyType.Dynamic && b.BodyType == BodyType.Dynamic)
                {
                    Union(a.Index, b.Index);
                }
                else if (a.BodyType == BodyType.Dynamic && b.IsMovingKinematic)
                {
                    a.TouchesMover = true;
                }
                else if (b.BodyType == BodyType.Dynamic && a.IsMovingKinematic)
                {
                    b.TouchesMover = true;
                }
            }
            foreach (Joint j in Joints)
            {
                Body a = j.BodyA, b = j.BodyB;
                if (j.Enabled && a != null && b != null && a.InWorld && b.InWorld
                    && a.BodyType == BodyType.Dynamic && b.BodyType == BodyType.Dynamic)
                {
                    Union(a.Index, b.Index);
                }
            }
            for (int i = 0; i < _bodyCount; i++)
            {
                Body b = _bodies[i];
                if (b.InWorld && b.BodyType == BodyType.Dynamic)
                {
                    int root = Find(i);
                    _rootAwake[root] |= b.Awake || b.TouchesMover;
                    _rootKeepAwake[root] |= b.TouchesMover;
                }
            }
            for (int i = 0; i < _bodyCount; i++)
            {
                Body b = _bodies[i];
                if (b.InWorld && b.BodyType == BodyType.Dynamic && !b.Awake && _rootAwake[Find(i)])
                {
                    b.Awake = true;
                }
            }
        }

        /// <summary>An island whose bodies have all been nearly still for a while goes to sleep.</summary>
        void UpdateSleep(float h)
        {
            for (int i = 0; i < _bodyCount; i++)
            {
                Body b = _bodies[i];
                if (!b.IsSolved)
                {
                    continue;
                }
                if (b.V.LengthSquared() > LinearSleepTolerance * LinearSleepTolerance || b.W * b.W > AngularSleepTolerance * AngularSleepTolerance)
                {
                    b.SleepTime = 0f;
                }
                else
                {
                    b.SleepTime += h;
                }
                int root = Find(i);
                _rootSleep[root] = Math.Min(_rootSleep[root], b.SleepTime);
            }
            for (int i = 0; i < _bodyCount; i++)
            {
                Body b = _bodies[i];
                int root = Find(i);
                if (b.IsSolved && !_rootKeepAwake[root] && _rootSleep[root] >= TimeToSleep)
                {
                    b.Awake = false;
                }
            }
        }

        /// <summary>The first fixture containing the point (sim units), or null.</summary>
        public Fixture TestPoint(Vector2 point)
        {
            for (int i = 0; i < BodyList.Count; i++)
            {
                Body b = BodyList[i];
                if (!b.InWorld)
                {
                    continue;
                }
                foreach (Fixture f in b.FixtureList)
                {
                    if (f.Shape.TestPoint(ref b.Xf, point))
                    {
                        return f;
                    }
                }
            }
            return null;
        }

        /// <summary>Calls back every fixture whose bounding box overlaps the box, until the callback returns false.</summary>
        public void QueryAABB(Func<Fixture, bool> callback, ref AABB aabb)
        {
            for (int i = 0; i < BodyList.Count; i++)
            {
                Body b = BodyList[i];
                if (!b.InWorld)
                {
                    continue;
                }
                for (int k = 0; k < b.FixtureList.Count; k++)
                {
                    Fixture f = b.FixtureList[k];
                    AABB box;
                    f.GetAABB(out box, 0);
                    if (box.Overlaps(ref aabb) && !callback(f))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Casts a ray from point1 to point2 and calls back each fixture it enters (fixture, point, normal, fraction).
        /// The callback returns -1 to ignore the fixture, 0 to stop, a fraction to clip the ray there, or 1 to go on.
        /// </summary>
        public void RayCast(Func<Fixture, Vector2, Vector2, float, float> callback, Vector2 point1, Vector2 point2)
        {
            float maxFraction = 1f;
            for (int i = 0; i < BodyList.Count; i++)
            {
                Body b = BodyList[i];
                if (!b.InWorld)
                {
                    continue;
                }
                for (int k = 0; k < b.FixtureList.Count; k++)
                {
                    Fixture f = b.FixtureList[k];
                    float fraction;
                    Vector2 normal;
                    if (!f.Shape.RayCast(ref b.Xf, point1, point2, maxFraction, out fraction, out normal))
                    {
                        continue;
                    }
                    float value = callback(f, point1 + fraction * (point2 - point1), normal, fraction);
                    if (value == 0f)
                    {
                        return;
                    }
                    if (value > 0f && value < maxFraction)
                    {
                        maxFraction = value;
                    }
                }
            }
        }

        public void AddJoint(Joint joint)
        {
            Joints.Add(joint);
            joint.Link();
        }

        public void RemoveJoint(Joint joint)
        {
            if (Joints.Remove(joint))
            {
                joint.Unlink();
            }
        }

        /// <summary>Removes the body with its joints and contacts; bodies that touched it wake.</summary>
        public void RemoveBody(Body body)
        {
            // The body, its joints and its contacts are removed here at once. Farseer queues the
            // removal and carries it out when the next Step begins.
            if (!BodyList.Remove(body))
            {
                return;
            }
            while (body.JointList != null)
            {
                RemoveJoint(body.JointList.Joint);
            }
            DestroyContacts(body);
            body.Removed = true;
        }
    }

    sealed class BoxLeftComparer : IComparer<Body>
    {
        public static readonly BoxLeftComparer Instance = new BoxLeftComparer();

        public int Compare(Body a, Body b)
        {
            return a.Box.LowerBound.X.CompareTo(b.Box.LowerBound.X);
        }
    }

    public class Body
    {
        internal readonly World World;
        BodyType _type = BodyType.Static;
        bool _enabled = true;
        bool _awake = true;
        float _mass, _inertia;

        internal Transform Xf;          // body origin and rotation
        internal Vector2 C;             // centre of mass, world
        internal Vector2 LocalCenter;   // centre of mass, local
        internal float Angle;
        internal Vector2 V;
        internal float W;
        internal float InvMass, InvI;
        internal float SleepTime;
        internal JointEdge JointHead;
        internal readonly List<Contact> Contacts = new List<Contact>();
        internal bool Removed;
        internal int Index;
        internal bool TouchesMover;
        internal AABB Box;
        internal bool ActiveThisStep;

        internal Body(World world, Vector2 position)
        {
            World = world;
            Xf = new Transform(position, 0f);
            C = position;
            FixtureList = new List<Fixture>();
            world.BodyList.Add(this);
        }

        public object UserData { get; set; }

        public List<Fixture> FixtureList { get; private set; }

        /// <summary>First edge of the joints attached to this body (newest first), null if none.</summary>
        public JointEdge JointList { get { return JointHead; } }

        public BodyType BodyType
        {
            get { return _type; }
            set
            {
                if (_type == value)
                {
                    return;
                }
                _type = value;
                ResetMassData();
                if (_type == BodyType.Static)
                {
                    V = Vector2.Zero;
                    W = 0f;
                }
                World.DestroyContacts(this);
                Awake = true;
            }
        }

        public bool IsStatic
        {
            get { return _type == BodyType.Static; }
            set { BodyType = value ? BodyType.Static : BodyType.Dynamic; }
        }

        /// <summary>Position of the body origin (sim units); setting it moves the body there.</summary>
        public Vector2 Position
        {
            get { return Xf.P; }
            set
            {
                Xf.P = value;
                C = Xf.Apply(LocalCenter);
                Moved();
            }
        }

        public float Rotation
        {
            get { return Angle; }
            set
            {
                Angle = value;
                Xf = new Transform(Xf.P, value);
                C = Xf.Apply(LocalCenter);
                Moved();
            }
        }

        public Vector2 LinearVelocity
        {
            get { return V; }
            set
            {
                if (_type == BodyType.Static)
                {
                    return;
                }
                if (value.LengthSquared() > 0f)
                {
                    Awake = true;
                }
                V = value;
            }
        }

        public float AngularVelocity
        {
            get { return W; }
            set
            {
                if (_type == BodyType.Static)
                {
                    return;
                }
                if (value != 0f)
                {
                    Awake = true;
                }
                W = value;
            }
        }

        /// <summary>A disabled body stays in the world's body list but takes no part in the simulation.</summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (value)
                {
                    Awake = true;
                }
                else
                {
                    World.DestroyContacts(this);
                }
            }
        }

        public bool Awake
        {
            get { return _awake; }
            set
            {
                _awake = value;
                SleepTime = 0f;
                if (!value)
                {
                    V = Vector2.Zero;
                    W = 0f;
                }
            }
        }

        /// <summary>Sets the friction of every fixture.</summary>
        public float Friction
        {
            set { foreach (Fixture f in FixtureList) { f.Friction = value; } }
        }

        /// <summary>Sets the restitution of every fixture.</summary>
        public float Restitution
        {
            set { foreach (Fixture f in FixtureList) { f.Restitution = value; } }
        }

        /// <summary>Mass of a dynamic body; setting it rescales the rotational inertia to match.</summary>
        public float Mass
        {
            get { return _mass; }
            set
            {
                if (_type != BodyType.Dynamic || value <= 0f)
                {
                    return;
                }
                _inertia *= value / _mass;
                _mass = value;
                InvMass = 1f / value;
                InvI = _inertia > 0f ? 1f / _inertia : 0f;
            }
        }

        /// <summary>Turns made so far (rotation / 2 pi).</summary>
        public float Revolutions
        {
            get { return Angle / MathHelper.TwoPi; }
        }

        public Fixture CreateFixture(Shape shape)
        {
            Fixture f = new Fixture(this, shape, World.NextFixtureId());
            FixtureList.Add(f);
            ResetMassData();
            return f;
        }

        public void ApplyLinearImpulse(ref Vector2 impulse)
        {
            if (_type != BodyType.Dynamic)
            {
                return;
            }
            Awake = true;
            V += InvMass * impulse;
        }

        public void ApplyAngularImpulse(float impulse)
        {
            if (_type != BodyType.Dynamic)
            {
                return;
            }
            Awake = true;
            W += InvI * impulse;
        }

        /// <summary>A body-local point in world coordinates (sim units).</summary>
        public Vector2 GetWorldPoint(Vector2 localPoint)
        {
            return Xf.Apply(localPoint);
        }

        internal bool InWorld { get { return _enabled && !Removed; } }

        /// <summary>Dynamic, in the world and awake: integrated and solved this step.</summary>
        internal bool IsSolved { get { return _type == BodyType.Dynamic && _awake && InWorld; } }

        internal bool IsMovingKinematic { get { return _type == BodyType.Kinematic && (V != Vector2.Zero || W != 0f); } }

        /// <summary>Can change its contacts this step.</summary>
        internal bool IsActive { get { return IsSolved || (InWorld && IsMovingKinematic); } }

        void Moved()
        {
            Awake = true;
            for (int i = 0; i < Contacts.Count; i++)
            {
                Contact c = Contacts[i];
                (c.FixtureA.Body == this ? c.FixtureB.Body : c.FixtureA.Body).Awake = true;
            }
        }

        internal void SynchronizeTransform()
        {
            Xf = new Transform(Vector2.Zero, Angle);
            Xf.P = C - Xf.Rotate(LocalCenter);
        }

        internal void ComputeBoxes()
        {
            const float margin = 2f * Collide.LinearSlop;
            for (int i = 0; i < FixtureList.Count; i++)
            {
                Fixture f = FixtureList[i];
                f.Shape.ComputeAABB(ref Xf, out f.Box);
                f.Box.LowerBound -= new Vector2(margin);
                f.Box.UpperBound += new Vector2(margin);
                if (i == 0)
                {
                    Box = f.Box;
                }
                else
                {
                    Box.Combine(ref f.Box);
                }
            }
        }

        void ResetMassData()
        {
            _mass = 0f;
            _inertia = 0f;
            InvMass = 0f;
            InvI = 0f;
            LocalCenter = Vector2.Zero;
            if (_type == BodyType.Dynamic)
            {
                float mass = 0f, inertia = 0f;
                Vector2 center = Vector2.Zero;
                foreach (Fixture f in FixtureList)
                {
                    mass += f.Shape.Density * f.Shape.Area;
                    center += f.Shape.Density * f.Shape.Area * f.Shape.Centroid;
                    inertia += f.Shape.Density * f.Shape.AreaInertia;
                }
                if (mass > 0f)
                {
                    center /= mass;
                    inertia -= mass * center.LengthSquared(); // about the centre of mass
                }
                else
                {
                    mass = 1f;
                    inertia = 0f;
                }
                _mass = mass;
                _inertia = inertia;
                InvMass = 1f / mass;
                InvI = inertia > 0f ? 1f / inertia : 0f;
                LocalCenter = center;
            }
            C = Xf.Apply(LocalCenter);
        }
    }

    public class Fixture
    {
        internal readonly int Id;
        internal float Friction = 0.2f;
        internal float Restitution;
        internal AABB Box;

        /// <summary>Raised when this fixture begins to touch another (this fixture first).</summary>
        public OnCollisionEventHandler OnCollision;

        /// <summary>Raised after the solve while this fixture touches another (this fixture first).</summary>
        public AfterCollisionEventHandler AfterCollision;

        internal Fixture(Body body, Shape shape, int id)
        {
            Body = body;
            Shape = shape;
            Id = id;
            CollisionCategories = Category.Cat1;
            CollidesWith = Category.All;
        }

        public Body Body { get; private set; }

        /// <summary>The fixture's shape, local to its body.</summary>
        public Shape Shape { get; private set; }

        public Category CollisionCategories { get; set; }

        public Category CollidesWith { get; set; }

        /// <summary>Fixtures of the same positive group always collide, of the same negative group never.</summary>
        public short CollisionGroup { get; set; }

        /// <summary>A sensor reports OnCollision but gets no collision response.</summary>
        public bool IsSensor { get; set; }

        public void GetAABB(out AABB aabb, int childIndex)
        {
            // childIndex is ignored, and the box is recomputed from the shape and the body's
            // current transform on each call. Farseer reads the stored box of that child's proxy
            // instead, which matters for shapes with several children.
            Shape.ComputeAABB(ref Body.Xf, out aabb);
        }
    }
}
