namespace GP
{
    /// <summary>
    /// Colour of a GameplayScreenButton drawn without icon.
    /// </summary>
    public enum GPSButtonColor
    {
        Blue
    }
}
