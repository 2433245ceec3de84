using System.Collections.Generic;

namespace GP.Live_Integration
{
	/// <summary>
	/// The page of a leaderboard being looked at
	/// </summary>
	public class LeaderboardGeneric
	{
		/// <summary>
		/// The entries of the page, best first
		/// </summary>
		public List<LeaderboardEntryGeneric> EntriesGeneric = new List<LeaderboardEntryGeneric>();

		/// <summary>
		/// The number of entries of the whole leaderboard
		/// </summary>
		public int TotalLeaderboardSize;
	}
}
