namespace GP
{
    /// <summary>
    /// Block materials; each gives a mass, friction and restitution (Block constructor).
    /// </summary>
    public enum Material
    {
        /// <summary>
        /// Members take the values 0 to 5 in the order listed.
        /// </summary>
        Rubber,
        Wood,
        Brick,
        Stone,
        Steel,
        Lead
    }
}
