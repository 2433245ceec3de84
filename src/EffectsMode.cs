namespace GP
{
	/// <summary>
	/// Which effects an EffectsManager loads and which service it registers as.
	/// </summary>
	public enum EffectsMode
	{
		GameplayWorld,
		GameplayHUDScoreOverlay,
		UpsellScreen
	}
}
