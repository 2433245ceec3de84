// Stands in for ProjectMercury's ParticleEffect (ProjectMercury particle library, not available here).
// Written from the game's calls: Emitters, Trigger, Update, Terminate.
using Microsoft.Xna.Framework;
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    /// <summary>A set of emitters triggered, updated and drawn together.</summary>
    public class ParticleEffect
    {
        public EmitterCollection Emitters { get; set; }

        public ParticleEffect()
        {
            Emitters = new EmitterCollection();
        }

        /// <summary>Releases particles from every emitter at the position (Z is ignored in 2D).</summary>
        public void Trigger(float time, ref Vector3 position)
        {
            foreach (Emitter emitter in Emitters)
            {
                emitter.Trigger(time, position);
            }
        }

        /// <summary>Ages and moves the live particles of every emitter by the elapsed seconds.</summary>
        public void Update(float elapsedSeconds)
        {
            foreach (Emitter emitter in Emitters)
            {
                emitter.Update(elapsedSeconds);
            }
        }

        /// <summary>Removes every live particle at once.</summary>
        public void Terminate()
        {
            foreach (Emitter emitter in Emitters)
            {
                emitter.Terminate();
            }
        }
    }
}
