namespace GP
{
    /// <summary>
    /// The weapon a pickup gives when a gerbil touches it.
    /// </summary>
    public enum PickupType
    {
        /// <summary>
        /// Listed first, so an unset PickupType means Bomb.
        /// </summary>
        Bomb,
        Exploder,
        Disintegrator
    }
}
