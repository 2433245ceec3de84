/*
 * Shows a settings menu with three parts: a tutorial-frequency entry that advances
 * TutorialViewFrequency on each selection, a restore-defaults action, and effects and music volume
 * controls. The controls' positions are fixed at construction from the current culture. The
 * constructor fills the base class's volume layout fields from static helpers. Each helper picks a
 * German or an English coordinate set from the first two letters of
 * LocalisationManager.CultureSimple. SetMenuEntryText rebuilds the labels from TutorialManager
 * state on load, after each tutorial change and after a restore. Restoring goes through a
 * MessageBoxScreen whose Accepted handler writes the defaults back to the shared managers.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GP
{
    #region SettingsMenuScreen

    internal class SettingsMenuScreen : MenuScreen
    {
        MenuEntry _tutorialViewEntry;
        MenuEntry _resetDefaultsMenuEntry;
        LevelRepository _levelRepository;
        /// <summary>
        /// Set to true by OnRestoreDefaultsMessageBoxAccepted once the default values have been
        /// written.
        /// </summary>
        bool _isDefaultSettingRestored;

        public SettingsMenuScreen() : 
            base(GP.Localisation.MenuResource.SettingsMenu_Title, true, 6)
        {
            // Settings are applied immediately, so only a back button is needed.
            _hasBackButton = true;

            // flag that we have volume changing buttons
            _hasVolumeButtons = true;
            // Each helper reads the culture once, here. A culture change made later does not move
            // the volume controls on a screen that already exists.
            _volumeEffectsTextPos = GetVolumeEffectsTextPos();
            _effectsSoundIconPos = GetEffectsSoundIconPos();
            _volumeEffectsValuePos = GetVolumeEffectsValuePos();
            _volumeEffectsPercentSignPos = GetVolumeEffectsPercentSignPos();
            _volumeButtonEffectsMinusPos = GetVolumeButtonEffectsMinusPos();
            _volumeButtonEffectsPlusPos = GetVolumeButtonEffectsPlusPos();
            
            _volumeMusicTextPos = GetVolumeMusicTextPos();
            _musicSoundIconPos = GetMusicSoundIconPos();
            _volumeMusicValuePos = GetVolumeMusicValuePos();
            _volumeMusicPercentSignPos = GetVolumeMusicPercentSignPos();
            _volumeButtonMusicMinusPos = GetVolumeButtonMusicMinusPos();
            _volumeButtonMusicPlusPos = GetVolumeButtonMusicPlusPos();

            this._lineHeightAdjustment = 2;

            // Create entries
            _tutorialViewEntry = new MenuEntry(GP.Localisation.MenuResource.SettingsMenu_TutorialSetting);
            _tutorialViewEntry.Selected += TutorialViewEntrySelected;
            
            MenuEntries.Add(_tutorialViewEntry);

            _resetDefaultsMenuEntry = new MenuEntry(GP.Localisation.MenuResource.SettingsMenu_RestoreDefaults);
            _resetDefaultsMenuEntry.Selected += RestoreDefaultsMenuEntrySelected;

            _positionTopMenuItem = Dashboard.menuItemTopLeft_SettingsMenuScreen;
        }

        /// <summary>
        /// Initialize protected or virtual properties here. Base is no-op.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            cz.ConfigureForMenuUsage();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // SetMenuEntryText runs on load, so the tutorial label shows the current frequency as
            // soon as the screen appears.
            _levelRepository = ScreenManager.LevelRepository;
            SetMenuEntryText();

        }

        public override void HandleInput(InputState input, GameTime gameTime)
        {
            // since a binded menu, no ControllingPlayer
            ControllingPlayer = null;

            // handle super
            base.HandleInput(input, gameTime);
        }

        private void SetMenuEntryText()
        {
            // Starts from the unknown label. The entry keeps this label when the frequency is none
            // of OnceOnly, Always or Never.
            string unknownString = GP.Localisation.MenuResource.SettingsMenu_TutorialSettingUnknown;
            
            if (_screenManager.TutorialManager.TutorialViewFrequency == TutorialViewFrequency.OnceOnly)
            {
                unknownString = GP.Localisation.MenuResource.SettingsMenu_TutorialSettingOnceOnly;
                // Each matching branch also logs the frequency to Flurry. An event is therefore
                // sent every time the label is rebuilt, including on load and after a restore.
                FlurryEvents.ParamEvent("Menu - Settings Menu", "Tutorial View", "Once Only");
            }
            else if (_screenManager.TutorialManager.TutorialViewFrequency == TutorialViewFrequency.Always)
            {
                unknownString = GP.Localisation.MenuResource.SettingsMenu_TutorialSettingAlways;
                FlurryEvents.ParamEvent("Menu - Settings Menu", "Tutorial View", "Always");
            }
            else if (_screenManager.TutorialManager.TutorialViewFrequency == TutorialViewFrequency.Never)
            {
                unknownString = GP.Localisation.MenuResource.SettingsMenu_TutorialSettingNever;
                FlurryEvents.ParamEvent("Menu - Settings Menu", "Tutorial View", "Never");
            }

            // The tutorial label is the setting title, a space and the frequency word. For
            // example, with Always set it reads the title followed by the Always resource.
            this._tutorialViewEntry.Text = GP.Localisation.MenuResource.SettingsMenu_TutorialSetting + " " + unknownString;
            this._resetDefaultsMenuEntry.Text = GP.Localisation.MenuResource.SettingsMenu_RestoreDefaults;
        }

        private void RestoreDefaultsMenuEntrySelected(object sender, EventArgs e)
        {
            MessageBoxScreen messageBox;
            // When every setting already matches the defaults, the box offers only OK. Otherwise
            // it offers OK and Cancel. Both boxes use the same Accepted handler, so accepting the
            // OK-only box writes the same default values again.
            if (this.AllSettingsAreDefault())
            {
                messageBox = new MessageBoxScreen(GP.Localisation.MenuResource.SettingsMenu_MessageBox_RestoreDefaultsDone, MessageBoxButtons.OK, 580);
                messageBox.Accepted += new EventHandler<PlayerIndexEventArgs>(OnRestoreDefaultsMessageBoxAccepted);
                this.ScreenManager.AddScreen(messageBox, 0);
            }
            else
            {
                messageBox = new MessageBoxScreen(GP.Localisation.MenuResource.SettingsMenu_MessageBox_RestoreDefaults, MessageBoxButtons.OKCancel, 580);
                messageBox.Accepted += new EventHandler<PlayerIndexEventArgs>(OnRestoreDefaultsMessageBoxAccepted);
                this.ScreenManager.AddScreen(messageBox, 0);
            }
            
        }

        // accepted
        private void OnRestoreDefaultsMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // The Flurry event is logged before the values change, once for each accepted box.
            FlurryEvents.ParamEvent("Menu - Settings Menu", "Restore Defaults", "Restore Defaults");

            _isDefaultSettingRestored = true;            
            // These three values must match the ones AllSettingsAreDefault compares against:
            // effects 90, music 60 and OnceOnly. If they drifted apart, the OK-only box could be
            // shown for settings that differ from what a restore writes.
            this._audioManager.EffectsVolume = 90;
            this._musicManager.MusicVolumePercent = 60;
            this._screenManager.TutorialManager.TutorialViewFrequency = TutorialViewFrequency.OnceOnly;
            // The label is rebuilt so the tutorial entry shows the OnceOnly word at once.
            SetMenuEntryText();
        }

        private bool AllSettingsAreDefault()
        {
            // All three conditions must hold. For example, effects 90, music 59 and OnceOnly
            // returns false, so the OKCancel box is shown.
            if (this._audioManager.EffectsVolume == 90 &&
                this._musicManager.MusicVolumePercent == 60 &&
                this._screenManager.TutorialManager.TutorialViewFrequency == TutorialViewFrequency.OnceOnly)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void TutorialViewEntrySelected(object sender, EventArgs e)
        {
            TutorialManager tm = _screenManager.TutorialManager;
            TutorialViewFrequency tvf = tm.TutorialViewFrequency;
            // Casts the current value to int, adds one and casts back, so the frequency becomes
            // the enum member whose value is one higher. SetMenuEntryText shows the unknown label
            // for any result that matches none of OnceOnly, Always or Never.
            tm.TutorialViewFrequency = (TutorialViewFrequency)((int)tvf + 1);
            SetMenuEntryText();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void UnloadContent()
        {
            // Dispose runs before the base unload, the same order the leaderboard and splash
            // screens use.
            this.Dispose();
            base.UnloadContent();
        }


        /// <summary>
        /// Updates the settings screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the settings screen over the top of the background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = this.ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            
            Color col = Dashboard.MenuEntryNotSelected * TransitionAlpha;

            // do base since all behind us should be shown
            base.Draw(gameTime);

            // The back button is drawn in its own batch after base.Draw, with cz.CameraMatrixHUD
            // as the transform, so it sits above everything the base screen drew.
            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);
            
            // draw back button
            this.DrawBackButton(gameTime);
            
            sb.End();
        }

        /// <summary>
        /// English layout. It is also used for every culture whose name does not start with "de".
        /// </summary>
        readonly static Vector2 topLeft_VolumeEffectsTextPos_EN = new Vector2(550f, 310f);
        readonly static Vector2 topLeft_EffectsSoundIconPos_EN = new Vector2(560f, 320f);
        readonly static Vector2 topLeft_VolumeEffectsValuePos_EN = new Vector2(770f, 310);
        readonly static Vector2 topLeft_VolumeEffectsPercentSignPos_EN = new Vector2(815f, 310f);
        /// <summary>
        /// Button rectangles are 50 wide and 60 high. The minus button is at x 655 and the plus
        /// button at x 890, in both rows and both cultures.
        /// </summary>
        readonly static Rectangle destRect_VolumeButtonEffectsMinusPos_EN = new Rectangle(655, 322, 50, 60);
        readonly static Rectangle destRect_VolumeButtonEffectsPlusPos_EN = new Rectangle(890, 322, 50, 60);

        readonly static Vector2 topLeft_VolumeMusicTextPos_EN = new Vector2(550f, 481f);
        readonly static Vector2 topLeft_MusicSoundIconPos_EN = new Vector2(560f, 491f);
        readonly static Vector2 topLeft_VolumeMusicValuePos_EN = new Vector2(770f, 481f);
        readonly static Vector2 topLeft_VolumeMusicPercentSignPos_EN = new Vector2(815f, 481f);
        readonly static Rectangle destRect_VolumeButtonMusicMinusPos_EN = new Rectangle(655, 497, 50, 60);
        readonly static Rectangle destRect_VolumeButtonMusicPlusPos_EN = new Rectangle(890, 497, 50, 60);
        
        /// <summary>
        /// The German effects row sits 100 units lower than the English one: 410 against 310 for
        /// the text, and 422 against 322 for the buttons. The German music row uses exactly the
        /// English music values.
        /// </summary>
        readonly static Vector2 topLeft_VolumeEffectsTextPos_DE = new Vector2(550f, 410f);
        readonly static Vector2 topLeft_EffectsSoundIconPos_DE = new Vector2(560f, 420f);
        readonly static Vector2 topLeft_VolumeEffectsValuePos_DE = new Vector2(770f, 410);
        readonly static Vector2 topLeft_VolumeEffectsPercentSignPos_DE = new Vector2(815f, 410f);
        readonly static Rectangle destRect_VolumeButtonEffectsMinusPos_DE = new Rectangle(655, 422, 50, 60);
        readonly static Rectangle destRect_VolumeButtonEffectsPlusPos_DE = new Rectangle(890, 422, 50, 60);

        readonly static Vector2 topLeft_VolumeMusicTextPos_DE = new Vector2(550f, 481f);
        readonly static Vector2 topLeft_MusicSoundIconPos_DE = new Vector2(560f, 491f);
        readonly static Vector2 topLeft_VolumeMusicValuePos_DE = new Vector2(770f, 481f);
        readonly static Vector2 topLeft_VolumeMusicPercentSignPos_DE = new Vector2(815f, 481f);
        readonly static Rectangle destRect_VolumeButtonMusicMinusPos_DE = new Rectangle(655, 497, 50, 60);
        readonly static Rectangle destRect_VolumeButtonMusicPlusPos_DE = new Rectangle(890, 497, 50, 60);

        /// <summary>
        /// CultureSimple must be at least two characters long, or Substring throws
        /// ArgumentOutOfRangeException; a null value throws NullReferenceException. For "de-DE" the
        /// prefix is "de" and the German position is returned. "en-GB" or "fr-FR" fall to the
        /// English position.
        /// </summary>
        static Vector2 GetVolumeEffectsTextPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {
                     
                case "de":
                    return topLeft_VolumeEffectsTextPos_DE;                    

                default:
                    return topLeft_VolumeEffectsTextPos_EN;
            }
        }

        /// <summary>
        /// Same culture rule as GetVolumeEffectsTextPos. The icon is 10 right and 10 down from the
        /// effects text in both layouts.
        /// </summary>
        static Vector2 GetEffectsSoundIconPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {
                
                case "de":
                    return topLeft_EffectsSoundIconPos_DE;                    

                default:
                    return topLeft_EffectsSoundIconPos_EN;
            }
        }

        /// <summary>
        /// The effects value and its percent sign share the text's y, at x 770 and 815, in both
        /// cultures.
        /// </summary>
        static Vector2 GetVolumeEffectsValuePos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {
               case "de":
                    return topLeft_VolumeEffectsValuePos_DE;                    

                default:
                    return topLeft_VolumeEffectsValuePos_EN;
            }  
        }

        static Vector2 GetVolumeEffectsPercentSignPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {
                case "de":
                    return topLeft_VolumeEffectsPercentSignPos_DE;                    

                default:
                    return topLeft_VolumeEffectsPercentSignPos_EN;
            }
        }

        /// <summary>
        /// The minus and plus buttons use the same culture switch. Only their y changes with
        /// culture: 322 for English, 422 for German.
        /// </summary>
        static Rectangle GetVolumeButtonEffectsMinusPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {
                
                case "de":
                    return destRect_VolumeButtonEffectsMinusPos_DE;                    

                default:
                    return destRect_VolumeButtonEffectsMinusPos_EN;
            } 
        }

        /// <summary>
        /// Same switch as the minus button, at x 890 instead of 655.
        /// </summary>
        static Rectangle GetVolumeButtonEffectsPlusPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {         
                
                case "de":
                    return destRect_VolumeButtonEffectsPlusPos_DE;                    

                default:
                    return destRect_VolumeButtonEffectsPlusPos_EN;
            }
        }

        /// <summary>
        /// Both branches of the music helpers return equal coordinates, so the music text stays at
        /// y 481 whatever the culture.
        /// </summary>
        static Vector2 GetVolumeMusicTextPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {             
                
                case "de":
                    return topLeft_VolumeMusicTextPos_DE;                    

                default:
                    return topLeft_VolumeMusicTextPos_EN;
            }
        }

        /// <summary>
        /// The music icon is 10 right and 10 down from the music text, as the effects icon is from
        /// its text.
        /// </summary>
        static Vector2 GetMusicSoundIconPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {             
                
                case "de":
                    return topLeft_MusicSoundIconPos_DE;                    

                default:
                    return topLeft_MusicSoundIconPos_EN;
            }
        }

        /// <summary>
        /// The music value and percent sign are at x 770 and 815, on the music text's y of 481.
        /// </summary>
        static Vector2 GetVolumeMusicValuePos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {
                case "de":
                    return topLeft_VolumeMusicValuePos_DE;                    

                default:
                    return topLeft_VolumeMusicValuePos_EN;
            }  
        }

        static Vector2 GetVolumeMusicPercentSignPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {
                case "de":
                    return topLeft_VolumeMusicPercentSignPos_DE;                    

                default:
                    return topLeft_VolumeMusicPercentSignPos_EN;
            }
        }

        /// <summary>
        /// Both music buttons are at y 497 in both cultures, 16 below the music text.
        /// </summary>
        static Rectangle GetVolumeButtonMusicMinusPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {
                
                case "de":
                    return destRect_VolumeButtonMusicMinusPos_DE;                    

                default:
                    return destRect_VolumeButtonMusicMinusPos_EN;
            } 
        }

        static Rectangle GetVolumeButtonMusicPlusPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch (culture.Substring(0,2))
            {         
                
                case "de":
                    return destRect_VolumeButtonMusicPlusPos_DE;                    

                default:
                    return destRect_VolumeButtonMusicPlusPos_EN;
            }
        }


    }
    #endregion

}
