namespace GP
{
    /// <summary>
    /// The kinds of flora, chosen by the texture of the flora item.
    /// </summary>
    public enum FloraType
    {
        Watermelon,
        Pumpkin,
        Penguin,
        FlyingPenguin,
        Skull,
        Chest,
        Toad,
        Nose
    }
}
