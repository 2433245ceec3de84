/*
 * Holds the game's fixed set of achievements in memory, marks which are earned from the stored
 * AchievementData, and records, saves and announces each newly earned one. Initialize must run
 * first, since it builds the three lists that every other member reads; LoadContent then needs the
 * StorageManager. Names and descriptions are kept as resource lookups in lists that line up by
 * index with the achievements, and are read into them only when the language differs from the one
 * last used.
 */
using System;
using System.Collections.Generic;
using GP.Localisation;
using GP.Storage;

namespace GP.Live_Integration
{
	/// <summary>
	/// Local offline achievements: the achievements live on the device. The award repository earns them, the earned
	/// ones are kept in AchievementData through the StorageManager and each new one is announced by a toast.
	/// </summary>
	public sealed class AchievementManagerLocal : IAchievementManager
	{
		private ScreenManager _screenManager;

		/// <summary>
		/// Index i here matches index i of _names and _descriptions; SetTexts depends on that
		/// pairing.
		/// </summary>
		private List<AchievementGeneric> _achievementsGeneric;

		// texts of each achievement (same order as the list), read again when the language changes
		private List<Func<string>> _names;
		private List<Func<string>> _descriptions;
		/// <summary>
		/// Starts null, so the first read whose culture differs from it fills in the texts.
		/// </summary>
		private string _cultureOfTexts;

		public event EventHandler OnAchievementDataChanged = delegate { };

		public List<AchievementGeneric> AchievementsGeneric
		{
			get
			{
				// Texts are read again only after a language change, so switching language shows
				// new names on the next access without reloading anything.
				if (_cultureOfTexts != LocalisationManager.CultureSimple)
				{
					SetTexts();
				}
				return _achievementsGeneric;
			}
		}

		public LivePermissions LivePermissions { get { return LivePermissions.BothAreGranted; } }

		/// <summary>
		/// Reads the list field directly, because only counts and points are needed and not the
		/// texts. With the fourteen achievements below, earning SiteCleared (10) and OneShotWonder
		/// (30) gives 2 of 14 and 40 of 210 points.
		/// </summary>
		public string SummaryString
		{
			get
			{
				int earned = 0;
				int points = 0;
				int totalPoints = 0;

				foreach (AchievementGeneric achievement in _achievementsGeneric)
				{
					totalPoints += achievement.GamerScore;
					if (achievement.IsEarned)
					{
						earned++;
						points += achievement.GamerScore;
					}
				}

				return string.Format(AchievementsResource.Summary, earned, _achievementsGeneric.Count, points, totalPoints);
			}
		}

		public AchievementManagerLocal(ScreenManager screenManager)
		{
			Logging.WriteLine("LOG: AchievementManagerLocal Constructor");

			_screenManager = screenManager;
		}

		public void Initialize()
		{
			// Rebuilds the lists from scratch, so calling it again clears every earned flag until
			// LoadContent runs.
			_achievementsGeneric = new List<AchievementGeneric>();
			_names = new List<Func<string>>();
			_descriptions = new List<Func<string>>();

			// the achievements the award repository can earn, the keys are those of its award definitions
			AddAchievement("SiteCleared", 10, () => AchievementsResource.SiteCleared_Name, () => AchievementsResource.SiteCleared_Description);
			AddAchievement("OneShotWonder", 30, () => AchievementsResource.OneShotWonder_Name, () => AchievementsResource.OneShotWonder_Description);
			AddAchievement("QuickDemolition", 20, () => AchievementsResource.QuickDemolition_Name, () => AchievementsResource.QuickDemolition_Description);
			AddAchievement("BombsAway", 10, () => AchievementsResource.BombsAway_Name, () => AchievementsResource.BombsAway_Description);
			AddAchievement("NowYouSeeIt", 10, () => AchievementsResource.NowYouSeeIt_Name, () => AchievementsResource.NowYouSeeIt_Description);
			AddAchievement("BigBang", 10, () => AchievementsResource.BigBang_Name, () => AchievementsResource.BigBang_Description);
			AddAchievement("Oops", 10, () => AchievementsResource.Oops_Name, () => AchievementsResource.Oops_Description);
			AddAchievement("RedAlert", 10, () => AchievementsResource.RedAlert_Name, () => AchievementsResource.RedAlert_Description);
			AddAchievement("PenguinPanic", 10, () => AchievementsResource.PenguinPanic_Name, () => AchievementsResource.PenguinPanic_Description);
			AddAchievement("FindersKeepers", 10, () => AchievementsResource.FindersKeepers_Name, () => AchievementsResource.FindersKeepers_Description);
			AddAchievement("GreedyGerbil", 20, () => AchievementsResource.GreedyGerbil_Name, () => AchievementsResource.GreedyGerbil_Description);
			AddAchievement("SpinCycle", 20, () => AchievementsResource.SpinCycle_Name, () => AchievementsResource.SpinCycle_Description);
			AddAchievement("SpeedDemon", 20, () => AchievementsResource.SpeedDemon_Name, () => AchievementsResource.SpeedDemon_Description);
			AddAchievement("FrequentFlyer", 20, () => AchievementsResource.FrequentFlyer_Name, () => AchievementsResource.FrequentFlyer_Description);
		}

		/// <summary>
		/// Appends to all three lists together to keep their indices aligned. If two keys were
		/// equal, Find would only ever reach the first.
		/// </summary>
		private void AddAchievement(string key, int points, Func<string> name, Func<string> description)
		{
			_achievementsGeneric.Add(new AchievementGeneric { Key = key, GamerScore = points });
			_names.Add(name);
			_descriptions.Add(description);
		}

		private void SetTexts()
		{
			for (int i = 0; i < _achievementsGeneric.Count; i++)
			{
				// Invoking the stored lookup reads the resource string in the current culture.
				_achievementsGeneric[i].Name = _names[i]();
				_achievementsGeneric[i].Description = _descriptions[i]();
			}
			_cultureOfTexts = LocalisationManager.CultureSimple;
		}

		/// <summary>
		/// The StorageManager exists by now: read which achievements have been earned
		/// </summary>
		public void LoadContent()
		{
			if (!_screenManager.StorageManager.FileExists(typeof(AchievementData)))
			{
				// No file means nothing has been earned yet, so every flag stays false.
				return;
			}

			try
			{
				AchievementData achievementData = (AchievementData)_screenManager.StorageManager.Load(typeof(AchievementData));

				for (int i = 0; i < achievementData.Count; i++)
				{
					// A stored key that matches no defined achievement is skipped.
					AchievementGeneric achievement = Find(achievementData.AchievementKeyNames[i]);
					if (achievement != null)
					{
						achievement.IsEarned = true;
					}
				}
			}
			catch (Exception e)
			{
				// a corrupted file: start again, it is written again at the next achievement
				Logging.WriteLine("LOG: WARNING: AchievementManagerLocal.LoadContent failed although file exists: {0}", e.Message);
			}
		}

		public void LoadContentDeferred()
		{
		}

		public void Update(float elapsedTime)
		{
		}

		public void Draw(float elapsedTime)
		{
		}

		public void AwardAchievement(string achievementKey)
		{
			AchievementGeneric achievement = Find(achievementKey);

			// An unknown key is logged and ignored.
			if (achievement == null)
			{
				Logging.WriteLine("LOG: WARNING: AchievementManagerLocal has no achievement {0}", achievementKey);
				return;
			}

			// Earning is once only: a repeat award returns here, so no second save, toast or event
			// follows.
			if (achievement.IsEarned)
			{
				return;
			}

			achievement.IsEarned = true;
			Logging.WriteLine("LOG: AchievementManagerLocal achievement earned: {0}", achievementKey);

			// Writes the whole earned set before the announcement.
			SaveAchievementData();

			// announce it
			ToastNotificationSystem toastNotificationSystem = (ToastNotificationSystem)GerbilPhysicsGame.GameServices.GetService(typeof(ToastNotificationSystem));
			// Name stays null until SetTexts first runs, and it could be in an old language, so
			// the texts are refreshed before the toast uses it.
			if (_cultureOfTexts != LocalisationManager.CultureSimple)
			{
				SetTexts();
			}
			toastNotificationSystem.AddToast(string.Format(AchievementsResource.Toast_AchievementUnlocked, achievement.Name));

			OnAchievementDataChanged(this, EventArgs.Empty);
		}

		public void DeleteAchievementsSaveDataFile()
		{
			_screenManager.StorageManager.DeleteFile(typeof(AchievementData));

			// The flags are cleared after the file is deleted, so memory matches storage, and the
			// event lets the screens show the reset.
			foreach (AchievementGeneric achievement in _achievementsGeneric)
			{
				achievement.IsEarned = false;
			}

			OnAchievementDataChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// A linear search over the small list that returns the first matching key, or null when
		/// none matches.
		/// </summary>
		private AchievementGeneric Find(string achievementKey)
		{
			foreach (AchievementGeneric achievement in _achievementsGeneric)
			{
				if (achievement.Key == achievementKey)
				{
					return achievement;
				}
			}
			return null;
		}

		private void SaveAchievementData()
		{
			// The stored file holds the full set of earned keys, not just the newest one, and each
			// save replaces it.
			List<string> earnedKeys = new List<string>();
			foreach (AchievementGeneric achievement in _achievementsGeneric)
			{
				if (achievement.IsEarned)
				{
					earnedKeys.Add(achievement.Key);
				}
			}

			try
			{
				_screenManager.StorageManager.Save(new AchievementData(earnedKeys));
			}
			catch (Exception e)
			{
				// A failed save is only logged: the achievement stays earned in memory but is not
				// kept across a restart.
				Logging.WriteLine("LOG: WARNING: AchievementManagerLocal.SaveAchievementData failed: {0}", e.Message);
			}
		}

		public void Dispose()
		{
		}
	}
}
