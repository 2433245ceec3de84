using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// A guide message placed in the level's "Messages" layer.
    /// </summary>
    public class LevelMessage
    {
        /// <summary>
        /// Public fields, so a message's position can be changed in place.
        /// </summary>
        public Vector2 Position;
        public string Text;
    }
}
