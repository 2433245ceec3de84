namespace GP
{
    /// <summary>
    /// The rule of an award: true when the key figures of the current level attempt earn it
    /// </summary>
    public delegate bool AwardLogic();
}
