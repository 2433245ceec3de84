namespace GP
{
    /// <summary>
    /// Why a passed level counts as a wipeout.
    /// </summary>
    public enum LevelStatusWipeoutReason
    {
        /// <summary>
        /// SingleItem is zero, so an unset reason reads SingleItem.
        /// </summary>
        SingleItem,
        FastDeploy,
        HighSpeed,
        Auto
    }
}
