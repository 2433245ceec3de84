namespace GP
{
    /// <summary>
    /// What a gerbil's eyes follow.
    /// </summary>
    public enum EyeStateTracking
    {
        Nothing,
        Cursor
    }
}
