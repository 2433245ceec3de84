namespace GP.Storage
{
	/// <summary>
	/// Structure designed for serialising the MusicManager's options to file...
	/// </summary>
	public struct MusicOptionsData : ISaveableData
	{
		/// <summary>
		/// A default instance holds zero here until a saved file supplies a value.
		/// </summary>
		public int MusicVolumePercent;
	}
}
