namespace GP
{
	/// <summary>
	/// EFFECTS_TEXTMAX follows Dashboard.MaximumConcurrentTexts, so the text pool size is set in
	/// one place.
	/// </summary>
	public static class Constants
	{
		//Text effects pool size
		public const int EFFECTS_TEXTMAX = Dashboard.MaximumConcurrentTexts;

		//Handle given when the text pool is full, and held by callers before they have a text
		public const int EFFECTS_TEXT_NOT_AVAILABLE = -1;
	}
}
