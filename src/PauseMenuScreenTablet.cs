/*
 * Builds the pause overlay shown over a level: it darkens what is behind it and offers a Resume
 * text entry. When the screen type is GameplayScreen it also draws a "Targets" panel with silver,
 * gold and wipeout chests, ticks for targets already reached, and Retry, Level-select and Next
 * image buttons. The constructor takes HUD positions from per-language tables keyed on the first
 * two letters of the culture. LoadContent then reads the level's par and best scores, loads
 * textures and builds the buttons that Draw and HandleInput read. The screen manager's paused flag
 * is set in LoadContent and Update and cleared in UnloadContent, and the tombstone methods save
 * and restore only the title and screen type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using GP.Audio;
using GP.Localisation;
using System;
using System.Globalization;

namespace GP
{
    /// <summary>
    /// The pause screen
    /// </summary>
    public class PauseMenuScreen : MenuScreen
    {
        /// <summary>
        /// Decides the layout: only GameplayScreen turns on the three image buttons and the targets
        /// panel drawn in Draw.
        /// </summary>
        private PauseMenuScreenType _pauseMenuScreenType;
        private bool _toggleOverlaysAreOn;

        /// <summary>
        /// Level metadata, filled in LoadContent from the level repository and read by Draw; all
        /// stay at their defaults (false and 0) when there is no current level or the type is not
        /// GameplayScreen.
        /// </summary>
        private bool _levelmetaIsWipeoutable;
        private int _levelmetaGold;
        private int _levelmetaSilver;
        private int _levelmetaBronze;
        private int _levelmetaBestEver;

        /// <summary>
        /// Display strings built from the metadata in LoadContent; the numbers are formatted with
        /// the invariant culture, so digits look the same in every language.
        /// </summary>
        private string _levelmetaIsWipeoutableString;
        private string _levelmetaGoldString;
        private string _levelmetaSilverString;
        private string _levelmetaBronzeString;
        private string _levelmetaBestEverString;

        /// <summary>
        /// Parameterless form opens a gameplay pause with the default title; the chained
        /// constructor runs first and already does all the setup.
        /// </summary>
        public PauseMenuScreen() : this(PauseMenuResource.Title, PauseMenuScreenType.GameplayScreen)
        {
            _hasBackButton = false;
        }

        /// <summary>
        /// Plain text entry that LoadContent takes out of MenuEntries when skipping is impossible;
        /// because IndexOf returns -1 when it is absent, that removal does nothing if the entry was
        /// never added.
        /// </summary>
        private MenuEntry _skipLevelMenuEntry = new MenuEntry(GP.Localisation.PauseMenuResource.MenuOption_Skip);

        /// <summary>
        /// English HUD-space layout for the effects-volume row: text at (550,440), value 220 px to
        /// its right, and the minus/plus touch rectangles given as x, y, width, height (50 by 60 at
        /// x 655 and x 890).
        /// </summary>
        private static readonly Vector2 topLeft_GameplayVolumeEffectsTextPos_EN = new Vector2(550, 440);
        private static readonly Vector2 topLeft_GameplayEffectsSoundIconPos_EN = new Vector2(560, 450);
        private static readonly Vector2 topLeft_GameplayVolumeEffectsValuePos_EN = new Vector2(770, 440);
        private static readonly Vector2 topLeft_GameplayVolumeEffectsPercentSignPos_EN = new Vector2(815, 440);
        private static readonly Rectangle destRect_GameplayVolumeButtonEffectsMinusPos_EN = new Rectangle(655, 454, 50, 60);
        private static readonly Rectangle destRect_GameplayVolumeButtonEffectsPlusPos_EN = new Rectangle(890, 454, 50, 60);

        /// <summary>
        /// English music-volume row; its text sits only 15 px below the effects text (455 against
        /// 440).
        /// </summary>
        private static readonly Vector2 topLeft_GameplayVolumeMusicTextPos_EN = new Vector2(550, 455);
        private static readonly Vector2 topLeft_GameplayMusicSoundIconPos_EN = new Vector2(560, 455);
        private static readonly Vector2 topLeft_GameplayVolumeMusicValuePos_EN = new Vector2(770, 455);
        private static readonly Vector2 topLeft_GameplayVolumeMusicPercentSignPos_EN = new Vector2(815, 455);
        private static readonly Rectangle destRect_GameplayVolumeButtonMusicMinusPos_EN = new Rectangle(655, 474, 50, 60);
        private static readonly Rectangle destRect_GameplayVolumeButtonMusicPlusPos_EN = new Rectangle(890, 474, 50, 60);

        /// <summary>
        /// Three 120 by 90 buttons on one row at y 560; the x values 440, 580 and 720 leave a 20 px
        /// gap between them (440 + 120 = 560, and the next starts at 580).
        /// </summary>
        private static readonly Rectangle destRect_RetryButtonPos_EN = new Rectangle(440, 560, 120, 90);
        private static readonly Rectangle destRect_LevelSelectButtonPos_EN = new Rectangle(580, 560, 120, 90);
        private static readonly Rectangle destRect_SkipButtonPos_EN = new Rectangle(720, 560, 120, 90);

        /// <summary>
        /// German layout spreads the two volume rows further apart: effects move up 25 px (440 to
        /// 415) and music down 25 px (455 to 480), with their buttons moved by the same amounts.
        /// </summary>
        private static readonly Vector2 topLeft_GameplayVolumeEffectsTextPos_DE = new Vector2(550, 415);
        private static readonly Vector2 topLeft_GameplayEffectsSoundIconPos_DE = new Vector2(560, 425);
        private static readonly Vector2 topLeft_GameplayVolumeEffectsValuePos_DE = new Vector2(770, 415);
        private static readonly Vector2 topLeft_GameplayVolumeEffectsPercentSignPos_DE = new Vector2(815, 415);
        private static readonly Rectangle destRect_GameplayVolumeButtonEffectsMinusPos_DE = new Rectangle(655, 429, 50, 60);
        private static readonly Rectangle destRect_GameplayVolumeButtonEffectsPlusPos_DE = new Rectangle(890, 429, 50, 60);

        private static readonly Vector2 topLeft_GameplayVolumeMusicTextPos_DE = new Vector2(550, 480);
        private static readonly Vector2 topLeft_GameplayMusicSoundIconPos_DE = new Vector2(560, 490);
        private static readonly Vector2 topLeft_GameplayVolumeMusicValuePos_DE = new Vector2(770, 480);
        private static readonly Vector2 topLeft_GameplayVolumeMusicPercentSignPos_DE = new Vector2(815, 480);
        private static readonly Rectangle destRect_GameplayVolumeButtonMusicMinusPos_DE = new Rectangle(655, 499, 50, 60);
        private static readonly Rectangle destRect_GameplayVolumeButtonMusicPlusPos_DE = new Rectangle(890, 499, 50, 60);

        /// <summary>
        /// Picks a language table from the first two characters of
        /// LocalisationManager.CultureSimple, so "de-DE" gives "de" and the German position, while
        /// any other language such as "fr" falls back to English. Substring(0, 2) needs the culture
        /// string to be at least two characters long. The other volume getters below follow the
        /// same switch.
        /// </summary>
        internal static Vector2 GetVolumeEffectsTextPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return topLeft_GameplayVolumeEffectsTextPos_EN;

                case "de":
                    return topLeft_GameplayVolumeEffectsTextPos_DE;

                default:
                    return topLeft_GameplayVolumeEffectsTextPos_EN;
            }
        }

        internal static Vector2 GetEffectsSoundIconPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return topLeft_GameplayEffectsSoundIconPos_EN;

                case "de":
                    return topLeft_GameplayEffectsSoundIconPos_DE;

                default:
                    return topLeft_GameplayEffectsSoundIconPos_EN;
            }
        }

        internal static Vector2 GetVolumeEffectsValuePos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return topLeft_GameplayVolumeEffectsValuePos_EN;

                case "de":
                    return topLeft_GameplayVolumeEffectsValuePos_DE;

                default:
                    return topLeft_GameplayVolumeEffectsValuePos_EN;
            }
        }

        #region musicvolume as well
        /// <summary>
        /// Music-row getters; they switch on the language exactly as the effects getters do.
        /// </summary>
        internal static Vector2 GetVolumeMusicTextPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return topLeft_GameplayVolumeMusicTextPos_EN;

                case "de":
                    return topLeft_GameplayVolumeMusicTextPos_DE;

                default:
                    return topLeft_GameplayVolumeMusicTextPos_EN;
            }
        }

        internal static Vector2 GetMusicSoundIconPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return topLeft_GameplayMusicSoundIconPos_EN;

                case "de":
                    return topLeft_GameplayMusicSoundIconPos_DE;

                default:
                    return topLeft_GameplayMusicSoundIconPos_EN;
            }
        }

        internal static Vector2 GetVolumeMusicValuePos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return topLeft_GameplayVolumeMusicValuePos_EN;

                case "de":
                    return topLeft_GameplayVolumeMusicValuePos_DE;

                default:
                    return topLeft_GameplayVolumeMusicValuePos_EN;
            }
        }

        internal static Vector2 GetVolumeMusicPercentSignPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return topLeft_GameplayVolumeMusicPercentSignPos_EN;

                case "de":
                    return topLeft_GameplayVolumeMusicPercentSignPos_DE;

                default:
                    return topLeft_GameplayVolumeMusicPercentSignPos_EN;
            }
        }

        internal static Rectangle GetVolumeButtonMusicMinusPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return destRect_GameplayVolumeButtonMusicMinusPos_EN;

                case "de":
                    return destRect_GameplayVolumeButtonMusicMinusPos_DE;

                default:
                    return destRect_GameplayVolumeButtonMusicMinusPos_EN;
            }
        }

        internal static Rectangle GetVolumeButtonMusicPlusPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return destRect_GameplayVolumeButtonMusicPlusPos_EN;

                case "de":
                    return destRect_GameplayVolumeButtonMusicPlusPos_DE;

                default:
                    return destRect_GameplayVolumeButtonMusicPlusPos_EN;
            }
        }
        #endregion
        internal static Vector2 GetVolumeEffectsPercentSignPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return topLeft_GameplayVolumeEffectsPercentSignPos_EN;

                case "de":
                    return topLeft_GameplayVolumeEffectsPercentSignPos_DE;

                default:
                    return topLeft_GameplayVolumeEffectsPercentSignPos_EN;
            }
        }

        public static Rectangle GetVolumeButtonEffectsMinusPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return destRect_GameplayVolumeButtonEffectsMinusPos_EN;

                case "de":
                    return destRect_GameplayVolumeButtonEffectsMinusPos_DE;

                default:
                    return destRect_GameplayVolumeButtonEffectsMinusPos_EN;
            }
        }

        public static Rectangle GetVolumeButtonEffectsPlusPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    return destRect_GameplayVolumeButtonEffectsPlusPos_EN;

                case "de":
                    return destRect_GameplayVolumeButtonEffectsPlusPos_DE;

                default:
                    return destRect_GameplayVolumeButtonEffectsPlusPos_EN;
            }
        }

        /// <summary>
        /// Retry button textures and entry, created in LoadButtons only while _hasRetryButton is
        /// true; Draw and HandleInput test the flag before touching the entry.
        /// </summary>
        private Texture2D _retryButtonUpTexture;
        private Texture2D _retryButtonDownTexture;
        private MenuEntry _retryButtonMenuEntry;
        private bool _hasRetryButton = false;

        /// <summary>
        /// Set true by the constructor for GameplayScreen only; LoadButtons may clear
        /// _hasSkipButton again, which also keeps Draw and HandleInput away from a skip entry that
        /// was never built.
        /// </summary>
        private bool _hasLevelSelectButton = false;
        private bool _hasSkipButton = false;

        /// <summary>
        /// Rectangles fixed once in the constructor and passed to the button MenuEntry constructors
        /// in LoadButtons.
        /// </summary>
        private Rectangle _retryButtonPos;
        private Rectangle _levelSelectButtonPos;
        private Rectangle _skipButtonPos;

        /// <summary>
        /// The three button-position getters have the same culture switch, but every branch, for
        /// every language and screen type, returns the shared EN rectangle.
        /// </summary>
        internal static Rectangle GetRetryButtonPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    if (pauseScreenType == PauseMenuScreenType.GameplayScreen)
                        return destRect_RetryButtonPos_EN;
                    else
                        return destRect_RetryButtonPos_EN;

                case "de":
                    if (pauseScreenType == PauseMenuScreenType.GameplayScreen)
                        return destRect_RetryButtonPos_EN;
                    else
                        return destRect_RetryButtonPos_EN;

                default:
                    if (pauseScreenType == PauseMenuScreenType.GameplayScreen)
                        return destRect_RetryButtonPos_EN;
                    else
                        return destRect_RetryButtonPos_EN;
            }
        }

        internal static Rectangle GetLevelSelectButtonPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    if (pauseScreenType == PauseMenuScreenType.GameplayScreen)
                        return destRect_LevelSelectButtonPos_EN;
                    else
                        return destRect_LevelSelectButtonPos_EN;

                case "de":
                    if (pauseScreenType == PauseMenuScreenType.GameplayScreen)
                        return destRect_LevelSelectButtonPos_EN;
                    else
                        return destRect_LevelSelectButtonPos_EN;

                default:
                    if (pauseScreenType == PauseMenuScreenType.GameplayScreen)
                        return destRect_LevelSelectButtonPos_EN;
                    else
                        return destRect_LevelSelectButtonPos_EN;
            }
        }

        internal static Rectangle GetSkipButtonPos(PauseMenuScreenType pauseScreenType)
        {
            string culture = LocalisationManager.CultureSimple;

            string lang = culture.Substring(0, 2);
            switch (lang)
            {
                case "en":
                    if (pauseScreenType == PauseMenuScreenType.GameplayScreen)
                        return destRect_SkipButtonPos_EN;
                    else
                        return destRect_SkipButtonPos_EN;

                case "de":
                    if (pauseScreenType == PauseMenuScreenType.GameplayScreen)
                        return destRect_SkipButtonPos_EN;
                    else
                        return destRect_SkipButtonPos_EN;

                default:
                    if (pauseScreenType == PauseMenuScreenType.GameplayScreen)
                        return destRect_SkipButtonPos_EN;
                    else
                        return destRect_SkipButtonPos_EN;
            }
        }

        /// <summary>
        /// Button textures and entries for Level-select and Next, built the same way as Retry in
        /// LoadButtons.
        /// </summary>
        private Texture2D _levelSelectButtonUpTexture;
        private Texture2D _levelSelectButtonDownTexture;
        private MenuEntry _levelSelectButtonMenuEntry;

        private Texture2D _skipButtonUpTexture;
        private Texture2D _skipButtonDownTexture;
        private MenuEntry _skipButtonMenuEntry;

        /// <summary>
        /// Chest, star and tick textures loaded in LoadContent; each origin is set to the texture
        /// centre, so the positions below mark sprite centres.
        /// </summary>
        private Texture2D _silverChestTexture;
        private Texture2D _goldChestTexture;
        private Texture2D _openChestTexture;
        private Texture2D _starTexture;

        /// <summary>
        /// Centres of the panel sprites, computed by PositionEntries relative to the top menu item.
        /// </summary>
        Vector2 _positionSilver;
        Vector2 _positionSilverText;
        Vector2 _positionGold;
        Vector2 _positionGoldText;
        Vector2 _positionEmptyChest;
        Vector2 _positionStar;

        Vector2 _silverChestOrigin;
        Vector2 _goldChestOrigin;
        Vector2 _openChestOrigin;
        Vector2 _starOrigin;

        /// <summary>
        /// _checkPos is reused for each tick in Draw, moved to 45 px right of and 20 px above the
        /// centre of the chest it marks.
        /// </summary>
        private Texture2D _checkYesTexture;
        private Texture2D _checkNoTexture;
        Vector2 _checkOrigin;
        Vector2 _checkPos;

        /// <summary>
        /// Level number cached in LoadContent; Draw passes it to GetLevelWipeoutStatus.
        /// </summary>
        int _currentLevel = 0;

        /// <summary>
        /// Extra downward shift for the chest row, added in PositionEntries.
        /// </summary>
        const int _yAdjust = 120;
        const int _yAdjustEffects = 50;
        /// <summary>
        /// Takes the title and type, turns off the base back and volume buttons, enables the three
        /// image buttons only for a gameplay pause, and resolves all positions from the culture
        /// that is current at construction time.
        /// </summary>
        public PauseMenuScreen(string pauseMenuTitle, PauseMenuScreenType pauseMenuScreenType) : base(pauseMenuTitle, false)
        {
            _pauseMenuScreenType = pauseMenuScreenType;
            _hasBackButton = false;
            _hasVolumeButtons = false;
            if (_pauseMenuScreenType == PauseMenuScreenType.GameplayScreen)
            {
                _hasRetryButton = true;
                _hasLevelSelectButton = true;
                _hasSkipButton = true;
            }

            // Volume rows are laid out even though _hasVolumeButtons is false, so base-class
            // fields are never left unset.
            LayoutVolumeEntries();

            _retryButtonPos = GetRetryButtonPos(_pauseMenuScreenType);
            _levelSelectButtonPos = GetLevelSelectButtonPos(_pauseMenuScreenType);
            _skipButtonPos = GetSkipButtonPos(_pauseMenuScreenType);
            // Interim value; Initialize overwrites _lineHeightAdjustment with -8 or 1 depending on
            // the screen type.
            _lineHeightAdjustment = 3f;
        }

        /// <summary>
        /// Copies every volume-row position from the culture getters into the base-class fields;
        /// Resurrect calls it again so a restored screen uses the culture current at that time.
        /// </summary>
        private void LayoutVolumeEntries()
        {
            _volumeEffectsTextPos = GetVolumeEffectsTextPos(_pauseMenuScreenType);
            _effectsSoundIconPos = GetEffectsSoundIconPos(_pauseMenuScreenType);
            _volumeEffectsValuePos = GetVolumeEffectsValuePos(_pauseMenuScreenType);
            _volumeEffectsPercentSignPos = GetVolumeEffectsPercentSignPos(_pauseMenuScreenType);
            _volumeButtonEffectsMinusPos = GetVolumeButtonEffectsMinusPos(_pauseMenuScreenType);
            _volumeButtonEffectsPlusPos = GetVolumeButtonEffectsPlusPos(_pauseMenuScreenType);

            _volumeMusicTextPos = GetVolumeMusicTextPos(_pauseMenuScreenType);
            _musicSoundIconPos = GetMusicSoundIconPos(_pauseMenuScreenType);
            _volumeMusicValuePos = GetVolumeMusicValuePos(_pauseMenuScreenType);
            _volumeMusicPercentSignPos = GetVolumeMusicPercentSignPos(_pauseMenuScreenType);
            _volumeButtonMusicMinusPos = GetVolumeButtonMusicMinusPos(_pauseMenuScreenType);
            _volumeButtonMusicPlusPos = GetVolumeButtonMusicPlusPos(_pauseMenuScreenType);
        }

        /// <summary>
        /// Initializes instance of PauseMenuScreen
        /// </summary>
        public override void Initialize()
        {
            // Call base method
            base.Initialize();

            // Runs after base.Initialize, so this per-type line spacing replaces the constructor's
            // 3f.
            if (_pauseMenuScreenType == PauseMenuScreenType.GameplayScreen)
            {
                _lineHeightAdjustment = -8f;
            }
            else
            {
                _lineHeightAdjustment = 1.0f;
            }

            // Set pop up flag (so that menu transition will be different)
            this.IsPopup = true;

            // Create a new menu entry for "Resume" option
            MenuEntry resumeSiteMenuEntry =
                new MenuEntry(PauseMenuResource.MenuOption_Resume);

            // Hook up menu event handler
            resumeSiteMenuEntry.Selected +=
                new EventHandler<PlayerIndexEventArgs>(ResumeSiteMenuEntrySelected);

            // Add all menu items
            MenuEntries.Add(resumeSiteMenuEntry);

            // Chest positions depend on _positionTopMenuItem, which is set at the start of
            // PositionEntries, so this call comes last.
            PositionEntries();
        }

        /// <summary>
        /// Lays the chests out in a row: gold under the top menu item at the targets Y plus 80 plus
        /// _yAdjust, silver 200 px left, the open chest 200 px right, and labels 78 px lower. For
        /// example, a targets Y of 200 puts the chests at Y 400 and their labels at 478.
        /// </summary>
        private void PositionEntries()
        {
            _positionTopMenuItem = Dashboard.menuItemTopLeft_PauseMenuScreen;

            _positionGold = new Vector2(_positionTopMenuItem.X, Dashboard.menuItemTopLeft_PauseMenuScreenTargets.Y + 80 + _yAdjust);
            _positionGoldText = new Vector2(_positionGold.X, _positionGold.Y + 78);

            _positionSilver = new Vector2(_positionGold.X - 200, _positionGold.Y);
            _positionSilverText = new Vector2(_positionSilver.X, _positionSilver.Y + 78);

            _positionEmptyChest = new Vector2(_positionGold.X + 200, _positionGold.Y);

            // The star shares the open chest's centre, so it is drawn over it.
            _positionStar = new Vector2(_positionEmptyChest.X, _positionEmptyChest.Y - 0);
        }

        /// <summary>
        /// Resume site menu entry
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">Event arguments</param>
        private void ResumeSiteMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Resume goes through the same OnCancel path as a cancel input.
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Reports true when the level status is Playing, and also when no gameplay screen is
        /// found, because the status starts as Playing and is only replaced from an existing
        /// screen.
        /// </summary>
        private bool IsGameplayDataGoingToBeLost()
        {
            LevelStatus levelStatus = LevelStatus.Playing;

            GameplayScreen gameplayScreen = this.ScreenManager.GetGameplayScreen();

            if (gameplayScreen != null)
            {
                levelStatus = gameplayScreen.LevelStatus;
            }

            if (levelStatus == LevelStatus.Playing)
                return true;

            return false;
        }

        private void MusicVolumeMenuEntrySelected(object sender, EventArgs e)
        {
            // Raises the music volume by 10 percentage points on each selection.
            _musicManager.MusicVolumePercent += 10;
            SetMenuEntryText();
        }

        private void EffectsVolumeMenuEntrySelected(object sender, EventArgs e)
        {
            // Raises the effects volume by 10 and plays an explosion so the player hears the new
            // level at once.
            _audioManager.EffectsVolume += 10;
            _audioManager.PlaySound(SoundItemID.Explosion, 1.0f, 0.0f, 0.0f);
            SetMenuEntryText();
        }

        private void SetMenuEntryText()
        {
        }

        /// <summary>
        /// In trial mode a target level above 11 shows the upsell instead (current level 11 gives
        /// next 12, so upsell); otherwise it skips straight away without a prompt.
        /// </summary>
        private void SkipLevelMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            int nextLevelNo = GetNextLevel();

            if (this.ScreenManager.GamerManager.IsTrialMode && nextLevelNo > 11)
            {
                ScreenManager.GamerManager.TrialModeExpiredPopupUpsellDisplay(e.PlayerIndex);
            }
            else
            {
                ConfirmSkipLevelMessageBoxAccepted(sender, e);
            }
        }

        /// <summary>
        /// Reports the skipped level as failed, then loads the next level's GameplayScreen, with
        /// LevelsMenuScreen as the back behaviour.
        /// </summary>
        private void ConfirmSkipLevelMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            int nextLevelNo = GetNextLevel();

            FlurryEvents.Handle_Level_TimerEnd("Failed - Skipped", "Failed");

            LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.LevelsMenuScreen, false, e.PlayerIndex,
                            new GameplayScreen(nextLevelNo));
        }

        /// <summary>
        /// Works out the level after the current one, wrapping to 1. With 40 levels, level 5 gives
        /// 6 and level 40 gives 1; with no current level it also gives 1.
        /// </summary>
        private int GetNextLevel()
        {
            int nextLevelNo = 1;

            if (this.ScreenManager.LevelRepository.CurrentLevelNumber.HasValue)
            {
                int thisLevelNo = this.ScreenManager.LevelRepository.CurrentLevelNumber.Value;
                if (thisLevelNo < this.ScreenManager.LevelRepository.LevelCount)
                {
                    nextLevelNo = thisLevelNo + 1;
                }
            }

            return nextLevelNo;
        }

        /// <summary>
        /// Quit level menu entry event handler
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Player index event argument.</param>
        private void QuitLevelMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ConfirmQuitLevelMessageBoxAccepted(sender, e);
            FlurryEvents.Handle_Level_TimerEnd("Failed - Quit", "Failed");
        }

        /// <summary>
        /// Event handler for when the players confirms they wish to quit the level
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Player index arguments.</param>
        private void ConfirmQuitLevelMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            FlurryEvents.Handle_Level_TimerEnd("Failed - Quit", "Failed");

            // Replaces the screen stack with background, main menu and level list, in that order;
            // the player index is null here.
            LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.Pause, false, null,
                                new BackgroundScreen(),
                                new MainMenuScreen(),
                                new LevelsMenuScreen());
        }

        /// <summary>
        /// Restart level menu entry event handler
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Player index event argument.</param>
        void RestartLevelMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ConfirmRestartLevelMessageBoxAccepted(sender, e);
        }

        /// <summary>
        /// Event handler for when the players confirms they wish to restart the level
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Player index arguments.</param>
        private void ConfirmRestartLevelMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            FlurryEvents.Handle_Level_TimerEnd("Failed - Restart", "Failed");

            if (this.ScreenManager.LevelRepository.CurrentLevelNumber.HasValue)
            {
                int thisLevelNo = this.ScreenManager.LevelRepository.CurrentLevelNumber.Value;
                LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.Pause, false, e.PlayerIndex,
                                new GameplayScreen(thisLevelNo, false));
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Darkens the screen behind to at most about two thirds black, fading in step with the
            // transition.
            this.ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 0.666f);

            // Draw base
            base.Draw(gameTime);

            Vector2 rightMargin = _positionTopMenuItem;
            // Squaring the transition position eases the slide: at 0.5 the offset is 0.25, which
            // is 64 px left when transitioning off (0.25 x 256) or 128 px right otherwise (0.25 x
            // 512).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            float transitionOffsetText;
            if (ScreenState == ScreenState.TransitionOff)
            {
                transitionOffsetText = transitionOffset * 256 * -1;
                rightMargin.X -= transitionOffset * 256;
            }
            else
            {
                transitionOffsetText = transitionOffset * 512;
                rightMargin.X += transitionOffset * 512;
            }

            // The targets panel and image buttons exist only on a gameplay pause; other types draw
            // just the base menu.
            if (_pauseMenuScreenType == PauseMenuScreenType.GameplayScreen)
            {
                SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
                SpriteFont fontMenu = this.ScreenManager.SpriteFonts.MenuSpriteFont;
                SpriteFont fontMenuKidzpace = this.ScreenManager.SpriteFonts.MenuSpriteFontKidzpace;
                Color tintColor = Color.LightBlue * TransitionAlpha;
                Texture2D textureToDraw = null;

                // With Deferred sorting the layer depths passed below do not change the order, so
                // sprites stack in call order: each tick is drawn after its chest and therefore
                // appears on top.
                spriteBatch.Begin(SpriteSortMode.Deferred,
                                BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);
                #region Draw Silver Chest
                spriteBatch.Draw(_silverChestTexture, _positionSilver, null, Color.White * TransitionAlpha, 0.0f,
                                    _silverChestOrigin, 0.7f, SpriteEffects.None, 0.002f);

                Vector2 stringSize = fontMenuKidzpace.MeasureString(_levelmetaSilverString);
                spriteBatch.DrawString(fontMenuKidzpace, _levelmetaSilverString, _positionSilverText, tintColor, 0,
                                            new Vector2(stringSize.X / 2, stringSize.Y / 2), 0.84f, SpriteEffects.None,
                                            0.001f);

                float checkScale = 1.3f;

                _checkPos.X = _positionSilver.X + 45;
                _checkPos.Y = _positionSilver.Y - 20;

                // A tick shows once the best score ever reaches the target. For example, best 1200
                // with silver 1000 and gold 1500 ticks silver only.
                if (_levelmetaBestEver >= _levelmetaSilver)
                {
                    textureToDraw = _checkYesTexture;
                    spriteBatch.Draw(textureToDraw, _checkPos, null, Color.White * TransitionAlpha, 0.0f,
                                        _checkOrigin, checkScale, SpriteEffects.None, 0.0f);
                }
                #endregion
                #region Draw Gold Chest
                spriteBatch.Draw(_goldChestTexture, _positionGold, null, Color.White * TransitionAlpha, 0.0f,
                                    _goldChestOrigin, 0.7f, SpriteEffects.None, 0.002f);

                stringSize = fontMenuKidzpace.MeasureString(_levelmetaGoldString);
                spriteBatch.DrawString(fontMenuKidzpace, _levelmetaGoldString, _positionGoldText, tintColor, 0,
                                            new Vector2(stringSize.X / 2, stringSize.Y / 2), 0.84f, SpriteEffects.None,
                                            0.001f);

                _checkPos.X = _positionGold.X + 45;
                _checkPos.Y = _positionGold.Y - 20;

                if (_levelmetaBestEver >= _levelmetaGold)
                {
                    textureToDraw = _checkYesTexture;
                    spriteBatch.Draw(textureToDraw, _checkPos, null, Color.White * TransitionAlpha, 0.0f,
                                        _checkOrigin, checkScale, SpriteEffects.None, 0.0f);
                }

                #endregion
                #region Draw Wipeout Chest
                // The open chest and star, and their tick, appear only for levels flagged as
                // wipeoutable; the tick comes from the repository's wipeout status for
                // _currentLevel, not from a score.
                if (_levelmetaIsWipeoutable)
                {
                    spriteBatch.Draw(_openChestTexture, _positionEmptyChest, null, Color.White * TransitionAlpha, 0.0f,
                                        _openChestOrigin, 0.7f, SpriteEffects.None, 0.002f);

                    spriteBatch.Draw(_starTexture, _positionStar, null, Color.White * TransitionAlpha, 0.0f,
                                        _starOrigin, 0.8f, SpriteEffects.None, 0.001f);


                    _checkPos.X = _positionEmptyChest.X + 45;
                    _checkPos.Y = _positionEmptyChest.Y - 20;

                    if (this._screenManager.LevelRepository.GetLevelWipeoutStatus(_currentLevel))
                    {
                        textureToDraw = _checkYesTexture;
                        spriteBatch.Draw(textureToDraw, _checkPos, null, Color.White * TransitionAlpha, 0.0f,
                                            _checkOrigin, checkScale, SpriteEffects.None, 0.0f);
                    }
                }
                #endregion

                // Each button draws at its own Position, and only if LoadButtons built it.
                if (_hasRetryButton)
                {
                    _retryButtonMenuEntry.Draw(this, _retryButtonMenuEntry.Position, false, gameTime);
                }
                if (_hasLevelSelectButton)
                {
                    _levelSelectButtonMenuEntry.Draw(this, _levelSelectButtonMenuEntry.Position, false, gameTime);
                }
                if (_hasSkipButton)
                {
                    _skipButtonMenuEntry.Draw(this, _skipButtonMenuEntry.Position, false, gameTime);
                }

                // Panel frame from (310,356), 628 by 153, so it spans x 310 to 938 and y 356 to
                // 509.
                DrawingHelper.DrawRectangle(new Rectangle(310, 356, 628, 153), spriteBatch, this._screenManager.MarkerPens.BlueThick, TransitionAlpha);
                // Rotated -90 degrees about its top-left, so the "Targets" label starts near the
                // bottom-left corner at y 505 and reads upward along the left edge, squeezed by
                // the uneven scale.
                spriteBatch.DrawString(fontMenuKidzpace, "Targets", new Vector2(310, 505), tintColor, MathHelper.ToRadians(-90), Vector2.Zero,
                                        new Vector2(0.553f, 0.63f), SpriteEffects.None, 0.001f);

                spriteBatch.End();
            }

        }

        public override void LoadContent()
        {
            base.LoadContent();

            // Marks the game paused as soon as content loads; Update keeps it set and
            // UnloadContent clears it.
            this.ScreenManager.IsGamePaused = true;

            if (this.ScreenManager.LevelRepository.CurrentLevelNumber.HasValue && (_pauseMenuScreenType == PauseMenuScreenType.GameplayScreen))
            {
                _currentLevel = this.ScreenManager.LevelRepository.CurrentLevelNumber.Value;
                int nextLevelNo = _currentLevel + 1;

                // On the last level, or when the next level is still locked, the Skip text entry
                // is taken out of MenuEntries.
                if (_currentLevel == this.ScreenManager.LevelRepository.LevelCount)
                {
                    int index = MenuEntries.IndexOf(_skipLevelMenuEntry);
                    if (index != -1)
                    {
                        MenuEntries.RemoveAt(index);
                    }
                }
                else if (this.ScreenManager.LevelRepository.GetLevelOpenStatus(nextLevelNo) == LevelOpenStatus.Locked)
                {
                    int index = MenuEntries.IndexOf(_skipLevelMenuEntry);
                    if (index != -1)
                    {
                        MenuEntries.RemoveAt(index);
                    }
                }
            }

            SetMenuEntryText();

            if (this.ScreenManager.LevelRepository.CurrentLevelNumber.HasValue && (_pauseMenuScreenType == PauseMenuScreenType.GameplayScreen))
            {
                int levelNo = this.ScreenManager.LevelRepository.CurrentLevelNumber.Value;
                _levelmetaIsWipeoutable = _screenManager.LevelRepository.GetLevelParIsWipeoutableFlag(levelNo);
                _levelmetaGold = 0;
                _levelmetaSilver = 0;
                _levelmetaBronze = 0;
                // Gold, silver and bronze are zeroed first and then filled through ref parameters
                // by GetLevelParScoreAll.
                _screenManager.LevelRepository.GetLevelParScoreAll(levelNo, ref _levelmetaGold, ref _levelmetaSilver, ref _levelmetaBronze);
                _levelmetaBestEver = _screenManager.LevelRepository.GetLevelBestScore(levelNo);                
            }

            // Runs for every screen type, so a non-gameplay pause gets "0" strings and a false
            // flag.
            _levelmetaIsWipeoutableString = "Wipeoutable: " + ExtensionMethods.ToStringYesNo(_levelmetaIsWipeoutable);
            _levelmetaGoldString = _levelmetaGold.ToString(CultureInfo.InvariantCulture);
            _levelmetaSilverString = _levelmetaSilver.ToString(CultureInfo.InvariantCulture);

            _silverChestTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/ChestSilver");
            // Integer division gives the centre, e.g. a 75 px wide texture has origin X 37.
            _silverChestOrigin = new Vector2(_silverChestTexture.Width / 2, _silverChestTexture.Height / 2);

            _goldChestTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/ChestGold");
            _goldChestOrigin = new Vector2(_goldChestTexture.Width / 2, _goldChestTexture.Height / 2);

            _openChestTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/ChestF");
            _openChestOrigin = new Vector2(_openChestTexture.Width / 2, _openChestTexture.Height / 2);

            _starTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/GoldStar");
            _starOrigin = new Vector2(_starTexture.Width / 2, _starTexture.Height / 2);

            _checkYesTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/CheckYes");
            _checkNoTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/CheckNo");
            // Both tick textures share one origin taken from CheckYes.
            _checkOrigin = new Vector2(_checkYesTexture.Width / 2, _checkYesTexture.Height / 2);

            // Buttons are built last, after the paused flag and metadata are in place.
            LoadButtons();
        }

        /// <summary>
        /// Creates each enabled image button from its up and down textures and its fixed rectangle,
        /// and wires it to the retry, quit or skip handler.
        /// </summary>
        private void LoadButtons()
        {
            if (_hasRetryButton)
            {
                _retryButtonUpTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/RetryUp");
                _retryButtonDownTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/RetryDown");

                _retryButtonMenuEntry = new MenuEntry(this, _retryButtonUpTexture, _retryButtonDownTexture, _retryButtonPos);

                // Hook up menu event handler
                _retryButtonMenuEntry.Selected += RestartLevelMenuEntrySelected;
            }
            if (_hasLevelSelectButton)
            {
                _levelSelectButtonUpTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/SelectUp");
                _levelSelectButtonDownTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/SelectDown");

                _levelSelectButtonMenuEntry = new MenuEntry(this, _levelSelectButtonUpTexture, _levelSelectButtonDownTexture, _levelSelectButtonPos);

                // Hook up menu event handler
                _levelSelectButtonMenuEntry.Selected += QuitLevelMenuEntrySelected;
            }
            if (_hasSkipButton)
            {
                // The Next button follows the same rules LoadContent applies to the Skip text
                // entry: none on the last level or when the next level is locked, and in those
                // cases _hasSkipButton is cleared so nothing else uses it.
                if (this.ScreenManager.LevelRepository.CurrentLevelNumber.HasValue && (_pauseMenuScreenType == PauseMenuScreenType.GameplayScreen))
                {
                    int levelNo = this.ScreenManager.LevelRepository.CurrentLevelNumber.Value;
                    int nextLevelNo = levelNo + 1;
                    if (levelNo == this.ScreenManager.LevelRepository.LevelCount)
                    {
                        _hasSkipButton = false;
                    }
                    else if (this.ScreenManager.LevelRepository.GetLevelOpenStatus(nextLevelNo) == LevelOpenStatus.Locked)
                    {
                        _hasSkipButton = false;
                    }
                    else
                    {
                        _skipButtonUpTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/NextUp");
                        _skipButtonDownTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures/Menus/NextDown");

                        _skipButtonMenuEntry = new MenuEntry(this, _skipButtonUpTexture, _skipButtonDownTexture, _skipButtonPos);

                        // Hook up menu event handler
                        _skipButtonMenuEntry.Selected += SkipLevelMenuEntrySelected;
                    }
                }
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Sets the paused flag again every frame, so it stays on for as long as this screen is
            // updated.
            this.ScreenManager.IsGamePaused = true;

            // Call base update
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void UnloadContent()
        {
            // Call base unload content
            base.UnloadContent();

            // Clears the paused flag when the screen goes away, which ends the pause begun in
            // LoadContent.
            this.ScreenManager.IsGamePaused = false;
        }

        /// <summary>
        /// Image buttons act on release. While a finger is down, each button under it is marked
        /// touched and any touched button the finger has left is unmarked; once the finger lifts,
        /// every button still marked touched is selected.
        /// </summary>
        public override void HandleInput(InputState input, GameTime gameTime)
        {
            // Call base virtual method
            base.HandleInput(input, gameTime);

            Vector2 menuPos = Vector2.Zero;

            if (input.IsMenuTouch(out menuPos))
            {
                // The touch arrives in screen space, so it is mapped back through the inverse of
                // the matrix the buttons were drawn with, bringing it into the same space as
                // TouchRectangleHUD.
                Vector2 transformedPos = Vector2.Transform(menuPos, Matrix.Invert(cz.CameraMatrixHUD));

                if (_hasRetryButton)
                {
                    if (_retryButtonMenuEntry.TouchRectangleHUD.Contains(transformedPos))
                    {
                        // The move sound plays once per entry onto a button, and gleam particles
                        // are cleared at the same moment; the two sound flags are shared by all
                        // three buttons.
                        if (!_touchSoundPlayed)
                        {
                            _touchSoundPlayed = true;
                            _unTouchSoundPlayed = false;
                            this._audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
                            _screenManager.EffectsManagerMenus.DeleteParticleEffectsForType(ParticleEffectType.Gleam);
                        }
                        _retryButtonMenuEntry.OnTouchEntry(PlayerIndex.One);                        
                    }
                    else
                    {
                        // Sliding off a button it had marked resets the sound flags, so entering a
                        // button again plays the sound again.
                        if (_retryButtonMenuEntry.IsTouched)
                        {
                            if (!_unTouchSoundPlayed)
                            {
                                _unTouchSoundPlayed = true;
                                _touchSoundPlayed = false;
                            }
                            _retryButtonMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                        }
                    }
                }
                if (_hasLevelSelectButton)
                {
                    if (_levelSelectButtonMenuEntry.TouchRectangleHUD.Contains(transformedPos))
                    {
                        if (!_touchSoundPlayed)
                        {
                            _touchSoundPlayed = true;
                            _unTouchSoundPlayed = false;
                            this._audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
                            _screenManager.EffectsManagerMenus.DeleteParticleEffectsForType(ParticleEffectType.Gleam);
                        }
                        _levelSelectButtonMenuEntry.OnTouchEntry(PlayerIndex.One);
                    }
                    else
                    {
                        if (_levelSelectButtonMenuEntry.IsTouched)
                        {
                            if (!_unTouchSoundPlayed)
                            {
                                _unTouchSoundPlayed = true;
                                _touchSoundPlayed = false;
                            }
                            _levelSelectButtonMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                        }
                    }
                }
                if (_hasSkipButton)
                {
                    if (_skipButtonMenuEntry.TouchRectangleHUD.Contains(transformedPos))
                    {
                        if (!_touchSoundPlayed)
                        {
                            _touchSoundPlayed = true;
                            _unTouchSoundPlayed = false;
                            this._audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
                            _screenManager.EffectsManagerMenus.DeleteParticleEffectsForType(ParticleEffectType.Gleam);
                        }
                        _skipButtonMenuEntry.OnTouchEntry(PlayerIndex.One);
                    }
                    else
                    {
                        if (_skipButtonMenuEntry.IsTouched)
                        {
                            if (!_unTouchSoundPlayed)
                            {
                                _unTouchSoundPlayed = true;
                                _touchSoundPlayed = false;
                            }
                            _skipButtonMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                        }
                    }
                }
            }
            else
            {
                // Reaching this branch means the finger is up; resetting the flags lets the next
                // press play its move sound.
                _touchSoundPlayed = false;
                _unTouchSoundPlayed = false;

                if (_hasRetryButton)
                {
                    // Only a button still touched at release fires, so lifting outside it does
                    // nothing because it was unmarked while the finger moved.
                    if (_retryButtonMenuEntry.IsTouched)
                    {
                        if (!_selectSoundPlayed)
                        {
                            _selectSoundPlayed = true;
                            _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0.0f);
                        }
                        _retryButtonMenuEntry.OnSelectEntry(PlayerIndex.One);
                    }
                }
                if (_hasLevelSelectButton)
                {
                    if (_levelSelectButtonMenuEntry.IsTouched)
                    {
                        if (!_selectSoundPlayed)
                        {
                            _selectSoundPlayed = true;
                            _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0.0f);
                        }
                        _levelSelectButtonMenuEntry.OnSelectEntry(PlayerIndex.One);
                    }
                }
                if (_hasSkipButton)
                {
                    if (_skipButtonMenuEntry.IsTouched)
                    {
                        if (!_selectSoundPlayed)
                        {
                            _selectSoundPlayed = true;
                            _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0.0f);
                        }
                        _skipButtonMenuEntry.OnSelectEntry(PlayerIndex.One);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the screen from saved state: the state passed in must be a
        /// PauseMenuScreenTombStoneState, since the "as" cast yields null otherwise and the next
        /// reads would throw. Positions are recomputed instead of stored.
        /// </summary>
        internal override void Resurrect(ScreenManager sm, TombStoneState tombStoneState)
        {
            PauseMenuScreenTombStoneState tombStone = tombStoneState as PauseMenuScreenTombStoneState;

            _screenManager = sm;
            IsResurrected = true;

            _menuTitle = tombStone.MenuScreenTitle;
            _pauseMenuScreenType = tombStone.PauseMenuScreenType;

            LayoutVolumeEntries();
            PositionEntries();
        }

        /// <summary>
        /// Saves just the title and screen type, the two values Resurrect reads back.
        /// </summary>
        internal override TombStoneState GetTombStoneState()
        {
            PauseMenuScreenTombStoneState tombStone = new PauseMenuScreenTombStoneState();

            tombStone.MenuScreenTitle = _menuTitle;
            tombStone.PauseMenuScreenType = _pauseMenuScreenType;

            return tombStone;
        }
    }
}
