namespace GP.Live_Integration
{
	/// <summary>
	/// What an achievement manager is allowed to do with the player's achievements: read and write them, or neither
	/// </summary>
	public enum LivePermissions
	{
		NeitherIsGranted,
		BothAreGranted,
	}
}
