namespace GP
{
	/// <summary>
	/// Service key of the EffectsManager that the upsell and victory message boxes draw and update themselves.
	/// </summary>
	public interface IEffectsManagerUpsell
	{
	}
}
