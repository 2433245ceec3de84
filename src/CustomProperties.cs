using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// The named custom properties a level, layer or item carries in the level file.
    /// Values are bool, string, Vector2, Color, or the Item a property of type "Item" names.
    /// </summary>
    internal class CustomProperties : Dictionary<string, object>
    {
        /// <summary>
        /// Gives the value when it is present and of the asked type, else leaves it unchanged.
        /// </summary>
        public bool Get<T>(string name, ref T value)
        {
            object stored;
            // A missing name or a value of another type returns false and leaves value as passed,
            // so callers can preset a default.
            if (TryGetValue(name, out stored) && stored is T)
            {
                value = (T)stored;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The level editor has no float type: a float is kept as numeric text, or as the X of a Vector2.
        /// </summary>
        public bool Get(string name, ref float value)
        {
            object stored;
            if (!TryGetValue(name, out stored))
            {
                return false;
            }

            // A Vector2 is checked before text; its Y is ignored.
            if (stored is Vector2)
            {
                value = ((Vector2)stored).X;
                return true;
            }

            float parsed;
            // The invariant culture makes "1.5" read the same on devices that write decimals with
            // a comma. NumberStyles.Float allows a sign and an exponent but no thousands
            // separators.
            if (stored is string && float.TryParse((string)stored, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                value = parsed;
                return true;
            }
            return false;
        }
    }
}
