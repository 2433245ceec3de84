/*
 * Shows a two-entry language menu: one entry displays the current language and cycles to the next
 * on selection, and the other restores the default language after the user confirms. LoadContent
 * takes the LocalisationManager from the ScreenManager and fills in the language entry's text, so
 * it must run before any entry is selected. Every language change goes through ChangeLanguage,
 * which switches the culture and then rebuilds the screen stack through LoadingScreen. After that,
 * SetMenuEntryText refreshes this instance's label.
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
	class LanguageMenuScreen : MenuScreen
	{
		private MenuEntry _changeLanguageEntry;
		private MenuEntry _resetDefaultsMenuEntry;

		private bool _isDefaultSettingRestored;
		private LocalisationManager _localisationManager;

		public LanguageMenuScreen() : base(MenuResource.LanguageMenu_Title, true, 5)
		{
			// Create our menu entries.
			_hasBackButton = true;
			_hasVolumeButtons = false;
			_lineHeightAdjustment = 2f;

			// This initial text is replaced in LoadContent by the current culture's description.
			_changeLanguageEntry = new MenuEntry(MenuResource.SettingsMenu_TutorialSetting);
			_changeLanguageEntry.Selected += ChangeLanguageMenuEntrySelected;
			MenuEntries.Add(_changeLanguageEntry);

			_resetDefaultsMenuEntry = new MenuEntry(MenuResource.SettingsMenu_RestoreDefault);
			_resetDefaultsMenuEntry.Selected += RestoreDefaultsMenuEntrySelected;
			MenuEntries.Add(_resetDefaultsMenuEntry);

			_positionTopMenuItem = Dashboard.menuItemTopLeft_SettingsMenuScreen;
		}

		public override void Initialize()
		{
			base.Initialize();
            cz.ConfigureForMenuUsage();
		}

		public override void LoadContent()
		{
			base.LoadContent();
			_localisationManager = ScreenManager.LocalisationManager;
			SetMenuEntryText();
		}

		public override void HandleInput(InputState input, GameTime gameTime)
		{
			ControllingPlayer = null;
			base.HandleInput(input, gameTime);
		}

		private void SetMenuEntryText()
		{
			string currentCultureDescription = _localisationManager.GetCurrentCultureSimpleDescription();
			_changeLanguageEntry.Text = currentCultureDescription;
		}
		private void ChangeLanguageMenuEntrySelected(object sender, EventArgs e)
		{
			// The cycle is en to de, de to ru, and ru back to en. Any other current code, for
			// example fr, matches no branch, keeps this initial value and switches to en.
			string newLanguage = "en";
			string currentLanguage = _localisationManager.GetCurrentCultureSimple();
			if (currentLanguage == "en")
			{	// cycle it round
				newLanguage = "de";
			}
			else if (currentLanguage == "de")
			{
				newLanguage = "ru";
			}
			else if (currentLanguage == "ru")
			{
				newLanguage = "en";
			}
			ChangeLanguage(newLanguage);
			SetMenuEntryText();
		}

		private void ChangeLanguage(string newCultureSimple)
		{
	        _localisationManager.ChangeLanguage(newCultureSimple);
			// After the culture switch, the whole stack is reloaded with new background, main,
			// help-and-options and language screens, with this language screen last. Their
			// constructors read their MenuResource text again.
			LoadingScreen.Load( ScreenManager, BackButtonBehaviour.LevelsMenuScreen, false, null, new BackgroundScreen(), new MainMenuScreen(), new HelpAndOptionsMenuScreen(), new LanguageMenuScreen() );
		}

		private void RestoreDefaultsMenuEntrySelected(object sender, EventArgs e)
		{
            MessageBoxScreen mb;
			// If the current language already equals the default, an OK-only box says so and
			// nothing changes. Otherwise an OK/Cancel box asks first, and only its Accepted event
			// triggers the reset.
			if (AllSettingsAreDefault())
			{
				mb = new MessageBoxScreen(MenuResource.SettingsMenu_MessageBox_RestoreDefaultsDone, MessageBoxButtons.OK, 580);
				ScreenManager.AddScreen(mb, PlayerIndex.One);
				return;				
			}

			mb = new MessageBoxScreen(MenuResource.SettingsMenu_MessageBox_RestoreDefaults, MessageBoxButtons.OKCancel, 580);
			mb.Accepted += OnRestoreDefaultsMessageBoxAccepted;
            ScreenManager.AddScreen(mb, PlayerIndex.One);
		}

		private void OnRestoreDefaultsMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
		{
			_isDefaultSettingRestored = true;
			// The default culture name goes through the same ChangeLanguage path as cycling, so
			// the screen stack is rebuilt here too.
			string newLanguage = _localisationManager.GetDefaultCultureSimpleName();
			ChangeLanguage(newLanguage);
			SetMenuEntryText();
		}

		private bool AllSettingsAreDefault()
		{
			// Language is the only setting compared, so this returns true exactly when the current
			// and default simple culture names match.
			var currentLanguage = _localisationManager.GetCurrentCultureSimple();
			var defaultLanguage = _localisationManager.GetDefaultCultureSimpleName();
			if (currentLanguage == defaultLanguage)
				return true;

			return false;
		}

        /// <summary>
        /// UnloadContent will be called once, right before the element is unloaded. This is the place to unload
        /// content that was loaded specifically for the menu. Most menu content should already be loaded.
        /// </summary>
        public override void UnloadContent()
        {
            Dispose();
            base.UnloadContent();
        }

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}

		// Draws the menu.
		public override void Draw(GameTime gameTime)
		{
			SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
			SpriteFont menuFont = ScreenManager.SpriteFonts.MenuSpriteFont;

			// There is no title - this is a complex menu
			Color color = Dashboard.MenuEntryNotSelected * TransitionAlpha; // make work with trial background

			base.Draw(gameTime);
            
            // The back button gets its own sprite batch with the HUD matrix, drawn after the base
            // menu so it appears on top.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);
			DrawBackButton(gameTime);
			spriteBatch.End();
        }
	}
}
