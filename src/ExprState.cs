namespace GP
{
	/// <summary>
	/// Expression (animation) states of gerbils, flora, birds, explosions, chests and the menu mascots.
	/// None must stay 0: AnimationRepository.GetAnimationStrip relies on FirstOrDefault giving it on a miss.
	/// </summary>
	public enum ExprState
	{
		None = 0,

		Idle,
		IdleGiggle,
		IdleSneeze,
		FearOfBombOne,
		FearOfBombTwo,
		Flying,
		FlyingFlip,
		FlyingRoll,
		HitUp,
		HitDown,
		HitLeft,
		HitRight,
		HappyDueToBelowThreshold,
		HappyDueToLevelComplete,
		AlarmedDueToHit,

		FloraPenguinIdle,
		FloraPenguinMoving,
		FloraHeavenPenguinIdle,
		FloraHeavenPenguinMoving,

		BirdIdle,
		BirdMoving,

		ExplosionStart,
		ExplosionEnd,

		/// <summary>
		/// The chest states are triggered in pairs: Closed to Open, and Locked to Rattled.
		/// </summary>
		ChestClosed,
		ChestOpen,
		ChestLocked,
		ChestRattled,

		/// <summary>
		/// Each menu mascot kind has a Rest and an Active state.
		/// </summary>
		InterstitialNormalRest,
		InterstitialNormalActive,
		InterstitialBabyRest,
		InterstitialBabyActive,
		InterstitialSwordRest,
		InterstitialSwordActive,
		InterstitialNinjaRest,
		InterstitialNinjaActive
	}
}
