namespace GP
{
	/// <summary>
	/// Service key of the EffectsManager that draws HUD and score-overlay effects (ScreenManager.EffectsManagerMenus).
	/// </summary>
	public interface IEffectsManager
	{
	}
}
