namespace GP
{
    /// <summary>
    /// Sizes of the game art.
    /// </summary>
    public static class ArtConstants
    {
        /// <summary>
        /// Width and height in pixels of one gerbil tile in the sprite sheet (as Dashboard.GerbilArtWidth).
        /// </summary>
        public const int TileSizePixels = 96;
    }
}
