using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using GP.Live_Integration;
using GP.Storage;
using GP.Helpers;
using GP.Localisation;

namespace GP
{


	public class LevelRepository
	{
		private int _levelLastPlayed;

		private List<string> _levelNameList;

		private ScreenManager _screenManager;

		private StorageManager _storageManager;

		private LevelRepositoryData _levelRepositoryData;
		
		private List<int> _levelParScores;

		private List<bool> _levelIsWipeoutableFlags;

		//since Score and combo can be reset from within multiple thread contexts we need a backing field
		//so we can do atomic set operations
		private int _score_Backer;

		private int _comboCounter_Backer;
		
		
		/// <summary>
		/// These events are static, so every instance shares the handlers, and a subscriber stays
		/// referenced until it unsubscribes. The empty delegate means raising never meets a null
		/// event. Handlers receive a null sender.
		/// </summary>
		public static event EventHandler<EventArgs> EventOnScoreChanged = delegate{};
		public static event EventHandler<EventArgs> EventOnComboChanged = delegate{};

		public LevelRepository (ScreenManager screenManager)
		{
			_screenManager = screenManager;
		}

		public void Initialize()
		{
			// The lists are rebuilt rather than appended to, so calling Initialize again does not
			// duplicate levels. It must run before LoadContentDeferred, which sizes and checks the
			// save against this list.
			_levelNameList = new List<string>();
			
			_levelParScores = new List<int>();
			
			_levelIsWipeoutableFlags = new List<bool>();
			
			InitializeLevelOrder ();
		}

		private void InitializeLevelOrder()
		{
			InitializeLevelOrder_Normal();
			
			Logging.WriteLine ("LOG: LevelRepository has loaded {0} levels", _levelNameList.Count);
		}

		//level order for normal mode
		private void InitializeLevelOrder_Normal()
		{			
			AddLevel (LevelNameTower, true, 340);
			AddLevel(LevelNameGerbillusGerbillus, true, 190);
			AddLevel(LevelNameCheops, true, 840);
			AddLevel(LevelNameCollateral, true, 1200);
			AddLevel(LevelNameTempleOfDoom, true, 50);
			AddLevel(LevelNameSmashing, true, 820);
			AddLevel("Lost at Sea", false, 800);
			AddLevel(LevelNameHereComesTheRain, false, 660);
			AddLevel(LevelNameBeDecisive, true, 1200);						
			AddLevel(LevelNameSink, false, 500);							
			AddLevel("Sphinx", true, 500);
			AddLevel(LevelNameSeaSaw, false, 600);
			AddLevel(LevelNameRatherBeAHammer, true, 470);
			AddLevel(LevelNameJackFrostsTower, true, 520);
			AddLevel("Bulldoze", true, 800);
			AddLevel("Lincolns Hat", true, 2500);
			AddLevel("Penguin Over Thames", false, 2000);
			AddLevel("Eiffel Gerbils", true, 1000);
			AddLevel(LevelNameBigJob, true, 1200);
			AddLevel("Two Lumps", false, 620);
			AddLevel(LevelNameBounce, false, 230);
			AddLevel(LevelNameBravo, true, 1240);
			AddLevel(LevelNameShrapnel, true, 650);
			AddLevel("Giga Iron Gerbil", false, 1100);
			AddLevel(LevelNameSpooky, true, 1400);
			AddLevel("No Foundation", false, 1400);
			AddLevel(LevelNameSherwood, false, 2100);
			AddLevel("Hungry Hungry", false, 1000);
			AddLevel(LevelNameRemodeling, true, 8000);
			AddLevel(LevelNameFallingStar, false, 200);
			AddLevel("Tiki God", false, 500);
			AddLevel("Fruit of the Boom", false, 1600);
			AddLevel("Castle Blue Skull", false, 1100);
			AddLevel("Big Figure", false, 1000);
			AddLevel(LevelNameNewtonsGerbil, true, 390);
			AddLevel("One Left Behind", false, 500);
			AddLevel("Hinge", false, 500);
			AddLevel("One Eyed William", false, 1100);
			AddLevel("Linkage", false, 500);
			AddLevel("Willys Bridge", false, 800);
			AddLevel(LevelNameTwoSeasons, false, 1200);
			AddLevel(LevelNameTeeter, true, 2600);
			AddLevel(LevelNameOMG, true, 2100);
			AddLevel("Pistons", false, 850);
			AddLevel("Ball Drop", false, 200);
			AddLevel(LevelNameUnlikely, false, 860);
			AddLevel(LevelNameSlide, false, 2100);
			AddLevel(LevelNameJackFrostsHouse, true, 590);
			AddLevel(LevelNameAvalanche, false, 1380);						
			AddLevel("Feed Me", false, 1300);
			AddLevel(LevelNameBlastThePath, false, 280);
			AddLevel(LevelNameTempleOfMildPeril, false, 300);
			AddLevel(LevelNameImpunity, true, 600);
			AddLevel("Flush Pipes", false, 700);
			AddLevel("Iron Fortress", false, 400);
			AddLevel(LevelNameForestFruit, true, 1300);
			AddLevel("Zap Them All", false, 170);
			AddLevel(LevelNameJackFrostsPalace, false, 1600);
			AddLevel("Penguin Highrise" , false, 900);
			AddLevel(LevelNameWellWellWell, false, 900);
			AddLevel(LevelNamePachinko, false, 4000);
			AddLevel(LevelNameDesertPath, false, 380);
			AddLevel("Rattle", false, 500);
			AddLevel("Sphinx Tomb", false, 1000);
			AddLevel("Retro Gerbils", false, 100);
			AddLevel(LevelNameTension, false, 150);
			AddLevel("Return of Willy", false, 1050);						
			AddLevel("Smoke Rescue", false, 700);
			AddLevel("Danger Moat", true, 650);
			AddLevel("Truffle Shuffle", false, 300);
			AddLevel("Iron Defence Round 1", false, 300);
			AddLevel(LevelNameBadNeighbors, false, 1200);
			AddLevel("Drop Uh Deuce", true, 80);
			AddLevel("Four Rooms", false, 10);
			AddLevel("Iron Defence Round 2", false, 280);
			AddLevel("Marching Penguins", true, 500);
			AddLevel("Neptunes Powah", false, 400);
			AddLevel("Orange Clock Work", true, 650);
			AddLevel("Pack Ur Pipe", false, 700);
			AddLevel("Rear Admiral", false, 750);
			AddLevel("Toss M Back", false, 80);
			AddLevel("Another Paralyzer", false, 300);
			AddLevel("Smash Fest", false, 2000);
		
			AddLevel("Willys Take", false, 200);
		
		
		}
		
		//level order for Soldavan
		private void InitializeLevelOrder_Soldavan()
		{
			AddLevel(LevelNameTower, true, 340);
			
			AddLevel(LevelNameBravo, true, 1240);
			
			AddLevel(LevelNameJackFrostsTower, true, 520);
			
			AddLevel("Two Lumps", false, 620);
			
			AddLevel(LevelNameSpooky, true, 1400);
			
			AddLevel(LevelNameHereComesTheRain, false, 660);
			
			AddLevel(LevelNameWellWellWell, false, 900);
			
			AddLevel(LevelNameSeaSaw, false, 600);
			
			AddLevel(LevelNameSink, false, 500);
			
			AddLevel("Lost at Sea", false, 800);
			
			AddLevel("One Eyed William", false, 1100);
			
			AddLevel("Danger Moat", true, 650);
		
		}

		
		/// <summary>
		/// The three lists are kept in step: index i in each belongs to level number i + 1. The
		/// order of calls therefore fixes level numbers, panel membership and the save-file slot
		/// that holds each level's progress.
		/// </summary>
		private void AddLevel(string levelName, bool isWipeoutable, int parScoreGold)
		{
			_levelNameList.Add (levelName);
			_levelIsWipeoutableFlags.Add (isWipeoutable);
			_levelParScores.Add (parScoreGold);
		}
		
		
		//level names
		
		public static string LevelNameFarseer3 = "Farseer3";
		public static string LevelNameDemo = "Demo";
		public static string LevelNameGerbillusGerbillus = "Gerbillus Gerbillus";
		public static string LevelNameTower = "Tower";
		public static string LevelNameCollateral = "Collateral";
		public static string LevelNameTempleOfDoom = "Temple of Doom";
		public static string LevelNamePachinko = "Pachinko";
		public static string LevelNameSeaSaw = "Sea Saw";
		public static string LevelNameSink = "Sink";
		public static string LevelNameBeDecisive = "Be Decisive";
		public static string LevelNameJackFrostsTower = "Jack Frosts Tower";
		public static string LevelNameBigJob = "Big Job";
		public static string LevelNameCheops = "Cheops";
		public static string LevelNameBravo = "Bravo";
		public static string LevelNameShrapnel = "Shrapnel";
		public static string LevelNameTeeter = "Teeter";
		public static string LevelNameOMG = "OMG";
		public static string LevelNameWellWellWell = "Well Well Well";
		public static string LevelNameBlastThePath = "Blast The Path";
		public static string LevelNameSpooky = "Spooky";
		public static string LevelNameUnlikely = "Unlikely";
		public static string LevelNameHereComesTheRain = "Here Comes The Rain";
		public static string LevelNameTwoSeasons = "Two Seasons";
		public static string LevelNameNewtonsGerbil = "Newtons Gerbil";
		public static string LevelNameGasTanks = "Gas Tanks";
		public static string LevelNameRatherBeAHammer = "Rather Be A Hammer";
		public static string LevelNameSmashing = "Smashing";
		public static string LevelNameBounce = "Bounce";
		public static string LevelNameSherwood = "Sherwood";
		public static string LevelNameFamiliarTools = "Familiar Tools";
		public static string LevelNameSlide = "Slide";
		public static string LevelNameDesertPath = "Desert Path";
		public static string LevelNameFallingStar = "Falling Star";
		public static string LevelNameTempleOfMildPeril = "Temple of Mild Peril";
		public static string LevelNameImpunity = "Impunity";
		public static string LevelNameAvalanche = "Avalanche";
		public static string LevelNameJackFrostsHouse = "Jack Frosts House";
		public static string LevelNameJackFrostsPalace = "Jack Frosts Palace";
		public static string LevelNameForestFruit = "Forest Fruit";
		public static string LevelNameRemodeling = "Remodeling";
		public static string LevelNameTension = "Tension";
		public static string LevelNameBadNeighbors = "Bad Neighbors";

				//current level number
		public int? CurrentLevelNumber { get; set; }
		
		//level counter
		//count of levels in level list, and hence count of total levels for main game
		//
		public int LevelCount 
		{
			get {return _levelNameList.Count;}
		}
		
		//
		//LevelLastPlayed
		//
		public int LevelLastPlayed
		{
			get {return _levelLastPlayed;}
			set {_levelLastPlayed = value;}
		}
		
		//
		//Level List
		//
		public List<string> LevelList 
		{
			// This returns the live list, so changing it changes LevelCount, file names and level
			// names everywhere.
			get {return _levelNameList;}
		}
		
		//
		//LevelRepositoryData
		//
		public LevelRepositoryData LevelRepositoryData
		{
			get {return _levelRepositoryData;}
		}
		
		//
		//Score
		//
		//this is the current score for the level - has nothing to do with best score
		//
		public int Score
		{
			get {return _score;}
		}
		
		private int _score
		{
			get 
			{
				return _score_Backer;
			}
			
			set
			{
				// The cached string is refreshed on every write, so ScoreString needs no
				// formatting when read. Invariant culture gives the same text on every locale,
				// e.g. -50 gives "-50".
				_score_Backer = value;
				
				//refresh score string
				_scoreString = _score_Backer.ToString(CultureInfo.InvariantCulture);
			}
		}
		
		string _scoreString = "0";
		public string ScoreString
		{
			get {return _scoreString;}
		}
		
		//
		//ComboCounter
		//
		public int ComboCounter
		{
			get {return _comboCounter;}
		}
		
		private int _comboCounter
		{
			get
			{
				return _comboCounter_Backer;
			}
			
			set
			{
				// A combo of 3 becomes "x3"; the initial "x0" below matches the zero backer.
				_comboCounter_Backer = value;
				
				//refresh combo string
				_comboCounterString = "x" + _comboCounter_Backer.ToString(CultureInfo.InvariantCulture);
			}
		}
				
		string _comboCounterString = "x0";
		public string ComboCounterString
		{
			get {return _comboCounterString;}
		}
		
		//
		//deferred content loading
		//loads the save file if there is one, otherwise creates and saves the default
		//
		public void LoadContentDeferred()
		{
			// Every save and load goes through this field, so none of them can happen before this
			// call.
			_storageManager = _screenManager.StorageManager;
			
			if (_storageManager.FileExists(typeof(LevelRepositoryData)))
			{
				LoadLevelRespositoryData();
				
				// The file is rewritten only when opening levels changed something.
				if (CheckLevelsAndOpenMoreIfPurchased())
				{
					SaveLevelRepositoryData();
				}
			}
			else
			{
				CreateDefaultLevelRepositoryData();
				
				SaveLevelRepositoryData();
			}
		}
		
		//sets score with a delta
		//therefore the score given can be positive or negative
		public void SetScoreDelta(int newScore)
		{
			// This always raises EventOnScoreChanged, even for a delta of 0.
			_score += newScore;
			OnScoreChanged();
		}
		
		//sets score - this function just sets the score to the specified value
		public void SetScoreAbsolute(int newScore)
		{
			// Unlike SetScoreDelta, this raises no EventOnScoreChanged.
			_score = newScore;
		}
		
		//sets combo counter with a delta
		public void SetComboCounterDelta(int newCombo)
		{
			_comboCounter += newCombo;
			OnComboChanged();
		}
		
		//sets combo counter to the specified value
		public void SetComboCounterAbsolute(int newCombo)
		{
			int oldCounter = _comboCounter;

			_comboCounter = newCombo;
		
			if (oldCounter != newCombo)
			{
				//only send the event if the counter actually changes
				OnComboChanged();
			}
		}
		
		void OnScoreChanged()
		{
			EventArgs e = new EventArgs();
			EventOnScoreChanged(null, e);
		}
		
		void OnComboChanged()
		{
			EventArgs e = new EventArgs();
			EventOnComboChanged(null, e);
		}
		
		//
		//Save file
		//Management
		//
		
		public void DeleteAndRecreateSaveFile()
		{
			//create default
			CreateDefaultLevelRepositoryData();
			
			//save
			SaveLevelRepositoryData();
		}
		
		
		//return the status of a specific level
		//this status is a simple enum, not including any of the details of the level
		public LevelOpenStatus GetLevelOpenStatus(int levelNumber)
		{
			LevelOpenStatus result = LevelOpenStatus.Locked;
			
			//validate level number
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				Logging.WriteLine ("LOG: ERROR! GetLevelOpenStatus level number invalid");
			}
			else
			{
				// Level numbers are 1-based, while the data arrays are 0-based.
				result = _levelRepositoryData.LevelOpenStatus[levelNumber - 1];
			}
			
			return result;
		}
		
		//returns the chest status for a level - calculated by the high score entry and compared to the par score values
		//returns chest status None if the level was not completed
		public LevelChestStatus GetLevelChestStatus(int levelNumber)
		{
			LevelChestStatus result = LevelChestStatus.None;
			
			//validate level number
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				Logging.WriteLine ("LOG: ERROR! GetLevelChestStatus level number invalid");
			}
			else
			{
				LevelOpenStatus los = GetLevelOpenStatus (levelNumber);
				
				// Any status other than Locked or Unlocked counts as completed here.
				if (los == LevelOpenStatus.Locked || los == LevelOpenStatus.Unlocked)
				{
					//can't score until level is completed
					result = LevelChestStatus.None;
				}
				else
				{
					//completed
					//check the level score
					
					int highScore = 0;
					
					int bronzeLevelScore = 0;
					int silverLevelScore = 0;
					int goldLevelScore = 0;
					
					GetLevelParScoreAll(levelNumber, ref goldLevelScore, ref silverLevelScore, ref bronzeLevelScore);
					
					highScore = GetLevelBestScore (levelNumber);

					// With the non-negative pars in the list, gold par is never below silver par,
					// so gold has to be tested first.
					if (highScore >= goldLevelScore)
					{
						result = LevelChestStatus.Gold;
					}
					else if (highScore >= silverLevelScore)
					{
						result = LevelChestStatus.Silver;
					}
					else
					{
						result = LevelChestStatus.Bronze;
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Unlike GetLevelChestStatus, this ignores whether the level is completed, so it can rate
		/// a score that is not saved yet. A score of 200 on Tower rates Silver; 0 rates Bronze.
		/// </summary>
		public LevelChestStatus GetLevelChestStatusForSpecificScore(int levelNumber, int score)
		{
			LevelChestStatus result = LevelChestStatus.None;
			
			//validate level number
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				Logging.WriteLine ("LOG: ERROR! GetLevelChestStatus level number invalid");
			}
			else
			{
				int bronzeLevelScore = 0;
				int silverLevelScore = 0;
				int goldLevelScore = 0;
				
				GetLevelParScoreAll(levelNumber, ref goldLevelScore, ref silverLevelScore, ref bronzeLevelScore);

				if (score >= goldLevelScore)
				{
					result = LevelChestStatus.Gold;
				}
				else if (score >= silverLevelScore)
				{
					result = LevelChestStatus.Silver;
				}
				else
				{
					result = LevelChestStatus.Bronze;
				}
			}
			
			return result;
		}
		
		//returns the wipeout status for a level - returns false if not completed or if not wiped out
		public bool GetLevelWipeoutStatus(int levelNumber)
		{
			bool result = false;
			
			//validate level number
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				Logging.WriteLine ("LOG: ERROR! GetLevelWipeoutStatus level number invalid");
			}
			else
			{
				result = _levelRepositoryData.LevelWipeoutStatus[levelNumber - 1];
			}
			
			return result;
		}
	
		public bool GetLevelPerfectlyCompleteFlag()
		{
			//check the number of "golds" in the level repository list
			//if the count matches the number of levels we have in this version, we are perfect
			if (GetTotalGold() == _levelNameList.Count)
			{
				return true;
			}

			return false;
		}
		
		//sums up the best score for each level
		public int GetTotalScore()
		{
			int totalScore = 0;
			
			for (int i = 0; i < LevelCount; i++)
			{
				int levelNumber = i + 1;
				
				// Levels never played contribute their stored 0.
				totalScore += GetLevelBestScore (levelNumber);
			}
			
			return totalScore;
		}
		
		//counts the number of gold chests in the level repository list
		public int GetTotalGold()
		{
			int goldCounter = 0;
			
			for (int i = 0; i < LevelCount; i++)
			{
				int levelNumber = i + 1;
				
				if (GetLevelChestStatus (levelNumber) == LevelChestStatus.Gold)
				{
					goldCounter++;
				}
			}	

			return goldCounter;
		}
		
		//counts the number of wipeout flags in the level repository list
		public int GetTotalWipeouts()
		{
			int wipeoutCounter = 0;

			for (int i = 0; i < LevelCount; i++)
			{
				int levelNumber = i + 1;
				
				if (GetLevelWipeoutStatus(levelNumber))
				{
					wipeoutCounter++;
				}
			}	

			return wipeoutCounter;
		}
		
		//counts the number of levels available for wipeouts as designated by the par list
		public int GetTotalWipeoutsPar()
		{
			int counter = 0;

			for (int i = 0; i < LevelCount; i++)
			{
				int levelNumber = i + 1;
				
				// This counts from the par flags set in AddLevel, not from save data, so it does
				// not depend on progress.
				if (GetLevelParIsWipeoutableFlag(levelNumber))
				{
					counter++;
				}
			}	

			return counter;			
		}
		
		//counts the number of levels completed up to a specified maxLevel
		public int GetTotalComplete(int maxLevel)
		{
			int levelCompleteCounter = 0;
			
			// A maxLevel above LevelCount is tolerated: those numbers log an error and read as
			// Locked, so they add nothing.
			for (int i = 0; i < maxLevel; i++)
			{
				int levelNumber = i + 1;

				if (GetLevelOpenStatus(levelNumber) == LevelOpenStatus.Completed)
				{
					levelCompleteCounter++;
				}
			}	

			return levelCompleteCounter;
		}
				
		//counts the number of completed levels in the level repository list
		public int GetTotalComplete()
		{
			return GetTotalComplete(LevelCount);
		}
		
		//gets the best score for the level
		public int GetLevelBestScore (int levelNumber)
		{
			int bestScore = 0;
			
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				Logging.WriteLine ("LOG: ERROR! GetLevelBestScore level number invalid");
			}
			else
			{
				bestScore = _levelRepositoryData.Score[levelNumber - 1];
			}
			
			return bestScore;
		}
		
		public int GetLevelParScoreSingle(int levelNumber, LevelChestStatus lcs)
		{
			int score = 0;
			
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				score = 200;
				Logging.WriteLine ("LOG: ERROR! GetLevelParScoreSingle Level number invalid");
			}
			else
			{
				switch (lcs)
				{
					case LevelChestStatus.None:
						score = 0;
						Logging.WriteLine ("LOG: ERROR! GetLevelParScoreSingle LevelChestStatus invalid");
						break;
						
					case LevelChestStatus.Bronze:
						score = 0;
						break;
						
					case LevelChestStatus.Silver:
						// Silver par is half the gold par, truncated: Tower's 340 gives 170, and
						// Four Rooms' 10 gives 5. Bronze par is always 0, so every completed level
						// earns at least bronze.
						score = (int)((float)_levelParScores[levelNumber - 1] * 0.5f);
						break;
						
					case LevelChestStatus.Gold:
						score = _levelParScores[levelNumber - 1];
						break;
						
					default:
						score = 0;
						Logging.WriteLine ("LOG: ERROR! GetLevelParScoreSingle LevelChestStatus invalid");
						break;
				}
			}
			
			return score;
		}
		
		public bool GetLevelParIsWipeoutableFlag(int levelNumber)
		{
			bool val = false;
			
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				val = false;
				Logging.WriteLine ("LOG: ERROR! GetLevelParIsWipeoutableFlag Level number invalid");
			}
			else
			{
				val = _levelIsWipeoutableFlags[levelNumber - 1];
			}
			
			return val;
		}
		
		//gets all three par scores with one call
		//convenience method
		public void GetLevelParScoreAll(int levelNumber, ref int gold, ref int silver, ref int bronze)
		{
			gold = GetLevelParScoreSingle(levelNumber, LevelChestStatus.Gold);
			silver = GetLevelParScoreSingle(levelNumber, LevelChestStatus.Silver);
			bronze = GetLevelParScoreSingle(levelNumber, LevelChestStatus.Bronze);
		}
		
		//saves an update to the level repository
		//NOT FOR BATCH UPDATES ON UNLOCK-ALL ETC
		//optionally returns a visual update message (like "You've completed all levels!"
		public string SetLevelRepositoryValuesAndSave(int levelNumber, 
			LevelOpenStatus newLevelOpenStatus, bool newWipeoutStatus, int newScore, PlayerIndex playerIndex)
		{
			string resultMessage = null;
			
			//true if something changes and thus we have to save again!
			bool somethingChanged = false;

			bool flagSendScoreRating = false;
			
			bool flagSendWipeoutRating = false;
			
			bool flagSendGoldChestRating = false;
			
			//validate level number entered
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				Logging.WriteLine ("LOG: ERROR! SaveLevelStatusAndScore level number invalid");
				return resultMessage;
			}
			else
			{
				
				//get old chest status
				//this will enable us to check if we changed from not gold to gold
				
				LevelOpenStatus oldLevelStatus = _levelRepositoryData.LevelOpenStatus[levelNumber - 1];
				// This is read before any SetLevelEntry below, so the later GetLevelChestStatus
				// can tell a first gold from a repeat one. Moving it after the writes would mean
				// MostGoldChests is never sent.
				LevelChestStatus oldChestStatus = GetLevelChestStatus(levelNumber);
				bool oldWipeoutStatus = _levelRepositoryData.LevelWipeoutStatus[levelNumber - 1] ;
				// After this, status only moves forward. The comparison below relies on the
				// numeric order of LevelOpenStatus rising with progress, so replaying a completed
				// level never drops it back.
				int oldScore = _levelRepositoryData.Score[levelNumber - 1];
				
				//level status
				if (newLevelOpenStatus > oldLevelStatus)
				{
					//change if we have a higher level
					//this may not have passed score parameter check and may not be proceeded to next level 
					//but it is still feedback and progress
					SetLevelEntry (levelNumber, newLevelOpenStatus, null, null);
					somethingChanged = true;
					
					//also inform for score entry
					if (newLevelOpenStatus == LevelOpenStatus.Completed)
					{
						//first time - message for visual display
						resultMessage = "Level Passed - First Time Only";
					}
				}
				
				//high scores
				if (newScore > oldScore)
				{
					//sets high score
					SetLevelEntry (levelNumber, null, null, newScore);
					
					somethingChanged = true;
					
					flagSendScoreRating = true;
				}
				
				//wipeout status - true if we're a wipeout (else keep old status)
				//this is an "or" type update - we never go backwards
				if (!oldWipeoutStatus)
				{
					// Wipeout only goes from false to true here; a false newWipeoutStatus never
					// clears a stored true.
					if (newWipeoutStatus)
					{
						SetLevelEntry (levelNumber, null, newWipeoutStatus, null);
						
						somethingChanged = true;
						
						flagSendWipeoutRating = true;
					}
				}
				
				//determine if this is a new gold chest

				LevelChestStatus newChestStatus = GetLevelChestStatus(levelNumber);
				
				if (oldChestStatus != LevelChestStatus.Gold 
				    && newChestStatus == LevelChestStatus.Gold)
				{
					flagSendGoldChestRating = true;
				}
				
			}		
			
			//check if we raised the "cap"
			//because n-1 levels on a panel have been beaten
			if (CheckLevelsAndOpenMoreIfEligible())
			{
				//there can only be a change when we've raised the cap
				somethingChanged = true;
			}
			
			//save if we need again
			if (somethingChanged)
			{
				SaveLevelRepositoryData();
			}
			
			//send off any ratings if we need

			//score rating
			if (flagSendScoreRating)
			{
				// The totals are computed after every SetLevelEntry and the save above, so they
				// already include this level's new values.
				_screenManager.LeaderboardManager.AwardRating(LeaderboardGenericID.BestTotalScoreForWholeGame, GetTotalScore());
			}
			
			//wipeout status
			if (flagSendWipeoutRating)
			{
				_screenManager.LeaderboardManager.AwardRating(LeaderboardGenericID.MostWipeouts, GetTotalWipeouts());
			}
			
			//gold chest
			if (flagSendGoldChestRating)
			{
				_screenManager.LeaderboardManager.AwardRating(LeaderboardGenericID.MostGoldChests, GetTotalGold());
			}
			
			return resultMessage;
		}
		
		public void SetLevelEntriesAllAndSave(LevelOpenStatus levelOpenStatus, int score, bool levelWipeoutStatus)
		{
			// Every level is overwritten as given, so scores can go down and wipeouts can be
			// cleared. No leaderboard rating is sent.
			for (int i = 0; i < LevelCount; i++)
			{
				int levelNumber = i + 1;
				
				//level num is definitely valid
				SetLevelEntry(levelNumber, levelOpenStatus, levelWipeoutStatus, score);
			}
			
			SaveLevelRepositoryData();
		}
		
		public void SetLevelEntriesForTrialAndSave()
		{
			//complete 9 levels
			//set 9 random score entries
			
			int levelsPerPanel = 9;
			
			for (int i = 0; i < levelsPerPanel; i++)
			{
				int levelNumber = i + 1;
				
				// This requires at least 9 levels, since levelNumber is not checked against
				// LevelCount here. Wipeout flags are left as they are.
				int randomScore = RandomHelper.NextInt (100, 500);
				
				//level num is definitely valid
				
				SetLevelEntry(levelNumber, LevelOpenStatus.Completed, null, randomScore);
			}
			
			SaveLevelRepositoryData();
		}
		
		//levelNumber starts at 1
		//all variables are optional (nullable)
		
		//private!
		// only the public methods above are allowed to set repository status
		//this is because we need the deferred nature of the save to allow the user
		//to dismiss, then save a minimum number of times, close this class properly
		//and also allow multiple thread access
		private void SetLevelEntry (int levelNumber, 
			LevelOpenStatus? newLevelOpenStatus, bool? newWipeoutStatus, int? newScore)
		{		

			// There is no range check here; callers validate levelNumber or loop within
			// LevelCount. A null argument leaves that field unchanged. Nothing is written to disk,
			// so the caller must save.
			bool somethingChanged = false;

			if (newLevelOpenStatus != null)
			{
				_levelRepositoryData.LevelOpenStatus[levelNumber - 1] = (LevelOpenStatus)newLevelOpenStatus;
				somethingChanged = true;
			}
			
			if (newWipeoutStatus != null)
			{
				_levelRepositoryData.LevelWipeoutStatus[levelNumber - 1] = (bool)newWipeoutStatus;
				somethingChanged = true;
			}
			
			if (newScore != null)
			{
				_levelRepositoryData.Score[levelNumber - 1] = (int)newScore;
				somethingChanged = true;
			}
			
			//a save will need to be done after this
		}
		
		
		
		//interlink to save file mechanism
		//following methods
		//CreateDefaultLevelRepositoryData
		//SaveLevelRepositoryData
		//LoadLevelRespositoryData
		//CheckLevelStatusAndSave
		
		private void CreateDefaultLevelRepositoryData()
		{
			// The arrays are sized from the current level list, and every slot is written by the
			// two loops below.
			_levelRepositoryData = new LevelRepositoryData (_levelNameList.Count);
			
			//setup default values for level open status
			//unlock first 11 levels
			//lock the rest
			int firstLockedOne = 0;
			
			if (_screenManager.GamerManager.IsTrialMode)
			{
				firstLockedOne = 11;
			}
			else
			{
				firstLockedOne = 11;
			}
			
			// This is clamped so a list shorter than 11 levels unlocks all of them, e.g. 5 levels
			// means all 5 are unlocked.
			if (firstLockedOne > _levelNameList.Count)
			{
				firstLockedOne = _levelNameList.Count;
			}
			
			//unlock all first "firstLockedOne" levels
			for (int i = 0; i < firstLockedOne; i++)
			{
				int levelNumber = i + 1;
				SetLevelEntry(levelNumber, LevelOpenStatus.Unlocked, false, 0);
			}
			
			//lock subsequent levels
			for (int i = firstLockedOne; i < _levelNameList.Count; i++)
			{
				int levelNumber = i + 1;
				SetLevelEntry(levelNumber, LevelOpenStatus.Locked, false, 0);
			}
			
			// LoadLevelRespositoryData compares this Count on the next load to detect a changed
			// level list.
			_levelRepositoryData.Count = _levelNameList.Count;
		}
		
		//saves the level repository
		private void SaveLevelRepositoryData()
		{
			try
			{
				// A failed save is only logged. The in-memory data stays as it is and callers get
				// no signal, so progress shown in the game can run ahead of the file.
				_storageManager.Save(_levelRepositoryData);
			}
			catch (Exception e)
			{
				//if something goes wrong we catch an exception here
				//this doesn't matter because we're going to regenerate the file default
				//everytime game starts
				
				Logging.WriteLine("ERROR: SaveLevelRepositoryData failed, nothing saved: {0}", e.Message);
			}
		}
		
		//loads the level repository
		private void LoadLevelRespositoryData()
		{
			try
			{
				//assign new level repository data
				//from loading from disk
				
				int newLevelCheckValue = _levelNameList.Count;
				
				// The saved Count is compared with the list built by Initialize, so Initialize
				// must have run first. Entries are matched by position only. Reordering levels in
				// the AddLevel calls without changing the count leaves each saved status, score
				// and wipeout on whatever level now holds that slot.
				_levelRepositoryData = (LevelRepositoryData)_storageManager.Load (typeof(LevelRepositoryData));
				
				int oldLevelCheckValue = _levelRepositoryData.Count;
				
				int countDifference = newLevelCheckValue - oldLevelCheckValue;
				
				if (countDifference != 0)
				{
					//we have changed the number of levels
					//we need to convert this old level file into the newer one
					
					LevelRepositoryData oldLevelRepositoryData = _levelRepositoryData;
					
					//create default
					CreateDefaultLevelRepositoryData();
					
					// Only the overlap is carried over. An 80-level save loaded into the 84-level
					// normal order copies levels 1–80 and leaves 81–84 at their defaults, which
					// are locked because they lie past the first 11. An 84-level save loaded into
					// 80 levels drops the last four.
					int minCount = 0;
					
					if (countDifference > 0)
					{
						//old count is less than new count
						//new levels have appeared - we need to copy the old levels into the new default repository data
						//leaving the new ones as "unplayed" and filling in everything else from the old levels
						
						minCount = oldLevelCheckValue;
					}
					else
					{
						//old count is more than new count
						//levels have been decommissioned - we need to copy the old levels back into the new default repository
						//this being the remaining levels in the newer structure
						
						minCount = newLevelCheckValue;						
					}
					
					//copy levels either from the old save that exist in the new save
					//or copy back from the new save that just happened to exist in the older save as well
					
					for (int i = 0; i < minCount; i++)
					{
						SetLevelEntry (
							i + 1, 
							oldLevelRepositoryData.LevelOpenStatus[i],
							oldLevelRepositoryData.LevelWipeoutStatus[i],
							oldLevelRepositoryData.Score[i]);
					}
				}
			}
			catch (Exception e)
			{
				//if it all goes wrong, we create the default repository data instead, overwriting whatever
				//was there if anything
				
				Logging.WriteLine("ERROR: LoadLevelRepositoryData failed, creating default file: {0}", e.Message);
				// On any load or conversion failure the defaults replace the in-memory data. They
				// reach disk only when a later save runs.
				CreateDefaultLevelRepositoryData();
			}
		}
		
		//
		//main app mechanism for checking status of levels
		//has to be final mechanism
		//second, check levels according to theory if allowed to open next level
		//
		public void CheckLevelStatusAndSave()
		{
			bool somethingChanged = false;
			
			// Both checks run before the single save, so one write covers any levels either of
			// them opened.
			if (CheckLevelsAndOpenMoreIfPurchased())
			{
				somethingChanged = true;
			}
			
			if (CheckLevelsAndOpenMoreIfEligible())
			{
				somethingChanged = true;
			}
			
			if (somethingChanged)
			{
				SaveLevelRepositoryData();
			}
		}

		//
		//helper methods used for unlocking more levels as a boost - see CheckLevelStatusAndSave
		//
		//
		
		//check for each panel
		//if n-1 levels on that panel have been completed, open the last level of that panel
		//and the levels of the next panel
		private bool CheckLevelsAndOpenMoreIfEligible()
		{
			int levelsPerPanel = 12;
			// This is integer division, so only whole panels are checked. The 84 levels of the
			// normal order give 7 panels. With 90 levels it would still be 7, and levels 85–90
			// would never be examined as a panel.
			int panelCount = LevelCount / levelsPerPanel;
			
			//pass out a complex flag which is true if one or more levels has been opened
			bool atLeastOneLevelOpened = false;
			
			//for each panel i
			for (int i = 0; i < panelCount; i++)
			{
				CheckPanelAndOpenMoreIfNeeded(i, levelsPerPanel, ref atLeastOneLevelOpened);
			}
			
			return atLeastOneLevelOpened;
		}
		
		//check if purchased gamer
		//if they are, open up the locked levels following the first 11
		private bool CheckLevelsAndOpenMoreIfPurchased()
		{
			bool atLeastOneLevelOpened = false;
			
			if (!_screenManager.GamerManager.IsTrialMode)
			{
				for (int i = 0; i < 0; i++)
				{
					int levelNumber = 11 + i + 1;
					
					//if we've run out of room on this game type, stop now!
					if (levelNumber > LevelCount)
					{
						break;
					}
					
					LevelOpenStatus status = GetLevelOpenStatus(levelNumber);

					if (status == LevelOpenStatus.Locked)
					{
						SetLevelEntry(levelNumber, LevelOpenStatus.Unlocked, null, null);

						atLeastOneLevelOpened = true;
					}
				}
			}
			
			return atLeastOneLevelOpened;
		}
		
		//for each panel we need to check it's finished then we can unlock its last level
		//and unlock the levels of the next panel
		private void CheckPanelAndOpenMoreIfNeeded(int p, int levelsPerPanel, ref bool atLeastOneLevelOpened)
		{
			// In trial mode no panel opens any level.
			if (_screenManager.GamerManager.IsTrialMode)
			{
				atLeastOneLevelOpened = false;
				return;
			}
			
			//how many out of the levels have been over for this panel?
			int levelsCompleteCounter = 0;
			
			for (int i = 0; i < levelsPerPanel; i++)
			{
				// Panel p covers levels p*12+1 to p*12+12, e.g. panel 1 is levels 13–24.
				int levelNumber = (p * levelsPerPanel) + i;
				levelNumber++;
				
				LevelOpenStatus status = GetLevelOpenStatus(levelNumber);
				
				if (status == LevelOpenStatus.Completed)
				{
					levelsCompleteCounter++;
				}
			}
			
			//if we've completed at least n-1 levels on this panel - where n is the number of levels on this panel
			//then we can open up the next panel
			if (levelsCompleteCounter >= levelsPerPanel - 1)
			{
				//check solo free go
				{
					// This is the panel's last level, p*12+12. It opens once 11 of the panel's 12
					// levels are completed. If all 12 are completed it is not Locked, so it is
					// left alone.
					int levelNumber = (p * levelsPerPanel) + (levelsPerPanel - 1);
					levelNumber++;
					
					LevelOpenStatus status = GetLevelOpenStatus(levelNumber);
					
					if (status == LevelOpenStatus.Locked)
					{
						SetLevelEntry (levelNumber, LevelOpenStatus.Unlocked, null, null);
						
						atLeastOneLevelOpened = true;
					}
				}
				
				//check next panel levels
				for (int i = 0; i < levelsPerPanel; i++)
				{
					int levelNumber = ((p + 1) * levelsPerPanel) + i;
					
					//if we've run out of room on this game type, stop now!
					if (levelNumber > LevelCount)
					{
						break;
					}
					
					LevelOpenStatus status = GetLevelOpenStatus(levelNumber);
	
					// Only Locked levels are raised, so unlocked or completed ones are never
					// downgraded.
					if (status == LevelOpenStatus.Locked)
					{
						SetLevelEntry (levelNumber, LevelOpenStatus.Unlocked, null, null);

						atLeastOneLevelOpened = true;
					}
				}
			}
		}
		
		//
		//Level file name creation
		//
		
		//turns a level number into a level filename
		public string GetLevelFilename(int levelNumber)
		{
			string levelFileName = "";
			
			//validate level number
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				Logging.WriteLine ("LOG: ERROR! GetLevelFilename level number invalid");
			}
			else
			{
				// The internal name is used as the file name unchanged, spaces included: level 5
				// loads "Content/LevelData/Temple of Doom.xml". Renaming a level string therefore
				// changes both the file it loads and its translation key.
				levelFileName = "Content/LevelData/" + _levelNameList[levelNumber - 1] + ".xml";
			}
			
			return levelFileName;
		}
		
		public string GetLevelNameExternal(int levelNumber)
		{
			//get the internal first
			string name = GetLevelNameInternal(levelNumber);
			
			//we need to check for missing translations and fallback to internally
			//supplied level name if the translation is missing
			
			//create the key based on the internal name and the external file name
			string key = LocalisationHelper.LevelNameFileName + "." + name;
			
			//check the result
			string nameExternal = LocalisationHelper.GetTranslatedText(ResourceCategory.GameplayLevelNames, key);
			
			//if it == null there was a key problem so return the internal value
			if (nameExternal == null)
			{
				// A null translation means the key is missing, so the internal name is shown
				// instead. An invalid level number gives an empty internal name, and the key then
				// ends with the dot; if that key has no translation the result is empty.
				Logging.WriteLine("WARNING: LevelRepository.GetLevelNameExternal failed for key: {0}", key);
				return GetLevelNameInternal(levelNumber);
			}
			else
			{
				return nameExternal;
			}
		}
		
		//gets the level name
		public string GetLevelNameInternal(int levelNumber)
		{
			string result = "";
			
			//validate level number
			if (levelNumber < 1 || levelNumber > _levelNameList.Count)
			{
				Logging.WriteLine ("LOG: ERROR! GetLevelName level number invalid");
			}
			else
			{
				result = _levelNameList[levelNumber - 1];
			}
			
			return result;
		}
		
		public string GetBackgroundFilename(string background)
		{
			return "Content/LevelData/" + background + ".xml";
		}
		
		
    }
}
