namespace GP.Live_Integration
{
	/// <summary>
	/// One row of a leaderboard
	/// </summary>
	public class LeaderboardEntryGeneric
	{
		public string GamerTag;
		public long Rating;
		/// <summary>
		/// Position from 1 in the whole leaderboard, set again after every sort. Equal ratings
		/// still get different ranks.
		/// </summary>
		public int Rank;
	}
}
