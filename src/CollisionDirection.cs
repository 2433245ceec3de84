namespace GP
{
    /// <summary>
    /// Side from which an actor was hit.
    /// </summary>
    public enum CollisionDirection
    {
        /// <summary>
        /// None is zero, so a default-initialised value means no hit side.
        /// </summary>
        None = 0,
        Up,
        Down,
        Left,
        Right
    }
}
