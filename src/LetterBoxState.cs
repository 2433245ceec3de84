namespace GP
{
    /// <summary>
    /// State of the black bars of the LetterBox.
    /// </summary>
    public enum LetterBoxState
    {
        /// <summary>
        /// Off is zero, so a default state has no bars.
        /// </summary>
        Off,
        TransitionOn,
        On,
        TransitionOff
    }
}
