namespace GP
{
	/// <summary>
	/// What the back key does while a LoadingScreen is up.
	/// </summary>
	public enum BackButtonBehaviour
	{
		/// <summary>
		/// The back key on a LoadingScreen acts on one of these three values.
		/// </summary>
		LevelsMenuScreen,
		LanguageMenuScreen,
		Pause,
	}
}
