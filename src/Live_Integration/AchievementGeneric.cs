namespace GP.Live_Integration
{
	/// <summary>
	/// One achievement as the achievements screen shows it, whichever achievement manager supplies it
	/// </summary>
	public class AchievementGeneric
	{
		/// <summary>
		/// The name the award repository earns it by (not shown)
		/// </summary>
		public string Key;

		/// <summary>
		/// Name and description in the current language
		/// </summary>
		public string Name;
		public string Description;

		/// <summary>
		/// Gamerscore points
		/// </summary>
		public int GamerScore;

		/// <summary>
		/// The summary adds GamerScore only for the entries where this is true.
		/// </summary>
		public bool IsEarned;
	}
}
