namespace GP
{
    /// <summary>
    /// Mouse buttons asked about by InputState.
    /// </summary>
    public enum MouseButtons
    {
        /// <summary>
        /// Listed first, so an unset MouseButtons value means LeftButton.
        /// </summary>
        LeftButton,
        MiddleButton,
        RightButton
    }
}
