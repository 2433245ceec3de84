namespace GP
{
    /// <summary>
    /// Strength of a score combo (combo counter below 3, below 6, from 6 on).
    /// </summary>
    public enum ComboStrength
    {
        /// <summary>
        /// Declaration order makes Low &lt; Medium &lt; High when compared as integers.
        /// </summary>
        Low,
        Medium,
        High
    }
}
