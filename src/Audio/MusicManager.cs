using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using GP.Storage;

namespace GP.Audio
{
    /// <summary>
    /// Plays the background music: the songs of the current playlist style one after the other, round and round,
    /// through the MediaPlayer. The music volume is kept across runs.
    /// A song that cannot be loaded is left out; if the MediaPlayer fails (no audio device) the music is switched off
    /// for the session, the game goes on without it.
    /// </summary>
    public class MusicManager : GameComponent
    {
        /// <summary>
        /// When false the menus hide the music volume settings
        /// </summary>
        public static bool MusicManagerIsEnabled = true;

        private ScreenManager _screenManager;
        private ContentManager _content;
        private MusicOptionsData _musicOptionsData;
        private bool _isMusicDisabled;

        // the songs of each playlist style, in playing order
        private static readonly Dictionary<PlaylistStyle, string[]> _playlistSongNames = new Dictionary<PlaylistStyle, string[]>
        {
            { PlaylistStyle.Menus, new string[] { @"Audio\Music\Menus_01" } },
            { PlaylistStyle.Lighthearted_01, new string[] { @"Audio\Music\Lighthearted_01_A", @"Audio\Music\Lighthearted_01_B" } },
            { PlaylistStyle.Lighthearted_02, new string[] { @"Audio\Music\Lighthearted_02_A", @"Audio\Music\Lighthearted_02_B" } },
        };

        private PlaylistStyle _playlistStyle;
        private bool _isPlaylistStyleSet;
        private List<Song> _playlist = new List<Song>();
        private int _currentSongIndex;
        private bool _isPlaying;

        private int _musicVolumePercent;
        public int MusicVolumePercent
        {
            get { return _musicVolumePercent; }
            set
            {
                // Every set wraps, saves and applies, so stepping past either end cycles round:
                // 101 gives 0, -1 gives 100. The set made in Initialize also writes the options
                // file.
                _musicVolumePercent = WrapVolume(value);
                SaveMusicOptionsData();
                ApplyVolume();
            }
        }

        /// <summary>
        /// Values above 100 wrap round to 0, values below 0 wrap round to 100
        /// </summary>
        private int WrapVolume(int vol)
        {
            // Out-of-range values jump to the other end rather than clamping, e.g. 105 gives 0 and
            // -5 gives 100.
            if (vol > 100) return 0;
            else if (vol < 0) return 100;
            else return vol;
        }

        //-----------------
        // construction
        //-----------------
        public MusicManager(Game game) : base(game)
        {
            Logging.WriteLine("LOG: MusicManager Constructor");

            // Registered so that other components can find this manager through game.Services.
            game.Services.AddService(typeof(MusicManager), this);
            _content = new ContentManager(game.Services);
            _content.RootDirectory = "Content";
        }

        //---------------------
        // initializaton - the ScreenManager (and its StorageManager) must be initialised before
        //---------------------
        public override void Initialize()
        {
            Logging.WriteLine("LOG: MusicManager.Initialize");

            // Load and Save go through this ScreenManager's StorageManager, so it must be fetched
            // before the volume is set below.
            _screenManager = (ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager));

            if (LoadMusicOptionsData())
            {
                // Going through the property wraps a stored value that is out of range and writes
                // the record back.
                MusicVolumePercent = _musicOptionsData.MusicVolumePercent;
            }
            else
            {
                // record doesnt exist or file is corrupted, so make a new one
                MusicVolumePercent = Dashboard.AudioDefaultMusicVolumePercent;
            }

            base.Initialize();
        }

        //-------------------
        // on every frame: when a song has ended, play the next one of the playlist
        //-------------------
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Nothing advances until a playlist has started. After a failure the MediaPlayer is
            // not touched again.
            if (!_isPlaying || _isMusicDisabled)
            {
                return;
            }

            try
            {
                if (MediaPlayer.State == MediaState.Stopped)
                {
                    // IsRepeating is false, so Stopped means the song has ended. _isPlaying is
                    // only true after a song played from a non-empty playlist, so Count is not
                    // zero here. With 2 songs the index goes 0, 1, 0.
                    _currentSongIndex = (_currentSongIndex + 1) % _playlist.Count;
                    PlayCurrentSong();
                }
            }
            catch (Exception e)
            {
                DisableMusic(e);
            }
        }

        /// <summary>
        /// Starts the songs of this style, unless they are playing already
        /// </summary>
        public void SetPlaylistStyle(PlaylistStyle playlistStyle)
        {
            // Asking for the style already set keeps the current song going instead of restarting
            // it.
            if (_isPlaylistStyleSet && _playlistStyle == playlistStyle)
            {
                return;
            }

            // The style is recorded even while music is disabled.
            _playlistStyle = playlistStyle;
            _isPlaylistStyleSet = true;
            Logging.WriteLine("LOG: MusicManager playlist style set to {0}", playlistStyle);

            if (_isMusicDisabled)
            {
                return;
            }

            _playlist.Clear();
            // A song that fails to load is skipped, so the playlist may end up shorter or empty.
            foreach (string songName in _playlistSongNames[playlistStyle])
            {
                try
                {
                    _playlist.Add(_content.Load<Song>(songName));
                }
                catch (Exception e)
                {
                    Logging.WriteLine("LOG: WARNING: MusicManager could not load song {0}: {1}", songName, e.Message);
                }
            }

            _currentSongIndex = 0;
            PlayCurrentSong();
        }

        private void PlayCurrentSong()
        {
            // With no songs loaded, the previous style's song is stopped rather than left running.
            if (_playlist.Count == 0)
            {
                _isPlaying = false;
                StopMediaPlayer();
                return;
            }

            try
            {
                // With repeating off the player reaches Stopped at the end of a song, which Update
                // uses to move on.
                MediaPlayer.IsRepeating = false;
                ApplyVolume();
                MediaPlayer.Play(_playlist[_currentSongIndex]);
                _isPlaying = true;
            }
            catch (Exception e)
            {
                DisableMusic(e);
            }
        }

        private void StopMediaPlayer()
        {
            try
            {
                MediaPlayer.Stop();
            }
            catch (Exception e)
            {
                DisableMusic(e);
            }
        }

        private void ApplyVolume()
        {
            if (_isMusicDisabled)
            {
                return;
            }

            try
            {
                // Converts the percent to the player's 0..1 range: 75 gives 0.75.
                MediaPlayer.Volume = _musicVolumePercent / 100.0f;
            }
            catch (Exception e)
            {
                DisableMusic(e);
            }
        }

        private void DisableMusic(Exception e)
        {
            Logging.WriteLine("LOG: MUSIC: music disabled due to exception: " + e.Message);
            // Nothing sets this back to false, so music stays off for the rest of the session.
            _isMusicDisabled = true;
            _isPlaying = false;
        }

        //-------------------
        // tombstoning: which song of the playlist was playing
        //-------------------
        public MusicManagerTombStoneState GetTombStoneState()
        {
            return new MusicManagerTombStoneState { CurrentSongIndex = _currentSongIndex };
        }

        public void SetTombStoneState(MusicManagerTombStoneState musicManagerTombStoneState)
        {
            if (_playlist.Count == 0)
            {
                return;
            }

            // The saved index is taken modulo the current playlist length: index 3 with 2 songs
            // gives 1.
            _currentSongIndex = musicManagerTombStoneState.CurrentSongIndex % _playlist.Count;

            // A song is only restarted if one was playing.
            if (_isPlaying)
            {
                PlayCurrentSong();
            }
        }

        //-------------------
        // options
        //-------------------
        private bool LoadMusicOptionsData()
        {
            _musicOptionsData = new MusicOptionsData();

            // A missing file counts as not loaded, so Initialize falls back to the default volume.
            if (_screenManager.StorageManager.FileExists(_musicOptionsData.GetType()))
            {
                try
                {
                    _musicOptionsData = (MusicOptionsData)_screenManager.StorageManager.Load(_musicOptionsData.GetType());
                    return true;
                }
                catch (Exception e)
                {
                    // this can happen sometimes if file has been corrupted. We dont want it to crash so log an message and recreate the file next save time
                    Logging.WriteLine("LOG: WARNING: MusicManager.LoadMusicOptionsData failed although file exists: {0}", e.Message);
                    return false;
                }
            }

            return false;
        }

        private void SaveMusicOptionsData()
        {
            _musicOptionsData.MusicVolumePercent = _musicVolumePercent;

            try
            {
                _screenManager.StorageManager.Save(_musicOptionsData);
            }
            catch (Exception e)
            {
                Logging.WriteLine("LOG: WARNING: MusicManager.SaveMusicOptionsData failed: {0}", e.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_isPlaying)
            {
                StopMediaPlayer();
                _isPlaying = false;
            }
            // The songs were loaded through _content, so they are unloaded only after the player
            // has been stopped.
            _content.Unload();
            base.Dispose(disposing);
        }
    }
}
