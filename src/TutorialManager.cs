using System;
using System.Collections.Generic;
using GP.Storage;

namespace GP
{
	/// <summary>
	/// Remembers which tutorials the player has seen (TutorialData) and how often tutorials are to be shown
	/// (TutorialOptionsData), both kept across runs.
	/// </summary>
	public sealed class TutorialManager : IDisposable
	{
		private ScreenManager _screenManager;

		private List<string> _tutorialsViewed;

		private TutorialOptionsData _tutorialOptionsData;

		private TutorialViewFrequency _tutorialViewFrequency;
		public TutorialViewFrequency TutorialViewFrequency
		{
			get { return _tutorialViewFrequency; }
			set
			{
				// Wrapping lets a settings screen step past either end: past Never gives OnceOnly,
				// before OnceOnly gives Never. Each change is saved at once.
				_tutorialViewFrequency = WrapTutorialViewFrequency(value);
				SaveTutorialOptionsData();
			}
		}

		/// <summary>
		/// Values past the last wrap round to the first, values before the first to the last
		/// </summary>
		private TutorialViewFrequency WrapTutorialViewFrequency(TutorialViewFrequency tutorialViewFrequency)
		{
			if (tutorialViewFrequency > TutorialViewFrequency.Never) return TutorialViewFrequency.OnceOnly;
			else if (tutorialViewFrequency < TutorialViewFrequency.OnceOnly) return TutorialViewFrequency.Never;
			else return tutorialViewFrequency;
		}

		public TutorialManager(ScreenManager screenManager)
		{
			Logging.WriteLine("LOG: TutorialManager Constructor");

			_screenManager = screenManager;
		}

		/// <summary>
		/// Must run before LoadContent, which adds to this list and overwrites this default from
		/// the file.
		/// </summary>
		public void Initialize()
		{
			_tutorialsViewed = new List<string>();
			_tutorialViewFrequency = Dashboard.TutorialViewFrequencyDefault;
		}

		/// <summary>
		/// The StorageManager exists by now: read the tutorials seen and the view frequency
		/// </summary>
		public void LoadContent()
		{
			StorageManager storageManager = _screenManager.StorageManager;

			try
			{
				if (storageManager.FileExists(typeof(TutorialData)))
				{
					TutorialData tutorialData = (TutorialData)storageManager.Load(typeof(TutorialData));
					for (int i = 0; i < tutorialData.Count; i++)
					{
						_tutorialsViewed.Add(tutorialData.TutorialNames[i]);
					}
				}

				if (storageManager.FileExists(typeof(TutorialOptionsData)))
				{
					// Wrapped because the file may hold a value outside the enum.
					_tutorialOptionsData = (TutorialOptionsData)storageManager.Load(typeof(TutorialOptionsData));
					_tutorialViewFrequency = WrapTutorialViewFrequency(_tutorialOptionsData.TutorialViewFrequency);
				}
			}
			catch (Exception e)
			{
				// a corrupted file: carry on with what we have, the file is written again at the next change
				Logging.WriteLine("LOG: WARNING: TutorialManager.LoadContent failed although file exists: {0}", e.Message);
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

		public bool IsTutorialViewed(string tutorialName)
		{
			return _tutorialsViewed.Contains(tutorialName);
		}

		public void RegisterTutorialAsViewed(string tutorialName)
		{
			// Duplicates are ignored, so the file is only rewritten when the list grows.
			if (_tutorialsViewed.Contains(tutorialName))
			{
				return;
			}

			_tutorialsViewed.Add(tutorialName);

			try
			{
				// A failed save is only logged; the tutorial stays marked for this run.
				_screenManager.StorageManager.Save(new TutorialData(_tutorialsViewed));
			}
			catch (Exception e)
			{
				Logging.WriteLine("LOG: WARNING: TutorialManager.RegisterTutorialAsViewed failed to save: {0}", e.Message);
			}
		}

		/// <summary>
		/// A failing delete throws before the in-memory list is cleared.
		/// </summary>
		public void DeleteSavedTutorialsFileAndList()
		{
			_screenManager.StorageManager.DeleteFile(typeof(TutorialData));
			_tutorialsViewed.Clear();
		}

		private void SaveTutorialOptionsData()
		{
			// _tutorialOptionsData is a struct field, so it is updated in place before being
			// saved.
			_tutorialOptionsData.TutorialViewFrequency = _tutorialViewFrequency;

			try
			{
				_screenManager.StorageManager.Save(_tutorialOptionsData);
			}
			catch (Exception e)
			{
				Logging.WriteLine("LOG: WARNING: TutorialManager.SaveTutorialOptionsData failed: {0}", e.Message);
			}
		}

		public void Dispose()
		{
		}
	}
}
