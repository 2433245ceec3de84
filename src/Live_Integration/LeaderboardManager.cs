using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GP.Storage;

namespace GP.Live_Integration
{
	/// <summary>
	/// The game's leaderboards. There is no online leaderboard service here: the ratings sent by AwardRating are kept
	/// on the device (LeaderboardData through the StorageManager), the best one per gamer, and the leaderboard screen
	/// pages through them. As with an online service, the answers come later: the events are raised from Update.
	/// Console "live" shows the state over the game.
	/// </summary>
	public sealed class LeaderboardManager : IDisposable
	{
		private ScreenManager _screenManager;

		// every leaderboard's entries, best first
		private Dictionary<LeaderboardGenericID, List<LeaderboardEntryGeneric>> _leaderboards;

		// the leaderboard being looked at, its page (null until read) and the page's first entry
		private LeaderboardGenericID _currentLeaderboardID;
		/// <summary>
		/// Null until a queued ReadPage has run for the current leaderboard.
		/// </summary>
		private LeaderboardGeneric _currentPage;
		private int _currentPageStart;

		// events waiting for the next Update
		private Queue<Action> _pendingEvents;

		/// <summary>
		/// The empty delegates let the events be raised without null checks.
		/// </summary>
		public event EventHandler<LeaderboardDataEventArgs> OnLeaderboardDataChanged = delegate { };
		public event EventHandler<LeaderboardDataEventArgs> OnLeaderboardDataValuesChanged = delegate { };
		public event EventHandler<LeaderboardDataEventArgs> OnLeaderboardPageErrored = delegate { };
		public event EventHandler<EventArgs> OnLeaderboardDataImagesChanged = delegate { };
		public event EventHandler<EventArgs> OnLeaderboardInitialReadErrored = delegate { };

		// debug overlay
		private Vector2 _transpPos;
		private Vector2 _overlayPos;
		private Vector2 _overlayPosIncrement;
		private Color _transpCol;
		private Vector2 _topLeftHUDSpace = new Vector2(500f, 100f);
		private float _lineIncrementHUDSpace = 24f;

		public LeaderboardManager(ScreenManager screenManager)
		{
			Logging.WriteLine("LOG: LeaderboardManager Constructor");

			_screenManager = screenManager;
		}

		public void Initialize()
		{
			_leaderboards = new Dictionary<LeaderboardGenericID, List<LeaderboardEntryGeneric>>();
			// One list per enum value, so any ID indexes the dictionary. A saved ID outside the
			// enum throws in SetRating, and the load's catch takes it.
			foreach (LeaderboardGenericID leaderboardID in Enum.GetValues(typeof(LeaderboardGenericID)))
			{
				_leaderboards.Add(leaderboardID, new List<LeaderboardEntryGeneric>());
			}

			_pendingEvents = new Queue<Action>();

			// debug overlay position
			_transpPos = new Vector2(_topLeftHUDSpace.X - 5, _topLeftHUDSpace.Y - 5).ToCurrentBackBuffer();
			_overlayPos = _topLeftHUDSpace.ToCurrentBackBuffer();
			_overlayPosIncrement = new Vector2(0.0f, _lineIncrementHUDSpace).ToCurrentBackBuffer();
			// Alpha 142 of 255 gives about 56% black behind the text.
			_transpCol = new Color(0, 0, 0, 142);
		}

		public void LoadContent()
		{
		}

		/// <summary>
		/// Reads the entries kept on the device
		/// </summary>
		public void LoadContentDeferred()
		{
			if (!_screenManager.StorageManager.FileExists(typeof(LeaderboardData)))
			{
				return;
			}

			try
			{
				LeaderboardData leaderboardData = (LeaderboardData)_screenManager.StorageManager.Load(typeof(LeaderboardData));

				for (int i = 0; i < leaderboardData.Count; i++)
				{
					// Each entry goes through SetRating, so a repeated gamer keeps the best rating
					// and the ranks are rebuilt.
					SetRating((LeaderboardGenericID)leaderboardData.LeaderboardIDs[i], leaderboardData.GamerTags[i], leaderboardData.Ratings[i]);
				}
			}
			catch (Exception e)
			{
				// a corrupted file: start again, it is written again at the next rating
				Logging.WriteLine("LOG: WARNING: LeaderboardManager.LoadContentDeferred failed although file exists: {0}", e.Message);
			}
		}

		public void Update(float elapsedTime)
		{
			// Events run only here, in the order queued. An event queued by a handler runs in this
			// same Update, because Count is checked again.
			while (_pendingEvents.Count > 0)
			{
				_pendingEvents.Dequeue()();
			}
		}

		#region reading

		/// <summary>
		/// Starts reading the first page of a leaderboard; OnLeaderboardDataChanged tells when it is there
		/// </summary>
		public void InitializeLeaderboard(LeaderboardGenericID leaderboardID)
		{
			_currentLeaderboardID = leaderboardID;
			// Null, so GetLeaderboardGeneric returns null until the queued read runs.
			_currentPage = null;
			_currentPageStart = 0;

			_pendingEvents.Enqueue(() => ReadPage(OnLeaderboardDataChanged));
		}

		/// <summary>
		/// The page read of this leaderboard, null while it is being read
		/// </summary>
		public LeaderboardGeneric GetLeaderboardGeneric(LeaderboardGenericID leaderboardID)
		{
			// Asking for any leaderboard other than the current one returns null.
			if (leaderboardID != _currentLeaderboardID)
			{
				return null;
			}
			return _currentPage;
		}

		public void PageDownLeaderboard()
		{
			// With a page size of 10 and 25 entries, start 20 gives 30, which is not below 25, so
			// the page is refused.
			int nextPageStart = _currentPageStart + Dashboard.LeaderboardPageSize;

			// Paging before the first page has been read is refused as well.
			if (_currentPage == null || nextPageStart >= _leaderboards[_currentLeaderboardID].Count)
			{
				_pendingEvents.Enqueue(() => OnLeaderboardPageErrored(this, GetPagingEventArgs()));
				return;
			}

			_currentPageStart = nextPageStart;
			_pendingEvents.Enqueue(() => ReadPage(OnLeaderboardDataChanged));
		}

		public void PageUpLeaderboard()
		{
			if (_currentPage == null || _currentPageStart == 0)
			{
				_pendingEvents.Enqueue(() => OnLeaderboardPageErrored(this, GetPagingEventArgs()));
				return;
			}

			// Never below 0.
			_currentPageStart = Math.Max(0, _currentPageStart - Dashboard.LeaderboardPageSize);
			_pendingEvents.Enqueue(() => ReadPage(OnLeaderboardDataChanged));
		}

		private void ReadPage(EventHandler<LeaderboardDataEventArgs> eventToRaise)
		{
			List<LeaderboardEntryGeneric> entries = _leaderboards[_currentLeaderboardID];

			// Each read makes a new page object, so an older page keeps its list. The entries
			// themselves are shared, though, and their ratings can change.
			_currentPage = new LeaderboardGeneric();
			_currentPage.TotalLeaderboardSize = entries.Count;
			// The last page may be shorter. An empty leaderboard gives an empty page with
			// TotalLeaderboardSize 0.
			for (int i = _currentPageStart; i < entries.Count && i < _currentPageStart + Dashboard.LeaderboardPageSize; i++)
			{
				_currentPage.EntriesGeneric.Add(entries[i]);
			}

			eventToRaise(this, GetPagingEventArgs());
		}

		private LeaderboardDataEventArgs GetPagingEventArgs()
		{
			return new LeaderboardDataEventArgs
			{
				CanPageUp = _currentPageStart > 0,
				CanPageDown = _currentPageStart + Dashboard.LeaderboardPageSize < _leaderboards[_currentLeaderboardID].Count,
			};
		}

		#endregion

		#region writing

		/// <summary>
		/// Sends the local player's rating: kept if better than the one kept
		/// </summary>
		public void AwardRating(LeaderboardGenericID leaderboardID, int rating)
		{
			GamerManager gamerManager = _screenManager.GamerManager;

			// no rating when LIVE permissions have been taken away (automated tests)
			if (gamerManager.GamerTag == null)
			{
				return;
			}

			// A rating that is not better saves nothing and raises nothing.
			if (!SetRating(leaderboardID, gamerManager.GamerTag, rating))
			{
				return;
			}

			Logging.WriteLine("LOG: LeaderboardManager rating {0} kept for {1}", rating, leaderboardID);

			// The whole set of leaderboards is rewritten.
			SaveLeaderboardData();

			// the page being looked at has changed
			if (_currentPage != null && leaderboardID == _currentLeaderboardID)
			{
				// Reads again from the same start, since the gamer's entry may have moved onto or
				// off this page.
				_pendingEvents.Enqueue(() => ReadPage(OnLeaderboardDataValuesChanged));
			}
		}

		/// <summary>
		/// Keeps the gamer's best rating and ranks the entries again; false when the rating is not better
		/// </summary>
		private bool SetRating(LeaderboardGenericID leaderboardID, string gamerTag, long rating)
		{
			List<LeaderboardEntryGeneric> entries = _leaderboards[leaderboardID];

			// Each gamer tag has one entry per leaderboard.
			LeaderboardEntryGeneric entry = entries.Find(e => e.GamerTag == gamerTag);
			if (entry == null)
			{
				entry = new LeaderboardEntryGeneric { GamerTag = gamerTag, Rating = rating };
				entries.Add(entry);
			}
			else if (rating > entry.Rating)
			{
				entry.Rating = rating;
			}
			else
			{
				return false;
			}

			// Sorted descending. List.Sort is not stable, so entries with equal ratings may swap
			// order.
			entries.Sort((a, b) => b.Rating.CompareTo(a.Rating));
			for (int i = 0; i < entries.Count; i++)
			{
				entries[i].Rank = i + 1;
			}

			return true;
		}

		private void SaveLeaderboardData()
		{
			// Three parallel lists: index i of each describes the same entry.
			List<int> leaderboardIDs = new List<int>();
			List<string> gamerTags = new List<string>();
			List<long> ratings = new List<long>();

			foreach (KeyValuePair<LeaderboardGenericID, List<LeaderboardEntryGeneric>> leaderboard in _leaderboards)
			{
				foreach (LeaderboardEntryGeneric entry in leaderboard.Value)
				{
					leaderboardIDs.Add((int)leaderboard.Key);
					gamerTags.Add(entry.GamerTag);
					ratings.Add(entry.Rating);
				}
			}

			try
			{
				_screenManager.StorageManager.Save(new LeaderboardData(leaderboardIDs, gamerTags, ratings));
			}
			catch (Exception e)
			{
				Logging.WriteLine("LOG: WARNING: LeaderboardManager.SaveLeaderboardData failed: {0}", e.Message);
			}
		}

		#endregion

		/// <summary>
		/// Debug overlay (console "live")
		/// </summary>
		public void Draw(float elapsedTime)
		{
			if (!_screenManager.DebugLiveEnabled)
			{
				return;
			}

			SpriteBatch spriteBatch = _screenManager.SpriteBatch;
			SpriteFont spriteFont = _screenManager.SpriteFonts.FrameRateCounterFont;
			GamerManager gamerManager = _screenManager.GamerManager;

			List<string> lines = new List<string>();
			lines.Add(string.Format("Gamer: {0}  {1}", gamerManager.GamerTag ?? "-", gamerManager.LivePermissions));
			lines.Add(string.Format("Trial: {0}", gamerManager.IsTrialMode));
			foreach (KeyValuePair<LeaderboardGenericID, List<LeaderboardEntryGeneric>> leaderboard in _leaderboards)
			{
				lines.Add(string.Format("{0}: {1} entries", leaderboard.Key, leaderboard.Value.Count));
			}
			// Page number counted from 1: start 20 with a page size of 10 shows page 3.
			lines.Add(string.Format("Page of {0}: {1}", _currentLeaderboardID, _currentPage == null ? "-" : (_currentPageStart / Dashboard.LeaderboardPageSize + 1).ToString()));

			spriteBatch.Begin();

			// The height adds 10 to cover the 5 pixel margin above and below. The width is fixed
			// at 400.
			Rectangle boundary = new Rectangle((int)_transpPos.X, (int)_transpPos.Y, 400, (int)(_overlayPosIncrement.Y * lines.Count) + 10);
			spriteBatch.Draw(_screenManager.BlankTexture, boundary, _transpCol);

			Vector2 linePos = _overlayPos;
			foreach (string line in lines)
			{
				spriteBatch.DrawString(spriteFont, line, linePos, Color.White);
				linePos += _overlayPosIncrement;
			}

			spriteBatch.End();
		}

		public void Dispose()
		{
		}
	}
}
