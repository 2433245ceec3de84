/*
 * Records the key figures of one level attempt in three arrays indexed by KeyFigureID (counts,
 * timers and level names) and flags any change; the next Update then runs each award's logic and
 * reports each newly met award to the achievement manager at most once per session. Initialize
 * must run before any setter, because it sizes the arrays and builds the definitions.
 * SetAllInstanceKeyFiguresToZero starts a new attempt but keeps the awarded flags, which only
 * SetAllAwardsAsNotAwardedThisSession clears. Tombstoning saves exactly the figures the award
 * logic reads, and Draw shows every figure as a debug overlay.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
	/// <summary>
	/// Keeps the key figures gameplay records about the current level attempt and checks them against the award
	/// definitions: an award whose logic holds is earned (once) through the achievement manager.
	/// Console "award" shows the key figures over the game.
	/// </summary>
	public sealed class AwardRepository : IDisposable
	{
		private ScreenManager _screenManager;

		/// <summary>
		/// Each definition's HasBeenAwardedThisSession flag is the only record here of which awards
		/// were already given.
		/// </summary>
		private List<AwardDefinition> _awardDefinitions;

		// the key figures, indexed by KeyFigureID
		private int[] _counts;
		/// <summary>
		/// The three arrays all have one slot per KeyFigureID; each id uses the slot of just one
		/// array, according to whether it is a count, a timer or a level name.
		/// </summary>
		private float[] _timers;
		private string[] _levelNames;

		// set when a key figure changed since the last check
		private bool _isCheckNeeded;

		/// <summary>
		/// Set only by LoadContent and SetTombStoneState, and carried through tombstoning.
		/// </summary>
		private bool _isContentLoaded;

		// debug overlay
		private Vector2 _transpPos;
		private Vector2 _overlayPos;
		private Vector2 _overlayPosIncrement;
		private Color _transpCol;
		/// <summary>
		/// HUD-space values; Initialize converts them to back-buffer coordinates.
		/// </summary>
		private Vector2 _topLeftHUDSpace = new Vector2(20f, 100f);
		private float _lineIncrementHUDSpace = 24f;

		public AwardRepository(ScreenManager screenManager)
		{
			Logging.WriteLine("LOG: AwardRepository Constructor");

			_screenManager = screenManager;
		}

		public void Initialize()
		{
			// Indexing by (int)keyFigureID needs the enum values to run from 0 without gaps, so
			// that every value falls inside these arrays.
			int keyFigureCount = Enum.GetValues(typeof(KeyFigureID)).Length;
			_counts = new int[keyFigureCount];
			_timers = new float[keyFigureCount];
			// The award lambdas below read the arrays through Count, Timer and IsLevelCompleted
			// each time they run, so they always judge current values; after a reset
			// LevelCompletedTimer is 0, which already passes the 10 s test, so QuickDemolition
			// depends on IsLevelCompleted to hold.
			_levelNames = new string[keyFigureCount];

			// one award for each key figure gameplay records; AchievementName is the achievement manager's key
			_awardDefinitions = new List<AwardDefinition>
			{
				new AwardDefinition { AwardName = "Level completed", AchievementName = "SiteCleared",
					AwardLogic = () => IsLevelCompleted() },
				new AwardDefinition { AwardName = "Level completed with one weapon", AchievementName = "OneShotWonder",
					AwardLogic = () => IsLevelCompleted() && Count(KeyFigureID.WeaponsUsedCount) == 1 },
				new AwardDefinition { AwardName = "Level completed within 10 s", AchievementName = "QuickDemolition",
					AwardLogic = () => IsLevelCompleted() && Timer(KeyFigureID.LevelCompletedTimer) <= 10.0f },
				new AwardDefinition { AwardName = "Bomb used", AchievementName = "BombsAway",
					AwardLogic = () => Count(KeyFigureID.WeaponsUsedBombCount) >= 1 },
				new AwardDefinition { AwardName = "Disintegrator used", AchievementName = "NowYouSeeIt",
					AwardLogic = () => Count(KeyFigureID.WeaponsUsedDistintegratorCount) >= 1 },
				new AwardDefinition { AwardName = "Exploder used", AchievementName = "BigBang",
					AwardLogic = () => Count(KeyFigureID.WeaponsUsedExploderCount) >= 1 },
				new AwardDefinition { AwardName = "Red gerbil popped", AchievementName = "Oops",
					AwardLogic = () => Count(KeyFigureID.RedGerbilsPoppedCount) >= 1 },
				new AwardDefinition { AwardName = "Red gerbil disintegrated", AchievementName = "RedAlert",
					AwardLogic = () => Count(KeyFigureID.RedGerbilsDisintegratedCount) >= 1 },
				new AwardDefinition { AwardName = "Penguin exploded", AchievementName = "PenguinPanic",
					AwardLogic = () => Count(KeyFigureID.PenguinsExplodedCount) >= 1 },
				new AwardDefinition { AwardName = "Pickup collected", AchievementName = "FindersKeepers",
					AwardLogic = () => Count(KeyFigureID.PickupsCollectedCount) >= 1 },
				new AwardDefinition { AwardName = "2 pickups for one gerbil", AchievementName = "GreedyGerbil",
					AwardLogic = () => Count(KeyFigureID.PickupsMaxForSingleGerbilCount) >= 2 },
				new AwardDefinition { AwardName = "3 rotations for one gerbil", AchievementName = "SpinCycle",
					AwardLogic = () => Count(KeyFigureID.RotationsMaxForSingleGerbilCount) >= 3 },
				new AwardDefinition { AwardName = "Gerbil flying at 1000", AchievementName = "SpeedDemon",
					AwardLogic = () => Count(KeyFigureID.FlyingMaxSpeedForSingleGerbilCount) >= 1000 },
				new AwardDefinition { AwardName = "Gerbil flying for 3 s", AchievementName = "FrequentFlyer",
					AwardLogic = () => Timer(KeyFigureID.FlyingMaxTimeForSingleGerbilTimer) >= 3.0f },
			};

			// debug overlay position
			_transpPos = new Vector2(_topLeftHUDSpace.X - 5, _topLeftHUDSpace.Y - 5).ToCurrentBackBuffer();
			// _transpPos sits 5 HUD units above and left of the text, so the backdrop gives the
			// first line a margin.
			_overlayPos = _topLeftHUDSpace.ToCurrentBackBuffer();
			_overlayPosIncrement = new Vector2(0.0f, _lineIncrementHUDSpace).ToCurrentBackBuffer();
			// Alpha 142 of 255 gives a semi-transparent black backdrop.
			_transpCol = new Color(0, 0, 0, 142);
		}

		public void LoadContent()
		{
			_isContentLoaded = true;
		}

		public void LoadContentDeferred()
		{
		}

		public void Update(float elapsedTime)
		{
			// However many figures changed since the last frame, the awards are checked at most
			// once per Update.
			if (_isCheckNeeded)
			{
				CheckAwardsAndAwardThem();
			}
		}

		#region key figures

		private int Count(KeyFigureID keyFigureID)
		{
			return _counts[(int)keyFigureID];
		}

		private float Timer(KeyFigureID keyFigureID)
		{
			return _timers[(int)keyFigureID];
		}

		/// <summary>
		/// The level being played has been completed
		/// </summary>
		private bool IsLevelCompleted()
		{
			string completed = _levelNames[(int)KeyFigureID.LevelCompletedName];
			// True only when a non-empty completed name equals the name being played: completed
			// "L3" while playing "L3" counts; after a reset both are null, so it is false.
			return !string.IsNullOrEmpty(completed) && completed == _levelNames[(int)KeyFigureID.LevelPlayingName];
		}

		public void SetKeyFigureCountDelta(KeyFigureID keyFigureID, int delta)
		{
			// Any call flags a check, even with delta 0; a negative delta lowers the count.
			_counts[(int)keyFigureID] += delta;
			_isCheckNeeded = true;
		}

		public void SetKeyFigureCountKeepMaximum(KeyFigureID keyFigureID, int count)
		{
			// Only a strictly larger value is stored and flags a check: rotations 2 then 1 stays
			// at 2, then 3 stores 3 and lets SpinCycle pass.
			if (count > _counts[(int)keyFigureID])
			{
				_counts[(int)keyFigureID] = count;
				_isCheckNeeded = true;
			}
		}

		public void SetKeyFigureTimerKeepMaximum(KeyFigureID keyFigureID, float timer)
		{
			if (timer > _timers[(int)keyFigureID])
			{
				_timers[(int)keyFigureID] = timer;
				_isCheckNeeded = true;
			}
		}

		public void SetKeyFigureTimerAbsolute(KeyFigureID keyFigureID, float timer)
		{
			// Unlike the keep-maximum setter, this overwrites even with a smaller value and always
			// flags a check.
			_timers[(int)keyFigureID] = timer;
			_isCheckNeeded = true;
		}

		public void SetKeyFigureLevelName(KeyFigureID keyFigureID, string levelName)
		{
			_levelNames[(int)keyFigureID] = levelName;
			_isCheckNeeded = true;
		}

		/// <summary>
		/// A new level attempt begins
		/// </summary>
		public void SetAllInstanceKeyFiguresToZero()
		{
			Array.Clear(_counts, 0, _counts.Length);
			Array.Clear(_timers, 0, _timers.Length);
			Array.Clear(_levelNames, 0, _levelNames.Length);
			// Clearing the flag skips a check of the zeroed figures; the awarded flags are kept,
			// so awards already given this session stay given.
			_isCheckNeeded = false;
		}

		#endregion

		#region awards

		public void CheckAwardsAndAwardThem()
		{
			// Cleared before the loop, so a change made while the logic runs waits for the next
			// Update.
			_isCheckNeeded = false;

			foreach (AwardDefinition awardDefinition in _awardDefinitions)
			{
				if (awardDefinition.HasBeenAwardedThisSession)
				{
					continue;
				}

				if (awardDefinition.AwardLogic())
				{
					Logging.WriteLine("LOG: AwardRepository award earned: {0}", awardDefinition.AwardName);

					// Marked before the achievement manager is called, so later checks skip this
					// award.
					awardDefinition.HasBeenAwardedThisSession = true;
					_screenManager.AchievementManager.AwardAchievement(awardDefinition.AchievementName);
				}
			}
		}

		public void SetAllAwardsAsNotAwardedThisSession()
		{
			foreach (AwardDefinition awardDefinition in _awardDefinitions)
			{
				awardDefinition.HasBeenAwardedThisSession = false;
			}
		}

		#endregion

		#region tombstoning

		public AwardRepositoryTombStoneState GetTombStoneState()
		{
			// Holds ContentLoaded plus the fifteen figures the award logic reads; other key figure
			// slots are not saved.
			return new AwardRepositoryTombStoneState
			{
				ContentLoaded = _isContentLoaded,
				LevelCompletedName = _levelNames[(int)KeyFigureID.LevelCompletedName],
				LevelPlayingName = _levelNames[(int)KeyFigureID.LevelPlayingName],
				LevelCompletedTimer = Timer(KeyFigureID.LevelCompletedTimer),
				RedGerbilsPoppedCount = Count(KeyFigureID.RedGerbilsPoppedCount),
				RedGerbilsDisintegratedCount = Count(KeyFigureID.RedGerbilsDisintegratedCount),
				HighSpeedMaxForSingleGerbilCount = Count(KeyFigureID.FlyingMaxSpeedForSingleGerbilCount),
				FlyingMaxForSingleGerbilTimer = Timer(KeyFigureID.FlyingMaxTimeForSingleGerbilTimer),
				PenguinsExplodedCount = Count(KeyFigureID.PenguinsExplodedCount),
				WeaponsUsedCount = Count(KeyFigureID.WeaponsUsedCount),
				WeaponsUsedBombCount = Count(KeyFigureID.WeaponsUsedBombCount),
				WeaponsUsedDistintegratorCount = Count(KeyFigureID.WeaponsUsedDistintegratorCount),
				WeaponsUsedExploderCount = Count(KeyFigureID.WeaponsUsedExploderCount),
				PickupsCollectedCount = Count(KeyFigureID.PickupsCollectedCount),
				PickupsMaxForSingleGerbilCount = Count(KeyFigureID.PickupsMaxForSingleGerbilCount),
				RotationsMaxForSingleGerbilCount = Count(KeyFigureID.RotationsMaxForSingleGerbilCount),
			};
		}

		public void SetTombStoneState(AwardRepositoryTombStoneState state)
		{
			// Restoring does not flag a check, so awards are re-evaluated only after the next key
			// figure change; the arrays must already exist from Initialize.
			_isContentLoaded = state.ContentLoaded;
			_levelNames[(int)KeyFigureID.LevelCompletedName] = state.LevelCompletedName;
			_levelNames[(int)KeyFigureID.LevelPlayingName] = state.LevelPlayingName;
			_timers[(int)KeyFigureID.LevelCompletedTimer] = state.LevelCompletedTimer;
			_counts[(int)KeyFigureID.RedGerbilsPoppedCount] = state.RedGerbilsPoppedCount;
			_counts[(int)KeyFigureID.RedGerbilsDisintegratedCount] = state.RedGerbilsDisintegratedCount;
			_counts[(int)KeyFigureID.FlyingMaxSpeedForSingleGerbilCount] = state.HighSpeedMaxForSingleGerbilCount;
			_timers[(int)KeyFigureID.FlyingMaxTimeForSingleGerbilTimer] = state.FlyingMaxForSingleGerbilTimer;
			_counts[(int)KeyFigureID.PenguinsExplodedCount] = state.PenguinsExplodedCount;
			_counts[(int)KeyFigureID.WeaponsUsedCount] = state.WeaponsUsedCount;
			_counts[(int)KeyFigureID.WeaponsUsedBombCount] = state.WeaponsUsedBombCount;
			_counts[(int)KeyFigureID.WeaponsUsedDistintegratorCount] = state.WeaponsUsedDistintegratorCount;
			_counts[(int)KeyFigureID.WeaponsUsedExploderCount] = state.WeaponsUsedExploderCount;
			_counts[(int)KeyFigureID.PickupsCollectedCount] = state.PickupsCollectedCount;
			_counts[(int)KeyFigureID.PickupsMaxForSingleGerbilCount] = state.PickupsMaxForSingleGerbilCount;
			_counts[(int)KeyFigureID.RotationsMaxForSingleGerbilCount] = state.RotationsMaxForSingleGerbilCount;
		}

		#endregion

		/// <summary>
		/// Debug overlay of the key figures (console "award")
		/// </summary>
		public void Draw(float elapsedTime)
		{
			if (!_screenManager.DebugAwardsEnabled)
			{
				return;
			}

			SpriteBatch spriteBatch = _screenManager.SpriteBatch;
			SpriteFont spriteFont = _screenManager.SpriteFonts.FrameRateCounterFont;
			KeyFigureID[] keyFigureIDs = (KeyFigureID[])Enum.GetValues(typeof(KeyFigureID));

			int awardedCount = 0;
			foreach (AwardDefinition awardDefinition in _awardDefinitions)
			{
				awardedCount += awardDefinition.HasBeenAwardedThisSession ? 1 : 0;
			}

			spriteBatch.Begin();

			// Width is fixed at 420; height is one line per key figure plus the summary line, plus
			// 10: with a step of 24 and 15 figures it is 24 × 16 + 10 = 394.
			Rectangle boundary = new Rectangle((int)_transpPos.X, (int)_transpPos.Y, 420, (int)(_overlayPosIncrement.Y * (keyFigureIDs.Length + 1)) + 10);
			spriteBatch.Draw(_screenManager.BlankTexture, boundary, _transpCol);

			Vector2 linePos = _overlayPos;
			foreach (KeyFigureID keyFigureID in keyFigureIDs)
			{
				string value;
				// Picks the array by id: the two level names as text, the two timers to two
				// decimals, and every other id as a count.
				if (keyFigureID == KeyFigureID.LevelCompletedName || keyFigureID == KeyFigureID.LevelPlayingName)
				{
					value = _levelNames[(int)keyFigureID];
				}
				else if (keyFigureID == KeyFigureID.FlyingMaxTimeForSingleGerbilTimer || keyFigureID == KeyFigureID.LevelCompletedTimer)
				{
					value = Timer(keyFigureID).ToString("0.00");
				}
				else
				{
					value = Count(keyFigureID).ToString();
				}

				// Each line shows the KeyFigureID's enum name, then its value.
				spriteBatch.DrawString(spriteFont, keyFigureID + ": " + value, linePos, Color.White);
				linePos += _overlayPosIncrement;
			}

			// The count of awards flagged this session, out of all definitions.
			spriteBatch.DrawString(spriteFont, string.Format("Awarded this session: {0}/{1}", awardedCount, _awardDefinitions.Count), linePos, Color.Yellow);

			spriteBatch.End();
		}

		public void Dispose()
		{
		}
	}
}
