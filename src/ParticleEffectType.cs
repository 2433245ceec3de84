namespace GP
{
	/// <summary>
	/// The particle effects by name. Level files name their weather with these names (case matters).
	/// Types that no EffectsManager loads are ignored when created.
	/// </summary>
	public enum ParticleEffectType
	{
		//Gameplay world
		Fuse_01,
		/// <summary>
		/// Values follow declaration order, so inserting a name shifts the number of every later
		/// name.
		/// </summary>
		Bomb_01,
		Disintegrator_02,
		Exploder_01,
		GerbilSparks_01,
		SmokePuff_02_Dark,
		SmokePuff_03,
		BulletSparks_01,
		Happy_Stars_01,
		Happy_Blend_01,
		Happy_Hearts_01,
		ScoreSparks_01,
		ScoreSparks_NoCamera_01,
		ScoreSparks_NoCamera_02,
		Watermelon_01,
		Pumpkin_01,
		FloraGeneric_01,
		PickupBomb_01,
		PickupExploder_01,
		PickupDisint_01,
		Firework_01,
		Firework_02,

		//Weather
		Snow_01,
		Ash_01,
		Motes_01,
		HellSmoke_03,

		//HUD and score overlay
		MenuCoinsGold_01,
		MenuCoinsSilver_01,
		MenuCoinsBronze_01,
		MenuScore_01,
		MenuStars_01,
		MenuStarsRing_01,
		HUD_Stars_01,
		HUD_Blend_01,
		HUD_Hearts_01,
		Gleam_01,
		Gleam_02,
		Gleam_03,
		Gleam_AnyATM,
		/// <summary>
		/// Gleam shares its value with Gleam_AnyATM, so both names parse to the same effect and
		/// ToString of that value may give either name.
		/// </summary>
		Gleam = Gleam_AnyATM,

		//Upsell screen
		Upsell_Rays_01,
		Upsell_Bomb_01
	}
}
