/*
 * Keeps the game's tuning and layout values in one place, so menus, HUD, physics, weapons, audio
 * and input code can read them by name instead of repeating literals. Nearly every member is const
 * or static readonly and is fixed once the type is initialised. A few are plain static fields that
 * other code may reassign at run time: the version strings, the menu camera zoom and the camera
 * zoom factor. Two members are computed properties. Const values are copied into any assembly that
 * uses them when it compiles, while static fields are read on each use. Some readonly values are
 * built from others, and that ties their order of initialisation.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GP
{
    /// <summary>
    /// Has no instance members, so every value is reached through the type name and an instance
    /// holds nothing.
    /// </summary>
    public class Dashboard
    {
        ////////////////////////////////////////////////////////////////////////////////
        // CONSTANTS
        ////////////////////////////////////////////////////////////////////////////////
        #region constants

        public const bool IsKidzpaceBuild = false;

        /// <summary>
        /// A compile-time build label that sits beside the two version strings below.
        /// </summary>
        public const string GameBuildTypeDescription = "Main";
        /// <summary>
        /// Both version strings are ordinary static fields rather than const, so they can be
        /// reassigned while running. Nothing here derives "3.08" from "3080", so the two must be
        /// kept in step by hand.
        /// </summary>
        public static string VersionNumber = "3080";
        public static string VersionName = "3.08";

        /// <summary>
        /// Because these are const false, any if statement that tests one of them is a constant
        /// condition, and its body never runs in this build.
        /// </summary>
        public const bool IsDebugSwipingEnabled = false;
        public const bool IsPauseForScreenshotFunctionalityEnabled = false;

        /// <summary>
        /// Vector2 cannot be const, hence static readonly. Since Vector2 is a struct, each reader
        /// gets a copy it may change without touching this field.
        /// </summary>
        public static readonly Vector2 DefaultEyeLookAtTargetWorldCoords = new Vector2(300, 300);

        // splash
        public const float SplashScreenDurationMicrosoftLegal = 0f;
        public const float SplashScreenDurationGerbil = 4f;
        /// <summary>
        /// The total is the gerbil splash alone, so raising the legal splash above 0 leaves the
        /// total at 4 unless this line also adds it.
        /// </summary>
        public const float SplashScreenDurationTotal = SplashScreenDurationGerbil;


        // rendering
        public const string RootDirectoryMain = "Content";

        /// <summary>
        /// At 6 per page, 20 entries fill three full pages and put two entries on a fourth.
        /// </summary>
        public const int LeaderboardPageSize = 6; //number of entries per page of leaderboard

        /// <summary>
        /// An iron gerbil is worth twice a plain gerbil (20 against 10) and a flora half as much
        /// (5). A wipeout's 1000 equals a hundred plain gerbils.
        /// </summary>
        public const int ScorePerGerbil = 10;
        public const int ScorePerFlora = 5;
        public const int ScorePerIronGerbil = 20;
        public const int ScoreForWipeout = 1000;

        public const int ScoreLeftoverBomb = 20;
        public const int ScoreLeftoverExploder = 10;
        public const int ScoreLeftoverDisint = 50;

        /// <summary>
        /// By their names, lower depth values sit at the front and 0.099 sits at the back. Anything
        /// drawn over another item needs a smaller value than it; for example, the bomb countdown
        /// at 0.030 sits before the bomb body at 0.032. A new layer must pick a value that keeps
        /// this ordering.
        /// </summary>
        public const float Layer00_Front = 0.0f;
        public const float Layer01 = 0.001f;
        public const float Layer02 = 0.002f;
        public const float Layer03 = 0.003f;
        public const float Layer04 = 0.004f;
        public const float Layer30_BombCountdown = 0.030f;
        public const float Layer32_BombMain = 0.032f;
        public const float Layer35_Ground = 0.035f;
        /// <summary>
        /// Block parts stack from 0.040 (brackets, frontmost) to 0.046 (backgrounds). Chain items
        /// at 0.047 lie just behind all of them.
        /// </summary>
        public const float Layer40_BlockBrackets = 0.04f;
        public const float Layer41_BlockEyes = 0.041f;
        public const float Layer42_BlockLetters = 0.042f;
        public const float Layer44_BlockMain = 0.044f;
        public const float Layer46_BlockBackgrounds = 0.046f;
        public const float Layer47_ChainItems = 0.047f;
        public const float Layer50 = 0.05f;
        public const float Layer99_Back = 0.099f;

        /// <summary>
        /// The ground entry is a Rectangle carrying an offset of (100, 182) as well as its size,
        /// while the other entries give width and height only, as Vector2.
        /// </summary>
        public static readonly Rectangle DimsTexturesMenusGround = new Rectangle(100, 182, 1019, 50);
        public static readonly Vector2 DimsTexturesMenusMascots = new Vector2(156, 128);
        public static readonly Vector2 DimsTexturesMenusMascotsWizard = new Vector2(220, 128);
        public static readonly Vector2 DimsTexturesHUDBomb = new Vector2(56, 80);
        public static readonly Vector2 DimsTexturesHUDBombUndo = new Vector2(50, 50);
        public static readonly Vector2 DimsTexturesHUDExploder = new Vector2(56, 60);
        public static readonly Vector2 DimsTexturesHUDBombInfinite = new Vector2(56, 67);
        public static readonly Vector2 DimsTexturesHUDRope = new Vector2(47, 52);
        public static readonly Vector2 DimsTexturesHUDDisint = new Vector2(47, 67);
        public static readonly Vector2 DimsTexturesTutorialGerbil = new Vector2(300, 300);
        public static readonly Vector2 DimsTexturesGameBomb = new Vector2(47, 67);
        public const float GerbilArtWidth = 96;

        /// <summary>
        /// The value is negative, so falling blocks begin 250 above the top edge, out of view, in
        /// the downward-growing screen Y.
        /// </summary>
        public const float FallingLetterBlocksOffset = -250f; //offset from the top of the screen

        public static readonly Vector2 HUD_PlayTimerLocation = new Vector2(1110f, 83f);

        /// <summary>
        /// Combo and score colours come in low, medium and high tiers. The medium and high
        /// combo-text colours use the same RGB as the matching score colours but with alpha 200 out
        /// of 255.
        /// </summary>
        public static readonly Color HUD_ComboColorNumber = Color.Wheat;
        public static readonly Color HUD_ComboColorTextMed = new Color(197, 170, 74, 200);
        public static readonly Color HUD_ComboColorTextHigh = new Color(99, 158, 255, 200);
        public static readonly Color HUD_ScoreColorComboLow = Color.Wheat;
        public static readonly Color HUD_ScoreColorComboMed = new Color(197, 170, 74);
        public static readonly Color HUD_ScoreColorComboHigh = new Color(99, 158, 255);
        public static readonly Color SkyColor = new Color(149, 165, 255, 255);
        public static readonly Color MenuTitleColor = Color.Wheat;
        public static readonly Color MenuEntrySelected = Color.White;
        public static readonly Color MenuEntryNotSelected = Color.LightBlue;
        public static readonly Color LetterTopLeft = new Color(189, 254, 255, 255);
        public static readonly Color LetterTopRight = new Color(254, 249, 108, 255);
        public static readonly Color LetterBottomLeft = new Color(127, 170, 252, 255);
        public static readonly Color LetterBottomRight = new Color(201, 96, 72, 255);
        /// <summary>
        /// These strings choose which texture asset is asked for. The compiler cannot check them
        /// against the content, so a typo only shows up at run time.
        /// </summary>
        public const string GerbilBackgroundTextureName_Rectangle = "Gerbil_Background_Norm";
        public const string GerbilBackgroundTextureName_Circle = "Gerbil_Background_Circle";
        public const string GerbilBackgroundTextureName_Pyramid = "Gerbil_Background_Pyramid";
        public const float GerbilTrailDelayBetweenEmitters = 0.07f;
        public const float GerbilTrailTotalDuration = 1.5f;
        public const int TrialModeMaxLevel = 11;
        public const float GameplayButtonKidzpace_PositionY = 68f;
        public const float GameplayButtonKidzpace_PositionX = 1058f;
        public const int GameplayButtonKidzpace_Size = 65;
        /// <summary>
        /// The trigger rectangle spans x 108–1093 and y 64–655. It fully contains the display
        /// rectangle (x 120–1078, y 78–642), with a margin of 12 to 15 on each side.
        /// </summary>
        public static readonly Rectangle RectTrigger = new Rectangle(108, 64, 985, 591);
        public static readonly Rectangle RectDisplay = new Rectangle(120, 78, 958, 564);
        /// <summary>
        /// Both sign posts share x 130 and a size of 940 × 60; they differ only in y (205 against
        /// 610).
        /// </summary>
        public static readonly Rectangle destRect_TopSignPost = new Rectangle(130, 205, 940, 60);
        public static readonly Rectangle destRect_BottomSignPost = new Rectangle(130, 610, 940, 60);
        /// <summary>
        /// The arrows mirror each other: the left one starts at x 110, and the right one ends at
        /// 1055 + 40 = 1095, both at y 360.
        /// </summary>
        public static readonly Rectangle destRect_LevelArrowLeft = new Rectangle(110, 360, 40, 63);
        public static readonly Rectangle destRect_LevelArrowRight = new Rectangle(1055, 360, 40, 63);
        public static readonly Rectangle destRect_MainMenuMascot = new Rectangle(830, 300, 234, 192);
        public static readonly Rectangle destRect_MainMenuMascotRock = new Rectangle(848, 485, 256, 128);
        /// <summary>
        /// Most menu anchors share x 640, which is HudWidth / 2. The main, controls and
        /// leaderboard-style screens are set apart from that line.
        /// </summary>
        public static readonly Vector2 menuItemTopLeft = new Vector2(640, 280);
        public static readonly Vector2 menuItemTopLeft_HelpAndOptionsMenuScreen = new Vector2(640, 330);
        public static readonly Vector2 menuItemTopLeft_CheatsMenuScreen = new Vector2(640, 320);
        public static readonly Vector2 menuItemTopLeft_SettingsMenuScreen = new Vector2(640, 430);
        public static readonly Vector2 menuItemTopLeft_CreditsMenuScreen = new Vector2(640, 640);
        public static readonly Vector2 menuItemTopLeft_HowToPlayMenuScreen = new Vector2(640, 640);
        public static readonly Vector2 menuItemTopLeft_AboutMenuScreen = new Vector2(640, 640);
        public static readonly Vector2 menuItemTopLeft_ControlsMenuScreen = new Vector2(600, 630);
        public static readonly Vector2 menuItemTopLeft_MainMenuScreen = new Vector2(520, 320);
        public static readonly Vector2 menuItemTopLeft_PressStartMenuScreen = new Vector2(640, 400);
        public static readonly Vector2 menuItemTopLeft_PauseMenuScreen = new Vector2(640, 284);
        public static readonly Vector2 menuItemTopLeft_PauseMenuScreenTargets = new Vector2(640, 210);
        public static readonly Vector2 menuItemTopLeft_LeaderboardsMenuScreen = new Vector2(635, 640);
        public static readonly Vector2 menuItemTopLeft_AchievementssMenuScreen = new Vector2(635, 640);
        public static readonly Vector2 menuItemTopLeft_SelectLeaderboardMenuScreen = new Vector2(640, 310);
        public static readonly Vector2 highScorePanelTopLeft_LeaderboardsMenuScreen = new Vector2(150, 340);
        public static readonly Vector2 topLeft_LevelPageDots = new Vector2(220, 640);
        public static readonly Vector2 menuItemTopLeft_LevelsMenuScreenLevels = new Vector2(200, 340);
        public static readonly Vector2 menuItemTopLeft_LevelsMenuScreen = new Vector2(635, 640);
        /// <summary>
        /// The border anchor (725, 275) sits 5 up and 5 left of the panel rectangle's corner at
        /// (730, 280).
        /// </summary>
        public static readonly Rectangle levelsMenu_PanelRect = new Rectangle(730, 280, 420, 370);
        public static readonly Vector2 levelsMenu_PanelBorderTopLeft = new Vector2(725, 275);
        /// <summary>
        /// This panel colour has alpha 100 out of 255, while the big panel colour uses 220.
        /// </summary>
        public static readonly Color levelsMenu_PanelColor = new Color(128, 128, 168, 100);
        public static readonly Color levelsMenu_BigPanelColor = new Color(200, 200, 210, 220);
        public static readonly Vector2 levelsMenu_PanelIcon = new Vector2(1050, 360);
        /// <summary>
        /// Both ends share x 146, giving a track of 473 − 291 = 182.
        /// </summary>
        public static readonly Vector2 levelsMenu_ScrollbarTop = new Vector2(146, 291);
        public static readonly Vector2 levelsMenu_ScrollbarBottom = new Vector2(146, 473);
        /// <summary>
        /// Built from the panel rectangle, x = 730 + 420 / 2 = 940. It must stay below
        /// levelsMenu_PanelRect, because a static readonly field read before its own initialiser
        /// has run still holds an empty rectangle.
        /// </summary>
        public static readonly Vector2 levelsMenu_PanelThumbnailCentre = new Vector2(levelsMenu_PanelRect.X + levelsMenu_PanelRect.Width / 2, 523);
        public static readonly Vector2 topLeft_LeaderboardHeader = new Vector2(200, 220);
        public static readonly Vector2 topLeft_LeaderboardEntries = new Vector2(110, 260);
        public static readonly Vector2 highScorePanelSize = new Vector2(1280, 600);
        public static readonly Vector2 topLeft_LeaderboardScrollArrowUp = new Vector2(1065, 300);
        public static readonly Vector2 topLeft_LeaderboardScrollArrowDown = new Vector2(1065, 625);
        public static readonly Vector2 LeaderBoardGamerTagControlSize = new Vector2(935, 60);

        /// <summary>
        /// These use the same coordinates as the leaderboard scroll arrows. They are kept as
        /// separate fields so either screen can move its arrows alone.
        /// </summary>
        public static readonly Vector2 topLeft_AchievementsScrollArrowUp = new Vector2(1065, 300);
        public static readonly Vector2 topLeft_AchievementsScrollArrowDown = new Vector2(1065, 625);

        public static readonly Vector2 topLeft_AchievementsEntries = new Vector2(130, 260);
        public static readonly Vector2 achievementDetailControlSize = new Vector2(915, 125);
        public static readonly Vector2 achievementScrollPanelSize = new Vector2(1280, 600);

        public static readonly Color PopupTextColor = Color.Wheat;
        public static readonly Color ColorBlockComplete = Color.Gold;
        public static readonly Color ColorSkyBlue = Color.Pink;
        public static readonly Color GleedDefaultPrimitiveColor = new Color(255, 255, 0, 255);
        public static readonly Color GameDefaultPrimitiveColor = Color.Wheat;
        public static readonly Color GameDefaultPrimitiveBorderColor = Color.DarkGray;
        public static readonly Color ColorGold = new Color(243, 233, 87);
        public static readonly Color ColorSilver = new Color(213, 240, 240);
        public static readonly Color ColorBronze = new Color(243, 158, 78);
        public static readonly Color ColorSiteButton = new Color(156, 186, 197);

        
        /// <summary>
        /// A plain static rather than const, so other code may change the menu zoom at run time.
        /// The translations beside it are const and cannot change.
        /// </summary>
        public static float MenuCameraZoom = 0.61f;
        public const float MenuCameraTranslationX = -600f;
        public const float MenuCameraTranslationY = -360f;
        
        
        /// <summary>
        /// Starts at 1.0 and, as a plain static, can be reassigned by other code.
        /// </summary>
        public static float CameraZoomFactorRelativeToBaseline = 1.0f;
        /// <summary>
        /// These use HudWidth and HudHeight, which are declared further down. That works only
        /// because those are const and known at compile time. HudCenter instead reads HudSize, a
        /// static readonly field, so it must stay below it; it evaluates to 0.5 × (1280, 720) =
        /// (640, 360).
        /// </summary>
        public static readonly Rectangle HudRectangle = new Rectangle(0, 0, HudWidth, HudHeight);
        public static readonly Vector2 HudSize = new Vector2(HudWidth, HudHeight);
        public static readonly Vector2 HudCenter = 0.5f * HudSize;

        public const int HudWidth = 1280;
        public const int HudHeight = 720;
        /// <summary>
        /// The cast makes this a float division, 1280 / 720 ≈ 1.778. Without it, integer division
        /// would give 1.
        /// </summary>
        public const float HudAspectRatio = HudWidth / (float)HudHeight;

        /// <summary>
        /// The default of 0.5 lies inside the normal range 0.3–0.9. The tutorial range of 0.1–3 is
        /// wider at both ends.
        /// </summary>
        public const float CameraZoomDefault = 0.5f;
        public const float CameraZoomMax = 0.9f;
        public const float CameraZoomMin = 0.3f;
        public const float CameraZoomMaxTutorial = 3f;
        public const float CameraZoomMinTutorial = 0.1f;

        /// <summary>
        /// Reads HudCenter, so it must stay below that field; the camera starts at (640, 360).
        /// </summary>
        public static readonly Vector2 CameraDefaultPositionInWorldCoords = HudCenter;
        /// <summary>
        /// The play area spans x −200 to 1600 and y −100 to 700. That reaches 200 past the HUD's
        /// left edge, 320 past its right edge at 1280, and 100 above its top.
        /// </summary>
        public static readonly Rectangle CameraDefaultPlayAreaInWorldCoords = new Rectangle(-200, -100, 1800, 800);
        /// <summary>
        /// A getter that returns true on each call, so it acts as a fixed flag read through a
        /// property.
        /// </summary>
        public static bool IsCameraZoomAndPanEnabled { get { return true; } }

        public const int BackBufferWidthForExceptionReporting = 800;
        public const int BackBufferHeightForExceptionReporting = 400;

        #endregion

        ////////////////////////////////////////////////////////////////////////////////
        // CORE GAMEPLAY
        ////////////////////////////////////////////////////////////////////////////////
        #region healthy gameplay

        public const float GleamsDesiredPerStarPerTenSeconds = 3.5f;
        public const float GleamProbabilityMustExceed = 0.98833334f;

        /// <summary>
        /// Positive Y, which in the downward-growing screen Y of XNA points toward the bottom of
        /// the screen.
        /// </summary>
        public static readonly Vector2 Gravity = new Vector2(0, 7.82f);

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // HEADS UP DISPLAY 
        ////////////////////////////////////////////////////////////////////////////////
        #region head's up display

        public const float HUD_ButtonWeaponX = 177f;
        /// <summary>
        /// HUD anchor values. The score anchor is its right edge, so the text grows leftward from x
        /// 955 as the number gets longer.
        /// </summary>
        public const float HUD_ButtonWeaponY = 75f;
        public const float HUD_ButtonBombUndoX = 1015f;
        public const float HUD_ButtonBombUndoY = 110f;
        public const float HUD_ScoreRightJustifiedX = 955f;
        public const float HUD_ScoreY = 80f;
        public const float HUD_CrossfadeTime = 1f;
        public const float HUD_CrossfadeTimerForInitialDelay = 2f;
        public const float DelayBetweenComboMessages = 0.6f;
        public const float DelayBetweenHUDGlowPulses = 1f;
        public const float DelayBetweenTemperatureDrops = 3.1f;

        /// <summary>
        /// The two bars take 22 + 15 = 37 percent, leaving 63 percent of the height between them.
        /// </summary>
        public const float LetterBoxDuration = 1.2f;
        public const float LetterBoxScreenPercentageTop = 22f;
        public const float LetterBoxScreenPercentageBottom = 15f;

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // AUTO TIMERS
        ////////////////////////////////////////////////////////////////////////////////
        #region auto timers

        public const float BombDelay = 7f;
        /// <summary>
        /// The main-menu bomb delay of 16 is more than twice the in-game delay of 7.
        /// </summary>
        public const float BombDelayForMainMenu = 16f;
        public const float TopperDelay = 3f;

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // PHYSICS 
        ////////////////////////////////////////////////////////////////////////////////
        #region physics

        public const bool DefaultToUsingMouse = false;
        public const bool DefaultToUsingRumble = true;

        public const float GroundFriction = 0.6f;
        public const float GroundRestitution = 0.2f;
        public const float MinimumSpeedForCollisionEvent = 0.5f;
        public const float MinimumImpulseForCollisionEvent = 0.2f;

        /// <summary>
        /// Two closeness tolerances, the fast one double the slow one, plus a speed threshold of
        /// 200. Nothing in this class chooses between them.
        /// </summary>
        public const float WaypointNextPointIsCloseEnoughSlow = 3f;
        public const float WaypointNextPointIsCloseEnoughFast = 6f;
        public const float WaypointSpeedThreshold = 200f;



        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // GAMEPLAY ITEMS
        ////////////////////////////////////////////////////////////////////////////////
        #region gameplay items

        public const float LevelTimeoutTime = 7200.1f;
        public const int LevelDefaultScore = 0;
        public const int LevelDefaultParScore = 200;
        public const bool LevelDefaultIsWipeoutableFlag = false;

        // bomb
        public const float BombRadius = 140f;
        public const float BombExplosionForce = 15f;
        public const float BombFuse = 3f;
        public const float BombIntroTime = 0.3f;
        public const float BombRegenIntroTime = 5.5f;
        public const float BombRegenTime = 0.5f;
        public const int ExplosionSpriteCountMax = 8;
        public const float ExplosionSpriteScale = 1.45f;
        public const float ExplosionSpriteFadeMax = 0.9f;
        public const float ExplosionSpriteAnimationDuration = 0.41f;
        public const float DisintKillTime = 0.3f;

        public const float ExploderRadius = 85f;
        public const float ExploderExplosionForce = 7.8f;
        public const float FloraBombExplosionForce = 12f;

        public const float BombAdjustmentFactor_ThresholdForStrongHit = 0.70f;

        /// <summary>
        /// The flash brightness starts above 1 (1.32) and ends below 1 (0.95) over a total of 0.52.
        /// </summary>
        public const float BombFlashTimeTotal = 0.52f;
        public const float BombFlashBrightnessStart = 1.32f;
        public const float BombFlashBrightnessEnd = 0.95f;

        // chain link
        public const string TagNameForFailureBlocks = "Fail";
        public const float JointBreakpointForPins = 30f;
        public const float ChainLinkLengthDefaultInWorldCoords = 26f;
        public const float ChainLinkAnchorOffsetInWorldCoords = 0.1f;

        // weapon name strings
        public const string BirdTextureName = "birdA";
        /// <summary>
        /// Two forms of one asset name. Nothing here builds the ".png" form from the base name, so
        /// both must change together.
        /// </summary>
        public const string BirdTextureNameWithExtension = "birdA.png";

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // GERBIL WIPEOUT
        ////////////////////////////////////////////////////////////////////////////////
        #region wipeouts

        public const float WeaponUsageTimeForWipeout = 3000f;
        public const float WeaponUsageTimeForSingleItem = 1f;

        public const float ThresholdSpeedOfStillness = 0.5f;
        public const float ThresholdTimer_Success = 0.8f;
        public const float ThresholdTimer_Failure = 6f;

        /// <summary>
        /// The high combo threshold of 6 is double the medium threshold of 3.
        /// </summary>
        public const int ComboCountForMediumEffects = 3;
        public const int ComboCountForHighEffects = 6;

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // INPUT
        ////////////////////////////////////////////////////////////////////////////////
        #region input

        // these are the Xbox buttons used to trigger / control the gameplay items
        public const Buttons ButtonForBomb = Buttons.A;
        /// <summary>
        /// Each gameplay item pairs a gamepad button with the keyboard key of the same letter.
        /// </summary>
        public const Keys ButtonForBomb_Key = Keys.A;
        public const Buttons ButtonForRope = Buttons.B;
        public const Keys ButtonForRope_Key = Keys.B;
        public const Buttons ButtonForDisintegrate = Buttons.Y;
        public const Keys ButtonForDisintegrate_Key = Keys.Y;



        //EXPERIMENTAL

        public const Buttons ButtonForGatling = ButtonForBomb;
        /// <summary>
        /// Defined from the bomb constants, so gatling input always shares the bomb's A button and
        /// key and follows them if they change.
        /// </summary>
        public const Keys ButtonForGatling_Key = ButtonForBomb_Key;

        public const Buttons ButtonForSlingshot = Buttons.X;
        public const Keys ButtonForSlingshot_Key = Keys.X;




        public const Buttons ButtonForDebugAnimation = Buttons.DPadUp;
        /// <summary>
        /// Next level and restart both use Y, which is also the disintegrate button.
        /// </summary>
        public const Buttons ButtonForNextLevel = Buttons.Y;
        public const Buttons ButtonForRestart = Buttons.Y;

        public const float MouseSensitivityPower = 3.3f;
        public const float MouseSensitivitySpeed = 4.2f;
        public const float MouseSensitivitySpeedBoost = 5.4f;
        public const float MouseSensitivityTimeForExtremeMovement = 0.18f;

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // GERBIL WARS MENUS
        ////////////////////////////////////////////////////////////////////////////////
        #region gerbil wars menus

        public const int LevelColumnCount = 6; //number of columns in the levels menu
        public const int LevelRowCount = 2; //number of levels per panel under one mascot's domain
        /// <summary>
        /// 6 × 2 = 12 levels per page. The value is computed at compile time, so it follows any
        /// change to either count.
        /// </summary>
        public const int LevelsPerPanel = LevelColumnCount * LevelRowCount; //number of levels per screen page

        public const int LevelColumnHorizontalSpacing = 102;
        public const int LevelColumnVerticalSpacing = 48;

        /// <summary>
        /// The unlock group of 10 levels is not derived from the 12 levels per page above, so the
        /// two can differ.
        /// </summary>
        public const int numberOfLevels_PerUnlockGroup = 10;
        public const int numberOfMedals_PerUnlockGroup = 7;

        public const float MenuEntrySparkleTime = 0.16f;
        public const float MenuEntrySparkleTimeLevel = 0.2f;

        public const float MenuAvailableWidthForLetterBlocks = 710;
        public const int levelsMenu_PanelWordWrapLength = 20;

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // AUDIO
        ////////////////////////////////////////////////////////////////////////////////
        #region audio

        public const float DelayBeforeFirstAudioPlay = 5f;
        public const int AudioMaxQueuedSoundEffects = 12;

        public const float AudioDelayBetweenSoundEffects = 0.05f;
        public const float AudioMaxDelayForTimeCriticalSounds = 0.12f;
        public const float AudioMaxDelayForAnySounds = 8f;

        /// <summary>
        /// default is 90%
        /// </summary>
        public const int AudioDefaultEffectsVolumePercent = 90;

        public const TutorialViewFrequency TutorialViewFrequencyDefault = TutorialViewFrequency.OnceOnly;


        /// <summary>
        /// default is 60%
        /// </summary>
        public const int AudioDefaultMusicVolumePercent = 60;

        public const int MaximumConcurrentTexts = 32; // this allows up to 32 concurrent messages for HUD
        public const int MaximumConcurrentParticles = 64; // 2 ^ 6; this allows up to 64 concurrently active particles


        public const float physicsAudioDelayBetweenCollisions = 0.5f;

        public const float LEDAudioDelayBetweenTicks = 0.14f;

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // IN-GAME CHARACTER POINTS
        ////////////////////////////////////////////////////////////////////////////////
        #region in-game character talking points

        public const float DelayBetweenHurryMessages = 35f;
        public const float DelayBetweenBlinkChecks = 2.0f;
        /// <summary>
        /// Recomputed on each read as DurationOfBlink (0.15) plus a fresh random offset, so two
        /// reads usually differ. With an offset between −0.1 and 0.2, the result lies between 0.05
        /// and 0.35.
        /// </summary>
        public static float DelayBetweenExpressionSets { get { return DurationOfBlink + Helpers.RandomHelper.NextFloat(-0.1f, 0.2f); } }

        public const float ProbabilityOfBlink = 0.2f;
        public const float DurationOfBlink = 0.15f;

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // TOASTS
        ////////////////////////////////////////////////////////////////////////////////
        #region toasts

        public const float ToastsDelayBetweenStarting = 1.0f;
        /// <summary>
        /// A toast's three phases add up to 0.6 + 2.6 + 0.6 = 3.8, longer than the 1.0 delay
        /// between starts.
        /// </summary>
        public const float ToastsDurationTransitionOn = 0.6f;
        public const float ToastsDurationOn = 2.6f;
        public const float ToastsDurationTransitionOff = 0.6f;

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // UI
        ////////////////////////////////////////////////////////////////////////////////
        #region ui

        public const float AutoRepeatButtonTime = 5f;

        public const int FlickForDebugLength = 350;

        public const float IdleTimeoutMaxTime = 300f; //blank screensaver after a certain time - this same time is used to restart the game from ScoreScreen

        #endregion


        ////////////////////////////////////////////////////////////////////////////////
        // FONT
        ////////////////////
        #region Fonts

        public const float FontScaleKidzpace = 0.7f;
        public const float FontScaleLargeWhite = 0.5f;

        #endregion
    }
}
