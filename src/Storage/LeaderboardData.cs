using System.Collections.Generic;
using System.Xml.Serialization;

namespace GP.Storage
{
	/// <summary>
	/// Structure designed for serialising the LeaderboardManager to file: one row per leaderboard entry
	/// </summary>
	public struct LeaderboardData : ISaveableData
	{
		/// <summary>
		/// Parallel arrays: entry i is LeaderboardIDs[i], GamerTags[i] and Ratings[i]. The
		/// one-letter element names are what the file holds.
		/// </summary>
		[XmlElement("l")]
		public int[] LeaderboardIDs;
		[XmlElement("g")]
		public string[] GamerTags;
		[XmlElement("r")]
		public long[] Ratings;
		public int Count;

		/// <summary>
		/// The three lists must be the same length; Count is taken from leaderboardIDs alone.
		/// </summary>
		public LeaderboardData(List<int> leaderboardIDs, List<string> gamerTags, List<long> ratings)
		{
			this.LeaderboardIDs = leaderboardIDs.ToArray();
			this.GamerTags = gamerTags.ToArray();
			this.Ratings = ratings.ToArray();
			this.Count = leaderboardIDs.Count;
		}
	}
}
