namespace GP
{
    /// <summary>
    /// State of a gerbil's eyes; they are drawn only when Normal.
    /// </summary>
    public enum EyeState
    {
        Normal,
        Centered,
        Tracking
    }
}
