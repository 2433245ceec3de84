/*
 * Builds the help-and-options menu. The constructor creates menu entries, hooks each entry's
 * Selected event to a handler, and adds the settings, restore-purchase and about entries to
 * MenuEntries. Most handlers log a tap through FlurryEvents, and every handler that opens a screen
 * pushes a new one onto the ScreenManager with ControllingPlayer, which HandleInput clears on each
 * input pass. Update drops the restore-purchase entry once the gamer manager reports the game is
 * out of trial mode. Draw renders the base menu and then the back button through the camera's HUD
 * matrix.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GP.Localisation;

namespace GP
{
	class HelpAndOptionsMenuScreen : MenuScreen
	{
		private MenuEntry _settingsMenuEntry;
		private MenuEntry _languageMenuEntry;
		private MenuEntry _restorePurchaseMenuEntry;
		private MenuEntry _aboutMenuEntry;
        private Camera _camera;

		public HelpAndOptionsMenuScreen()
            : base(MenuResource.HelpAndOptionsMenu_Title, true, 6)
		{
			// Create our menu entries.
			_hasBackButton = true;
            _lineHeightAdjustment = 5f;

            // The camera is fetched from the game's service container when the screen is
            // constructed, before Initialize and Draw use it, so a Camera service must already be
            // registered by then.
            _camera = (Camera)GerbilPhysicsGame.GameServices.GetService(typeof(Camera));

            MenuEntry playerJourneyMenuEntry = new MenuEntry(MenuResource.CheatsMenu_MenuOptionGameplay);
            playerJourneyMenuEntry.Selected += CheatsGameplayMenuEntrySelected;

            // for debug only
            MenuEntry debugMenuEntry = new MenuEntry(MenuResource.CheatsMenu_MenuOptionDebug);
            debugMenuEntry.Selected += CheatsDebugMenuEntrySelected;

            _settingsMenuEntry = new MenuEntry(MenuResource.SettingsMenu_MenuOption);
			_settingsMenuEntry.Selected += SettingsMenuEntrySelected;
			
            // Settings is added first, so it sits above the restore-purchase and about entries in
            // the menu order.
            MenuEntries.Add(_settingsMenuEntry);

			_languageMenuEntry = new MenuEntry(MenuResource.LanguageMenu_MenuOption);
			_languageMenuEntry.Selected += LanguageMenuEntrySelected;
						
			_restorePurchaseMenuEntry = new MenuEntry(MenuResource.HelpAndOptionsMenu_RestorePurchase);
            _restorePurchaseMenuEntry.Selected += RestorePurchaseMenuEntrySelected;
            MenuEntries.Add(_restorePurchaseMenuEntry);

            _aboutMenuEntry = new MenuEntry(MenuResource.AboutMenu_MenuOption);
			_aboutMenuEntry.Selected += AboutMenuEntrySelected;
			MenuEntries.Add(_aboutMenuEntry);

			_positionTopMenuItem = Dashboard.menuItemTopLeft_HelpAndOptionsMenuScreen;
		}

		public override void Initialize()
		{
			base.Initialize();
            _camera.ConfigureForMenuUsage();
		}

		public override void LoadContent( )
		{
			base.LoadContent();
		}

		public override void HandleInput(InputState input, GameTime gameTime)
		{
			// This is cleared on every input pass before the base handles input, so the screens
			// opened by the handlers below are added with a null controlling player.
			ControllingPlayer = null;
			base.HandleInput(input, gameTime);
		}

        void CheatsGameplayMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            FlurryEvents.ParamEvent("Menu - Options Menu", "Menu Entry", "Cheats Tapped");
            CheatsMenuScreen screen = new CheatsMenuScreen();
            ScreenManager.AddScreen(screen, ControllingPlayer);
        }
		void CheatsDebugMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			CheatsDebugMenuScreen screen = new CheatsDebugMenuScreen();
			ScreenManager.AddScreen(screen, ControllingPlayer);
		}

		void AboutMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
            FlurryEvents.ParamEvent("Menu - Options Menu", "Menu Entry", "About Tapped");
			AboutMenuScreen screen = new AboutMenuScreen();
			ScreenManager.AddScreen(screen, ControllingPlayer);			
		}

		void RestorePurchaseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			// This only hands the request to the gamer manager; the entry itself stays in the menu
			// until Update sees that trial mode has ended.
			_screenManager.GamerManager.RestorePurchase();
		}
		
		void SettingsMenuEntrySelected(object sender, EventArgs e)
		{
            FlurryEvents.ParamEvent("Menu - Options Menu", "Menu Entry", "Settings Tapped");

			SettingsMenuScreen screen = new SettingsMenuScreen();
			ScreenManager.AddScreen(screen, ControllingPlayer);
		}

		void LanguageMenuEntrySelected(object sender, EventArgs e)
		{
			FlurryEvents.ParamEvent("Menu - Options Menu", "Menu Entry", "Language Tapped");

			LanguageMenuScreen screen = new LanguageMenuScreen();
			ScreenManager.AddScreen(screen, ControllingPlayer);
		}
        public override void UnloadContent()
        {
            Dispose();
            base.UnloadContent();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			// This is checked every frame. Once the game is no longer in trial mode the entry is
			// removed, and because IndexOf returns -1 after that, later frames do nothing.
			if (!_screenManager.GamerManager.IsTrialMode)
			{	// have this remain until purchase completes
				int index = MenuEntries.IndexOf( _restorePurchaseMenuEntry );
				if (index != -1)
				{
					MenuEntries.RemoveAt( index );
				}
			}
		}

		// Draws the menu.
		public override void Draw(GameTime gameTime)
		{
			SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;

			// There is no title - this is a complex menu

			base.Draw(gameTime);
            
            // The back button is drawn in its own Begin/End pair using the camera's HUD matrix,
            // after base.Draw, so it appears on top of the menu.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, _camera.CameraMatrixHUD);
			DrawBackButton(gameTime);
			spriteBatch.End();
        }
    }
}
