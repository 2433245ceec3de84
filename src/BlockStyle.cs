namespace GP
{
    /// <summary>
    /// Shape of a block; the name is also part of the eye image names.
    /// </summary>
    public enum BlockStyle
    {
        Rectangle,
        Pyramid,
        Circle,
        Square,
        Path
    }
}
