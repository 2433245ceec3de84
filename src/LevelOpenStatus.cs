namespace GP
{
	/// <summary>
	/// Open status of a level; ordered, so that a status only ever rises (Locked &lt; Unlocked &lt; Completed).
	/// </summary>
	public enum LevelOpenStatus
	{
		/// <summary>
		/// Locked is zero, so an unset status reads Locked.
		/// </summary>
		Locked,
		Unlocked,
		Completed
	}
}
