using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace GP.Audio
{
    /// <summary>
    /// One entry of the AudioManager's sound database: the sound effects to choose from at random and how to play them.
    /// </summary>
    public class SoundItem
    {
        public SoundEffectPriority SoundEffectPriority;
        public float PitchVariance;
        /// <summary>
        /// Defaults to 1, which means play, unless an entry sets it lower.
        /// </summary>
        public float ProbabilityOfPlayingAtAll = 1.0f;
        public List<SoundEffect> SoundEffects;
    }
}
