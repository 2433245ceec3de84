namespace GP
{
    /// <summary>
    /// Why a level was failed.
    /// </summary>
    public enum LevelStatusFailureReason
    {
        /// <summary>
        /// NoStuff is zero, so an unset reason reads NoStuff.
        /// </summary>
        NoStuff,
        HitAFailureBlock,
        TimedOut
    }
}
