using System;
using System.Collections.Generic;

namespace GP.Live_Integration
{
	/// <summary>
	/// An achievement manager, as the ScreenManager runs it and the achievements screen and award repository use it
	/// </summary>
	public interface IAchievementManager : IDisposable
	{
		/// <summary>
		/// Initialize builds the list; LoadContent then marks the earned ones, so the list is read
		/// only after Initialize.
		/// </summary>
		void Initialize();
		void LoadContent();
		void LoadContentDeferred();
		void Update(float elapsedTime);
		void Draw(float elapsedTime);

		/// <summary>
		/// Raised when an achievement has been earned or the earned ones deleted
		/// </summary>
		event EventHandler OnAchievementDataChanged;

		/// <summary>
		/// Every achievement, earned or not
		/// </summary>
		List<AchievementGeneric> AchievementsGeneric { get; }

		/// <summary>
		/// NeitherIsGranted is the enum's default value.
		/// </summary>
		LivePermissions LivePermissions { get; }

		/// <summary>
		/// A line summing up what has been earned; "(G)" marks where the gamerscore icon goes
		/// </summary>
		string SummaryString { get; }

		/// <summary>
		/// Earns the achievement of this key (once)
		/// </summary>
		void AwardAchievement(string achievementKey);

		/// <summary>
		/// The local manager also clears the earned flags in memory and raises
		/// OnAchievementDataChanged.
		/// </summary>
		void DeleteAchievementsSaveDataFile();
	}
}
