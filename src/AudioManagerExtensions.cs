using GP.Audio;

namespace GP
{
    /// <summary>
    /// The short form of AudioManager.PlaySound used by the score overlay: full volume, normal pitch, centred.
    /// </summary>
    public static class AudioManagerExtensions
    {
        public static int PlaySound(this AudioManager audioManager, SoundItemID soundItemID)
        {
            // Full volume 1.0, with pitch and pan 0.0. The handle PlaySound returns is passed
            // straight back.
            return audioManager.PlaySound(soundItemID, 1.0f, 0.0f, 0.0f);
        }
    }
}
