namespace GP.Storage
{
	/// <summary>
	/// Structure designed for serialising the LocalisationManager's language choice to file...
	/// A struct: the LocalisationManager writes into it before any file was read.
	/// </summary>
	public struct LanguageOptionsData : ISaveableData
	{
		/// <summary>
		/// Null in a default instance, as for any string field of a struct.
		/// </summary>
		public string CultureInfoNameOverride;
	}
}
