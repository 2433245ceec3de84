namespace GP
{
    /// <summary>
    /// The weapons the player picks from the HUD.
    /// </summary>
    public enum WeaponType
    {
        /// <summary>
        /// Bomb comes first, so a field left unset means Bomb.
        /// </summary>
        Bomb,
        Exploder,
        Disint
    }
}
