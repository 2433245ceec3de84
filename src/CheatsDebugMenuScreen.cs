/*
 * A debug menu with two toggles: one turns the screen manager's default debug overlays on or off,
 * and the other turns the Monitoring service's memory trace on or off. Each press flips a local
 * flag, applies the new value and then rewrites both labels through SetMenuEntryText, so the "On"
 * and "Off" text follows this screen's flags. Because the flags start false on each new instance,
 * the labels always open at "Off". Monitoring is fetched from the game services in LoadContent, so
 * the memory-trace entry relies on LoadContent having already run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GP.Localisation;

namespace GP
{

    class CheatsDebugMenuScreen : MenuScreen
    {
        MenuEntry _toggleDefaultOverlays;
        MenuEntry _allowOfflinePurchase;

        MenuEntry _toggleMemoryTrace;
        Monitoring _monitoring;

        bool _toggleOverlaysAreOn = false;
        bool _toggleMemoryTraceIsOn = false;
        bool _deletedFiles = false;
        bool _openAllLevels = false;
        bool _bronzeAllLevels = false;
        bool _goldAllLevels = false;
        bool _completeTrialLevels = false;

        /// <summary>
        /// The entries are created and subscribed here, so they exist before the base LoadContent
        /// runs.
        /// </summary>
        public CheatsDebugMenuScreen()
            : base("Cheats for Debug", true, 6) 
        {
              _hasBackButton = true;
              _lineHeightAdjustment = -10;

       _toggleDefaultOverlays = new MenuEntry("Default Overlays: Off");
            _toggleDefaultOverlays.Selected += ToggleDefaultOverlayEntrySelected;
            MenuEntries.Add(_toggleDefaultOverlays);

            _toggleMemoryTrace = new MenuEntry("Memory Trace: Off");
            _toggleMemoryTrace.Selected += ToggleMemoryTraceEntrySelected;
            MenuEntries.Add(_toggleMemoryTrace);

            _positionTopMenuItem = Dashboard.menuItemTopLeft_CheatsMenuScreen;

        }

        public override void Initialize()
        {
            base.Initialize();

            cz.ConfigureForMenuUsage();
        }


        public override void LoadContent()
        {
            base.LoadContent();
            // The Monitoring service is fetched after the base load, then SetMenuEntryText syncs
            // both labels with the current flags.
            _monitoring = (Monitoring)GerbilPhysicsGame.GameServices.GetService(typeof(Monitoring));

            SetMenuEntryText();
        }


        public override void HandleInput(InputState input, GameTime gameTime)
        {
            //Deny HandleInput duty to the base, as any player can control
            ControllingPlayer = null;

            base.HandleInput(input, gameTime);
        }


        /// <summary>
        /// Both labels are rewritten on every call, so a single call after any toggle keeps the two
        /// in step.
        /// </summary>
        void SetMenuEntryText()
        {
            if (_toggleOverlaysAreOn)
            {
                _toggleDefaultOverlays.Text = "Default Overlays: On";
            }
            else
            {
                _toggleDefaultOverlays.Text = "Default Overlays: Off";
            }
            if (_toggleMemoryTraceIsOn)
            {
                _toggleMemoryTrace.Text = "Memory Trace: On";
            }
            else
            {
                _toggleMemoryTrace.Text = "Memory Trace: Off";
            }
        }

        /// <summary>
        /// Flips the flag first, then passes the new value to the screen manager; from a new screen
        /// the first press always turns the overlays on.
        /// </summary>
        void ToggleDefaultOverlayEntrySelected(object sender, EventArgs e)
        {
            _toggleOverlaysAreOn = !_toggleOverlaysAreOn;

            if (_toggleOverlaysAreOn)
            {
                _screenManager.SetDefaultDebugOverlays(true);
            }
            else
            {
                _screenManager.SetDefaultDebugOverlays(false);
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// Same pattern as the overlay toggle, but applied to the Monitoring service fetched in
        /// LoadContent.
        /// </summary>
        void ToggleMemoryTraceEntrySelected(object sender, EventArgs e)
        {
            _toggleMemoryTraceIsOn = !_toggleMemoryTraceIsOn;

            if (_toggleMemoryTraceIsOn)
            {
                _monitoring.SetMemoryTrace(true);
            }
            else
            {
                _monitoring.SetMemoryTrace(false);
            }
            SetMenuEntryText();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void UnloadContent()
        {
            // Dispose runs before the base unload.
            Dispose();
            base.UnloadContent();
        }

        /// <summary>
        /// The base update handles the menu; the elapsed time is not used further here.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            base.Draw(gameTime);

            // This screen draws no text of its own in this batch; the batch opens only so the back
            // button is drawn under the HUD matrix.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);


            DrawBackButton(gameTime);
            spriteBatch.End();
        }


    }
}
