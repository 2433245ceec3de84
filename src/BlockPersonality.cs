namespace GP
{
    /// <summary>
    /// What a block is. The red failure gerbil is None to the Block and FailureGerbil to the GameplayScreen:
    /// both names are the same value.
    /// </summary>
    public enum BlockPersonality
    {
        None = 0,
        /// <summary>
        /// Same value as None, so a switch cannot have a case for both names.
        /// </summary>
        FailureGerbil = None,
        Gerbil,
        Letter,
        Plank,
        IronGerbil
    }
}
