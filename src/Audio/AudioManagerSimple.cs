using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using System;
using System.Collections.Generic;
using System.Linq;

using GP;
using GP.Storage;


namespace GP.Audio
{
    /// <summary>
    /// Deferred loading allows the loading screen and actor_ragdolls_v5 's loading graphics/textures to get setup first,
    /// before the main game content is loaded.
    ///
    ///
    /// ContentManager.Load is not thread safe. This component's Initialize, LoadContent and Draw() methods are called from the
    /// Main Thread of execution.
    /// These calls are definitely not called from any thread other than the Main Thread. The ContentManager could be not thread safe
    /// even when not in use (maybe something static inside it or something is not thread safe?).
    /// The solution is to extend something called DrawableComponent. Then create your own ContentManager by passing "this" as
    /// a service provider to a new ContentManager. Then sub-content that we wish to load on the non-main thread run via that ContentManagers
    /// Load calls. We cannot call Graphics Device calls from any non-Main threads though, so be careful to reference which LoadContent()
    /// call we are using in single player - where the deferral takes place on the non Main Thread.
    /// </summary>
    public class AudioManagerSimple : Microsoft.Xna.Framework.DrawableGameComponent, ILoadContentDeferrable
    {
        /// <summary>
        /// 
        /// </summary>
        public int EffectsVolume
        {
            get { return _effectsVolume; }
            set { 
                _effectsVolume = WrapVolume(value);

                SaveAudioOptionsData();

                SoundEffect.MasterVolume = ((float)_effectsVolume) / 100f;
            }
        }

        /// <summary>
        /// Values above 100 wrap round to 0, values below 0 wrap round to 100
        /// </summary>
        int WrapVolume(int vol)
        {
            if (vol > 100)
            {
                return 0;
            }

            if (vol < 0)
            {
                return 100;
            }

            return vol;
        }

        // SCREEN - used to access common resources

        ScreenManager _screenManager;


        // SOUNDS

        ContentManager _content;

        AudioOptionsData _audioOptionsData;

        /// <summary>
        /// Simple sound effects list, sounds should be loaded externally from this component via a
        /// Load() call, then added to this list for their effect to be playable.
        /// This assists in loading sounds for the LoadContentDeferred process, because we may want to
        /// used a deferred ContentManager
        /// </summary>
        private List<SoundEffect> _soundEffects;


        string _debugFilter;

        /// <summary>
        /// Value from 0 to 100.
        /// Converted to a percent when assigned to SoundEffectInstance's effectsVolume
        /// </summary>
        int _effectsVolume;

        /// <summary>
        /// List engine for queued sounds. Allow us to queue. Eventually, the queue should be controlled
        /// externally (so cutscenes can control their own event queues). Also, we would use play queues
        /// to shift the pitch of the play rate, letting us create effects to coincide with "time control"
        /// events.
        /// </summary>
        List<SoundEffectQueueItem> _soundEffectQueue;
        /// <summary>
        /// Alert that at least one sound has stopped
        /// </summary>
        int _soundEffectsStoppedCounter;



        // Flood control for sounds - needed because objects can collide quickly and have their noise set off before the
        // previous noise has finished, because of this the resulting layering (or sound overlap) is a bit yucky.
        // We use a very simple method of simply not playing the same sound again within soundEffectsDelayBetweenPlaying
        // seconds.

        float _soundEffectsDelayBetweenPlaying;

        /// <summary>
        /// Debugging info showing the maximum queue length
        /// </summary>
        int _queueMaxCounter;

        // HUD

        Texture2D _blankTexture;

        Vector2 _transpPos;
        Color _transpCol;
        Vector2 _queueCountPos;
        Vector2 _queueMaxPos;

        SpriteBatch _spriteBatch;
        SpriteFont _spriteFont;

        // A reference to all the sounds that have been loaded and the parameters for playing them.
        Dictionary<SoundItemID, SoundItem> _soundItems;

        float _timeStamp;

        int _soundEffectInstanceNextHandle = 1;


        Vector2 _topLeftHUDSpace = new Vector2(1000, 143);
        float _lineIncrementHUDSpace = 30f;

        Game _game;


        public AudioManagerSimple(Game game):base(game)
        {
            this._game = game;

            Logging.WriteLine("LOG: AudioManagerSimple Constructor");

            game.Services.AddService(typeof(AudioManagerSimple), this);

            this._content = new ContentManager(game.Services);
            this._content.RootDirectory = "Content";
        }

        
        public override void Initialize()
        {
            Logging.WriteLine("LOG: AudioManagerSimple.Initialize");

            _screenManager = ((ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager)));

            _soundEffectQueue = new List<SoundEffectQueueItem>(12);

            float spacialX = (_topLeftHUDSpace.X);
            float spacialY = _topLeftHUDSpace.Y;

            // for transparent black bar, just off the left margin
            Vector2 topLeftHUD_TransparentBlack = new Vector2 (spacialX - 5f, spacialY - 5f);
            _transpPos = topLeftHUD_TransparentBlack.ToCurrentBackBuffer();
            _transpCol = new Color(0, 0, 0, 142);


            Vector2 topLeftHUD_QueueCount = new Vector2(spacialX, spacialY);
            _queueCountPos = topLeftHUD_QueueCount.ToCurrentBackBuffer();

            Vector2 topLeftHUD_QueueMax = new Vector2(spacialX, spacialY += _lineIncrementHUDSpace);
            _queueMaxPos = topLeftHUD_QueueMax.ToCurrentBackBuffer();

            base.Initialize();
        }
        

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            _timeStamp = (float)gameTime.TotalGameTime.TotalSeconds;


            _soundEffectsDelayBetweenPlaying += elapsedTime;

            // forget the sounds that have finished
            _soundEffectQueue.RemoveAll(item => item.SoundEffectInstance.State == SoundState.Stopped);
        }

        public void SetDebugFilter(string filter)
        {
            _debugFilter = filter;

            Logging.WriteLine("LOG: AudioManagerSimple Debug Filter set to: {0}", filter);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // if not needed, return
            if (_screenManager.DebugAudioEnabled == false)
            {
                return;
            }


            // simple back ground strip behind audio diagnostic
            _spriteBatch.Begin();

            Rectangle transRect = new Rectangle((int)_transpPos.X, (int)_transpPos.Y, 130, 85);
            _spriteBatch.Draw(_blankTexture, transRect, _transpCol);

            string queueLength = string.Format("Aud.Queue: {0}", _soundEffectQueue.Count.ToString("0"));
            string maxQueueLength = string.Format("Aud.Q Max: {0}", _queueMaxCounter.ToString("0"));

            Color monitorDebugText = Color.White;

            _spriteBatch.DrawString(_spriteFont, queueLength, _queueCountPos, monitorDebugText);
            _spriteBatch.DrawString(_spriteFont, maxQueueLength, _queueMaxPos, monitorDebugText);

            _spriteBatch.End();
        }



        public int PlaySound(SoundItemID soundItemID, float volume, float pitch, float pan)
        {
            // apply the user's effects volume
            SoundEffect.MasterVolume = ((float)_effectsVolume) / 100f;

            // play test and override sound
            bool writeLogMessage = false;

            if (soundItemID == SoundItemID.Test_TilerPlaced_Effect)
            {
                SoundEffectInstance s = this._soundEffects[0].CreateInstance();

                s.Volume = volume;
                s.Pitch = pitch;
                s.Pan = pan;
                s.Play();

                _soundEffectQueue.Add(new SoundEffectQueueItem { Handle = _soundEffectInstanceNextHandle, SoundItemID = soundItemID, SoundEffectInstance = s });

                writeLogMessage = true;
            }

            if (soundItemID == SoundItemID.ChestRattle)
            {
                SoundEffectInstance s = this._soundEffects[1].CreateInstance();
                s.Play();

                s.Volume = volume;
                s.Pitch = pitch;
                s.Pan = pan;

                s.Play();

                _soundEffectQueue.Add(new SoundEffectQueueItem { Handle = _soundEffectInstanceNextHandle, SoundItemID = soundItemID, SoundEffectInstance = s });

                writeLogMessage = true;
            }


            // this must be 0.0f, not 1.0f
            // + stops flood effects
            _soundEffectsDelayBetweenPlaying = 0.0f;

            // DEBUG
            if (writeLogMessage == true)
            {
                Logging.WriteLine(string.Format("LOG AUDIO: PlaySound received request to play soundID {0}", soundItemID));
            }

            return _soundEffectInstanceNextHandle++;
        }


        public bool IsSoundIDRelevantForDebug(SoundItemID soundItemID)
        {
            if (_debugFilter == null || _debugFilter == string.Empty)
            {
                return true;
            }

            string enumString = soundItemID.ToString().ToLower();

            if (enumString.Contains(_debugFilter) == true)
            {
                return true;
            }

            return false;
        }

        public void StopSound(int handle)
        {
            foreach (SoundEffectQueueItem item in _soundEffectQueue)
            {
                if (handle == item.Handle)
                {
                    if (item.SoundEffectInstance != null)
                    {
                        item.SoundEffectInstance.Stop();
                    }
                    item.IsForDeletion = true;
                }
            }

            _soundEffectQueue.RemoveAll(item => item.IsForDeletion == true);
        }



        protected override void LoadContent()
        {
            // Load the audio options data
            if (LoadAudioOptionsData() == true)
            {
                EffectsVolume = _audioOptionsData.EffectsVolume;
            }
            else
            {
                EffectsVolume = 90;
            }

            // debugger
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            _spriteFont = _content.Load<SpriteFont>("Fonts\\monitorFont");
            _blankTexture = _content.Load<Texture2D>("Textures\\System\\blank");

            base.LoadContent();
        }

        bool LoadAudioOptionsData()
        {
            _audioOptionsData = new AudioOptionsData();

            if (_screenManager.StorageManager.FileExists(_audioOptionsData.GetType()) == true)
            {
                try
                {
                    _audioOptionsData = ((AudioOptionsData)_screenManager.StorageManager.Load(_audioOptionsData.GetType()));

                    return true;
                }
                catch (Exception e)
                {
                    Logging.WriteLine("LOG: WARNING: AudioManagerSimple.LoadAudioOptionsData failed although file exists:", e.Message);
                    return false;
                }
            }
            else
            {
                return false;
            }
        }



        void SaveAudioOptionsData()
        {
            _audioOptionsData.EffectsVolume = EffectsVolume;

            try
            {
                _screenManager.StorageManager.Save(_audioOptionsData);
            }
            catch (Exception e)
            {
                Logging.WriteLine("LOG: WARNING: AudioManagerSimple.SaveAudioOptionsData failed:", e.Message);
            }
        }


        public void LoadContentDeferred()
        {
            // sound effect related
            _soundEffects = new List<SoundEffect>();

            this._soundEffects.Add(_content.Load<SoundEffect>("Audio/alarm_01"));
            this._soundEffects.Add(_content.Load<SoundEffect>("Audio/chest_rattle_01"));
        }


        /// <summary>
        /// Simply SoundItems will always only have one SoundEffect and there is not variation between silence and actual sound
        /// </summary>
        /// <param name="soundItemID"></param>
        /// <param name="soundEffect"></param>
        void AddSoundSimple(SoundItemID soundItemID, SoundEffect soundEffect, float pitchVariance)
        {
            _soundItems.Add(soundItemID, new SoundItem { PitchVariance = pitchVariance, SoundEffects = new List<SoundEffect> { soundEffect } });
        }
        
        protected override void UnloadContent()
        {
            _content.Unload();

            base.UnloadContent();
        }
    }
}
