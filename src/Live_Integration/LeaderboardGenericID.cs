namespace GP.Live_Integration
{
	/// <summary>
	/// The leaderboards of the game (kept as an int in tombstone states)
	/// </summary>
	public enum LeaderboardGenericID
	{
		/// <summary>
		/// Stored as an int in save data and tombstone states: add new values only at the end, and
		/// never reorder.
		/// </summary>
		BestTotalScoreForWholeGame,
		MostWipeouts,
		MostGoldChests,
	}
}
