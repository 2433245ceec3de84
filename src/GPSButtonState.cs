namespace GP
{
    /// <summary>
    /// Whether a GameplayScreenButton is being touched.
    /// </summary>
    public enum GPSButtonState
    {
        /// <summary>
        /// Saved in GameplayScreenButtonTombStoneState, so a restored button keeps this state.
        /// </summary>
        Up,
        Down
    }
}
