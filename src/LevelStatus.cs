namespace GP
{
    /// <summary>
    /// Progress of the level being played on the GameplayScreen.
    /// </summary>
    public enum LevelStatus
    {
        /// <summary>
        /// NotInitialised is zero, so a new or default status reads NotInitialised.
        /// </summary>
        NotInitialised,
        Playing,
        Passed,
        Failed
    }
}
