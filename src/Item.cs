using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
    /// <summary>
    /// A named thing placed on a level layer (GLEED2D item).
    /// </summary>
    public class Item
    {
        public string Name { get; set; }

        // a field, so callers can move it in place
        public Vector2 Position;

        /// <summary>
        /// Level.FromFile replaces this with the properties read from the item's element.
        /// </summary>
        internal CustomProperties CustomProperties = new CustomProperties();

        /// <summary>
        /// Each overload passes value by ref and returns the result of CustomProperties.Get for the
        /// same name.
        /// </summary>
        public bool GetCustomProperty(string name, ref bool value)
        {
            return CustomProperties.Get(name, ref value);
        }

        public bool GetCustomProperty(string name, ref string value)
        {
            return CustomProperties.Get(name, ref value);
        }

        public bool GetCustomProperty(string name, ref Color value)
        {
            return CustomProperties.Get(name, ref value);
        }

        public bool GetCustomProperty(string name, ref Vector2 value)
        {
            return CustomProperties.Get(name, ref value);
        }

        public bool GetCustomProperty(string name, ref float value)
        {
            return CustomProperties.Get(name, ref value);
        }

        /// <summary>
        /// Primitives are not drawn; texture items draw themselves.
        /// </summary>
        public virtual void draw(SpriteBatch sb)
        {
        }
    }
}
