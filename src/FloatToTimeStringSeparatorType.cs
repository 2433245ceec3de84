namespace GP
{
    /// <summary>
    /// Separators of ToTimeStringHHMMSSs: colons ("1:02:03.4"), otherwise unit letters ("1h 02m 03.4s").
    /// </summary>
    public enum FloatToTimeStringSeparatorType
    {
        /// <summary>
        /// The only member; any other value, even an unnamed cast, gives the unit-letter form.
        /// </summary>
        Colon
    }
}
