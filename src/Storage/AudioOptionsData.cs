namespace GP.Storage
{
	/// <summary>
	/// Structure designed for serialising the AudioManager's options to file...
	/// </summary>
	public struct AudioOptionsData : ISaveableData
	{
		/// <summary>
		/// A default instance holds zero here until a saved file supplies a value.
		/// </summary>
		public int EffectsVolume;
	}
}
