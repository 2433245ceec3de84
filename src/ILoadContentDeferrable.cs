namespace GP
{
	/// <summary>
	/// A game component whose content ContentLoadScreen loads, one component per frame, after the splash screen shows.
	/// </summary>
	public interface ILoadContentDeferrable
	{
		/// <summary>
		/// Called once per component, each call in a frame of its own.
		/// </summary>
		void LoadContentDeferred();
	}
}
