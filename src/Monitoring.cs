using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using PerformanceUtility.GameDebugTools;

namespace GP
{
    /// <summary>
    /// Provides frame rate and memory monitoring for the game.
    /// </summary>
    public class Monitoring : DrawableGameComponent
    {
        #region Fields
        // Display the 'tv safe area' on screen ?
        private bool _displaySafeAreaAlso;

        public bool DisplaySafeAreaAlso
        {
            get { return _displaySafeAreaAlso; }
            set { _displaySafeAreaAlso = value; }
        }


        // specify the time interval
        TimeSpan _elapsedTimeFrequent = TimeSpan.Zero;
        readonly TimeSpan _frequentInterval = TimeSpan.FromSeconds(1.0);

        TimeSpan _elapsedTimeInfrequent = TimeSpan.Zero;
        readonly TimeSpan _infrequentInterval = TimeSpan.FromSeconds(10.0);

        private bool _isMemoryTraceOn = false;
        // Content Manager
        private ContentManager _content;

        // sprite Batch
        private SpriteBatch _spriteBatch;

        private SpriteFont _spriteFont;

        private Texture2D _blankTexture;

        private int _frameRate;
        private int _frameCounter;
        private int _averageMilliSecondsPerFrame;
        private int _idleTimeRemaining;
        private string _versionString;

        // gc memory
        public int MemUsedGC { get { return _memUsedGC; } }
        private int _memUsedGC;
        public int FrameRate { get { return _frameRate; } }

        // phone memory
        public long PhoneMemoryCurrent { get { return _phoneMemoryCurrent; } }
        private long _phoneMemoryCurrent;

        public long PhoneMemoryPeak { get { return _phoneMemoryPeak; } }
        private long _phoneMemoryPeak;

        // used for drawing the hud stuff
        private Vector2 _topLeftHUDSpace = new Vector2(10f, 562f);
        private float _lineIncrementHUDSpace = 30f;
        private Vector2 _transpPos;
        private Color _transpCol;
        private Vector2 _verPos;
        private Vector2 _fpsPos;
        private Vector2 _memPos;
        private Vector2 _pmcPos;
        private Vector2 _pmpPos;
        private Vector2 _msfPos;
        #endregion

        #region Constructor

        public Monitoring(Game game)
            : base(game)
        {
            _content = new ContentManager(game.Services);
            _content.RootDirectory = "Content";

            // the magic;
            game.Services.AddService(typeof(Monitoring), this);
        }

        #endregion

        #region Initialize
        public override void Initialize()
        {
            base.Initialize();

            // Gab the version number, from SVN
            string r = " RN ";

#if !DEBUG
            r = "Main" + r;
#endif

            _versionString = r + TortoiseSVN.Revision;

            if (TortoiseSVN.LocalModifications)
            {
                _versionString = _versionString + "*";
            }

            // Work out all the positions before you Draw

            float originalX = _topLeftHUDSpace.X;
            float originalY = _topLeftHUDSpace.Y;

            _transpPos = new Vector2(originalX - 5, originalY - 5).ToCurrentBackBuffer();
            _transpCol = new Color(0, 0, 0, 142);
            _verPos = new Vector2(originalX, originalY).ToCurrentBackBuffer();
            _fpsPos = new Vector2(originalX, originalY = originalY + _lineIncrementHUDSpace).ToCurrentBackBuffer();
            _memPos = new Vector2(originalX, originalY = originalY + _lineIncrementHUDSpace).ToCurrentBackBuffer();
            _pmcPos = new Vector2(originalX, originalY = originalY + _lineIncrementHUDSpace).ToCurrentBackBuffer();
            _pmpPos = new Vector2(originalX, originalY = originalY + _lineIncrementHUDSpace).ToCurrentBackBuffer();
            _msfPos = new Vector2(originalX, originalY = originalY + _lineIncrementHUDSpace).ToCurrentBackBuffer();

            // Find the debug service from the game Services collection.
            IDebugCommandHost host = Game.Services.GetService(typeof(IDebugCommandHost))
                as IDebugCommandHost;

            if (null != host)
            {
                // At runtime, type "fps on" or "fps off" in the
                // input buffer to toggle this component.
                host.RegisterCommand("fps", "FPS and memory monitor",
                    CommandExecute);

                // Hide the component by default.
                this.Visible = false;
            }
        }
        #endregion

        #region Content Management
        protected override void LoadContent()
        {
            _spriteBatch = new SpriteBatch(this.GraphicsDevice);

            _spriteFont = _content.Load<SpriteFont>(@"Fonts\monitorFont");

            _blankTexture = _content.Load<Texture2D>(@"Textures\System\blank");
        }

        protected override void UnloadContent()
        {
            _content.Unload();

            base.UnloadContent();
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            _elapsedTimeFrequent += gameTime.ElapsedGameTime;
            _elapsedTimeInfrequent += gameTime.ElapsedGameTime;

            // once a second, work out the frame rate
            if (_elapsedTimeFrequent > _frequentInterval)
            {
                _elapsedTimeFrequent -= _frequentInterval;

                if (_frameCounter > 0)
                {
                    _averageMilliSecondsPerFrame = (int)_elapsedTimeFrequent.TotalMilliseconds / _frameCounter;
                }
                else
                {
                    _averageMilliSecondsPerFrame = 0;
                }

                _frameRate = _frameCounter;
                _frameCounter = 0;

                // Report memory usage reported by the garbage collector.   
                _memUsedGC = (int)(GC.GetTotalMemory(false) / 1024f);
            }

            if (_elapsedTimeInfrequent > _infrequentInterval)
            {
                _elapsedTimeInfrequent -= _infrequentInterval;

                // Report memory usage reported by the phone 
                _phoneMemoryCurrent = 0L;
                _phoneMemoryPeak = 0L;
            }
        }


        public override void Draw(GameTime gameTime)
        {
            _frameCounter++;

            string fps = string.Format("fps:    {0}", _frameRate);
            string mem = string.Format("gc mem: {0}", _memUsedGC);
            string pmc = string.Format("ph.mem: {0}", _phoneMemoryCurrent);
            string pmp = string.Format("ph.max: {0}", _phoneMemoryPeak);
            string ms = string.Format("ms:     {0}", _averageMilliSecondsPerFrame);

            // Display the informations about the game debugging

            _spriteBatch.Begin();

            if (_displaySafeAreaAlso)
            {
                Rectangle safeArea = new Rectangle(0, 0, GerbilPhysicsGame.ScreenX, GerbilPhysicsGame.ScreenY);
                Color fadeToUnSafe = Color.White * 0.3921568627450980392156862745098f;
            }

            // Draw some stuff

            // draw the semi transparent backing of the text, so can read it easier
            Rectangle transpBounds = new Rectangle((int)_transpPos.X, (int)_transpPos.Y, 130, 85);
            _spriteBatch.Draw(_blankTexture, transpBounds, _transpCol);

            Color c = Color.White;

            _spriteBatch.DrawString(_spriteFont, _versionString, _verPos, c);
            _spriteBatch.DrawString(_spriteFont, fps, _fpsPos, c);
            _spriteBatch.DrawString(_spriteFont, mem, _memPos, c);
            _spriteBatch.DrawString(_spriteFont, pmc, _pmcPos, c);
            _spriteBatch.DrawString(_spriteFont, pmp, _pmpPos, c);

            _spriteBatch.End();
        }
        #endregion

        public void SetMemoryTrace(bool isMemoryTraceOn)
        {
            _isMemoryTraceOn = isMemoryTraceOn;
        }

        #region Command Execute

        /// <summary>
        /// Gets called when the user types a command.  This allows us
        /// register our own commands and enable/disable the component
        /// based on the user's input.
        /// </summary>
        /// <param name="host">The debug console host.</param>
        /// <param name="command">The command the user typed.</param>
        /// <param name="arguments">The arguments to the command.</param>
        private void CommandExecute(IDebugCommandHost host, string command,
            IList<string> arguments)
        {
            if (arguments.Count == 0)
            {
                // toggle the visible state of the component
                this.Visible = !this.Visible;
            }

            foreach (var arg in arguments)
            {
                switch (arg.ToLower())
                {
                    case "on":
                        {
                            this.Visible = true;
                            break;
                        }
                    case "off":
                        {
                            this.Visible = false;
                            break;
                        }
                }
            }
        }

        #endregion
    }
}
