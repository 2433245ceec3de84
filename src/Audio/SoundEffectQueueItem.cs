using Microsoft.Xna.Framework.Audio;

namespace GP.Audio
{
    /// <summary>
    /// A sound waiting in (or playing from) the AudioManager's queue.
    /// A class, not a struct: the AudioManager changes the items while walking the queue.
    /// </summary>
    public class SoundEffectQueueItem
    {
        public int Handle;
        public SoundItemID SoundItemID;
        public float Volume;
        public float Pitch;
        public float Pan;
        /// <summary>
        /// Used to judge whether a TimeCritical sound has waited too long to start.
        /// </summary>
        public float TimeStampRequested;
        public SoundEffect SoundEffect;
        public SoundEffectInstance SoundEffectInstance;
        public SoundEffectPriority SoundEffectPriority;
        public bool IsForDeletion;
    }
}
