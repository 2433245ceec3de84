namespace GP.Phone.Shell
{
	/// <summary>
	/// How the application was started: fresh, or coming back to a previous instance.
	/// </summary>
	public enum StartupMode
	{
		/// <summary>
		/// Listed first, so a default StartupMode is Launch.
		/// </summary>
		Launch,
		Activate,
	}

	/// <summary>
	/// Whether the phone may lock or suspend the application when idle.
	/// </summary>
	public enum IdleDetectionMode
	{
		Enabled,
		Disabled,
	}
}
