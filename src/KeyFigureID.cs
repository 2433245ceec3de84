namespace GP
{
	/// <summary>
	/// The figures gameplay records about the current level attempt, which the award repository checks awards against
	/// </summary>
	public enum KeyFigureID
	{
		// counts
		WeaponsUsedCount,
		/// <summary>
		/// Members are numbered by position, so inserting or reordering one shifts the value of
		/// every member after it.
		/// </summary>
		WeaponsUsedBombCount,
		WeaponsUsedDistintegratorCount,
		WeaponsUsedExploderCount,
		RedGerbilsPoppedCount,
		RedGerbilsDisintegratedCount,
		PenguinsExplodedCount,
		PickupsCollectedCount,
		PickupsMaxForSingleGerbilCount,
		RotationsMaxForSingleGerbilCount,
		FlyingMaxSpeedForSingleGerbilCount,

		// timers
		FlyingMaxTimeForSingleGerbilTimer,
		LevelCompletedTimer,

		// level names
		LevelCompletedName,
		LevelPlayingName,
	}
}
