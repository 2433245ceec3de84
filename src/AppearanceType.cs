namespace GP
{
    /// <summary>
    /// How an actor appears and disappears (see AppearanceController).
    /// </summary>
    public enum AppearanceType
    {
        /// <summary>
        /// None is 0, the default value of any field of this type.
        /// </summary>
        None,
        SimpleFade,
        Bounce
    }
}
