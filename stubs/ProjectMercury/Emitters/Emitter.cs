// Stands in for ProjectMercury's emitter base class (ProjectMercury particle library, not available here).
// Written from the game's calls: the release settings it assigns, Modifiers, Controllers.AddLast and Initialise.
// Each shape (point, circle, cone) decides where a particle starts and which way it moves.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Controllers;
using ProjectMercury.Modifiers;

namespace ProjectMercury.Emitters
{
    public abstract class Emitter
    {
        Particle[] _particles;
        int _activeCount;

        public bool Enabled { get; set; }
        /// <summary>Most particles alive at once.</summary>
        public int Budget { get; set; }
        /// <summary>Life of each particle, in seconds.</summary>
        public float Term { get; set; }
        public EmitterBlendMode BlendMode { get; set; }
        public ColourRange ReleaseColour { get; set; }
        public Range ReleaseOpacity { get; set; }
        /// <summary>Particles released per trigger.</summary>
        public int ReleaseQuantity { get; set; }
        public RotationRange ReleaseRotation { get; set; }
        /// <summary>Size in pixels.</summary>
        public Range ReleaseScale { get; set; }
        /// <summary>Speed in pixels per second.</summary>
        public Range ReleaseSpeed { get; set; }
        public BillboardStyle BillboardStyle { get; set; }
        public Texture2D ParticleTexture { get; set; }
        /// <summary>Applied in order to every live particle on each update.</summary>
        public ModifierCollection Modifiers { get; set; }
        /// <summary>Run in order on each trigger.</summary>
        public LinkedList<AbstractController> Controllers { get; private set; }

        protected Emitter()
        {
            Enabled = true;
            ReleaseColour = Vector3.One;
            ReleaseOpacity = 1f;
            ReleaseQuantity = 1;
            Modifiers = new ModifierCollection();
            Controllers = new LinkedList<AbstractController>();
        }

        /// <summary>Makes room for Budget particles.</summary>
        public void Initialise()
        {
            _particles = new Particle[Budget];
            _activeCount = 0;
        }

        internal Particle[] Particles { get { return _particles; } }
        internal int ActiveCount { get { return _activeCount; } }

        /// <summary>
        /// Start offset from the trigger position and unit direction of one new particle;
        /// the rotation turns the emitter's shape (radians).
        /// </summary>
        internal abstract void GenerateOffsetAndDirection(float rotation, out Vector2 offset, out Vector2 direction);

        internal void Trigger(float time, Vector3 position)
        {
            if (!Enabled)
            {
                return;
            }

            TriggerContext context = new TriggerContext
            {
                Position = position,
                Rotation = Vector3.Zero,
                ReleaseQuantity = ReleaseQuantity,
                Time = time
            };
            foreach (AbstractController controller in Controllers)
            {
                controller.Process(context);
            }

            int quantity = Math.Min(context.ReleaseQuantity, _particles.Length - _activeCount);
            Vector2 origin = new Vector2(context.Position.X, context.Position.Y);

            for (int i = 0; i < quantity; i++)
            {
                Vector2 offset;
                Vector2 direction;
                GenerateOffsetAndDirection(context.Rotation.Z, out offset, out direction);

                Particle particle = new Particle();
                particle.Age = 0f;
                particle.Position = origin + offset;
                particle.Velocity = direction * ReleaseSpeed.Sample();
                particle.Colour = ReleaseColour.Sample();
                particle.Opacity = ReleaseOpacity.Sample();
                particle.Scale = ReleaseScale.Sample();
                particle.Rotation = ReleaseRotation.Roll.Sample() + context.Rotation.Z;

                _particles[_activeCount] = particle;
                _activeCount++;
            }
        }

        internal void Update(float elapsedSeconds)
        {
            float ageStep = Term > 0f ? elapsedSeconds / Term : 1f;

            // age and move; an expired particle is replaced by the last live one
            int index = 0;
            while (index < _activeCount)
            {
                _particles[index].Age += ageStep;
                if (_particles[index].Age >= 1f)
                {
                    _activeCount--;
                    _particles[index] = _particles[_activeCount];
                    continue;
                }
                _particles[index].Position += _particles[index].Velocity * elapsedSeconds;
                index++;
            }

            foreach (Modifier modifier in Modifiers)
            {
                for (int i = 0; i < _activeCount; i++)
                {
                    modifier.Process(elapsedSeconds, ref _particles[i]);
                }
            }
        }

        internal void Terminate()
        {
            _activeCount = 0;
        }

        /// <summary>A unit vector at the angle (radians, screen space: 0 = right, Pi/2 = down).</summary>
        internal static Vector2 UnitAt(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
    }
}
