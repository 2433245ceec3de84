namespace GP.Audio
{
    /// <summary>
    /// How the AudioManager's queue treats a sound: TimeCritical sounds are dropped if they could not start soon after
    /// being asked for, MustBePlayed sounds are never dropped when the queue overflows.
    /// </summary>
    public enum SoundEffectPriority
    {
        /// <summary>
        /// Normal is the value 0, so new SoundItems default to it.
        /// </summary>
        Normal,
        TimeCritical,
        MustBePlayed,
    }
}
