namespace GP
{
    /// <summary>
    /// The buttons a MessageBoxScreen shows: OK alone, or OK with a second button (Cancel, Skip) or Yes / No.
    /// Public because tombstone states store it.
    /// </summary>
    public enum MessageBoxButtons
    {
        /// <summary>
        /// OK makes only the OK entry; the others add a second one.
        /// </summary>
        OK,
        OKCancel,
        YesNo,
        OKSkip,
    }
}
