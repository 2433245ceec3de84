using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// Everything a GameplayScreenButton is built from (filled in with an object initializer).
    /// </summary>
    public class GameplayScreenButtonDefinition
    {
        /// <summary>
        /// Plain public fields, so an object initializer may set any subset.
        /// </summary>
        public Vector2 position;
        public int widthMid;
        public int height;
        public GPSButtonColor gPSButtonColor;
        public string message;
        public bool isUsingIcon;
    }
}
