namespace GP
{
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Converts between world units (pixels) and physics simulation units: 100 pixels make one simulation unit.
    /// </summary>
    public static class ConvertUnits
    {
        /// <summary>
        /// 100 world pixels make one simulation unit: a 250 pixel block is 2.5 units. Both
        /// directions use this one value.
        /// </summary>
        const float _worldUnitsPerSimUnit = 100f;

        public static float ToSimUnits(float worldUnits)
        {
            return worldUnits / _worldUnitsPerSimUnit;
        }

        public static Vector2 ToSimUnits(Vector2 worldUnits)
        {
            return worldUnits / _worldUnitsPerSimUnit;
        }

        public static float ToWorldUnits(float simUnits)
        {
            return simUnits * _worldUnitsPerSimUnit;
        }

        public static Vector2 ToWorldUnits(Vector2 simUnits)
        {
            return simUnits * _worldUnitsPerSimUnit;
        }
    }
}
