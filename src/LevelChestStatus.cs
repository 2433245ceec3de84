namespace GP
{
	/// <summary>
	/// Chest (medal) earned for a level by its score.
	/// </summary>
	public enum LevelChestStatus
	{
		/// <summary>
		/// Members rise with rank, so a better chest compares greater.
		/// </summary>
		None,
		Bronze,
		Silver,
		Gold
	}
}
