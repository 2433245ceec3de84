namespace GP
{
    /// <summary>
    /// Describes one page of the level select screen: which levels it holds and how their tiles are laid out
    /// (HUD coordinates).
    /// </summary>
    internal struct LevelInfo
    {
        public string Name;
        public string Description;
        public string Image;
        public string LevelImage;

        public int LevelColumns;
        public int LevelRows;
        public int NumLevels;       // levels on this page
        /// <summary>
        /// The page covers indices StartNum to StartNum + NumLevels - 1. For example, StartNum 12
        /// and NumLevels 12 cover 12 to 23.
        /// </summary>
        public int StartNum;        // 0-based index of the first level on this page

        public float MarginLeft;    // left of the first tile column
        public float MarginTop;     // top of the first tile row
        public float Width;         // width of a tile cell
        public float Height;        // height of a tile cell
        public float Spacing;       // gap between cells
    }
}
