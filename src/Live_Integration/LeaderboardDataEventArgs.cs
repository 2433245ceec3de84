using System;

namespace GP.Live_Integration
{
	/// <summary>
	/// Sent with a leaderboard page: whether there are pages before and after it
	/// </summary>
	public class LeaderboardDataEventArgs : EventArgs
	{
		/// <summary>
		/// CanPageUp is false on the first page. CanPageDown is false when the page reaches the
		/// last entry.
		/// </summary>
		public bool CanPageUp;
		public bool CanPageDown;
	}
}
