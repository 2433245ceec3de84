namespace GP
{
	/// <summary>
	/// When a level's tutorial is shown. In the order the settings screen steps through them.
	/// </summary>
	public enum TutorialViewFrequency
	{
		/// <summary>
		/// Order matters: TutorialManager wraps values past Never to OnceOnly and before OnceOnly
		/// to Never.
		/// </summary>
		OnceOnly,
		Always,
		Never,
	}
}
