namespace GP.Storage
{
	/// <summary>
	/// Structure designed for serialising the TutorialManager's options to file...
	/// </summary>
	public struct TutorialOptionsData : ISaveableData
	{
		/// <summary>
		/// A default instance holds OnceOnly; TutorialManager wraps loaded values back into range.
		/// </summary>
		public TutorialViewFrequency TutorialViewFrequency;
	}
}
