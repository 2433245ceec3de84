/*
 * Runs a short scripted tutorial for one level, in which a talking gerbil appears, shows one or
 * more message popups and then leaves. LoadContent picks a builder by tutorial name. The builder
 * loads a gerbil texture and appends the steps of its script, and LoadContent then creates the
 * talking sprite hidden. Update is called each frame and walks the step list one step at a time.
 * Each step's action runs once when the step starts: switching player input and camera tutorial
 * mode, showing or hiding the gerbil, opening a popup, or creating a highlight. The step then
 * waits for a countdown, or for a popup dismissal that the event handlers report through shared
 * flags. LoadContent must run before Update or Draw, because it builds the script and the sprite
 * they use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using GP.Physics;
using GP.Localisation;

namespace GP
{
    /// <summary>
    /// Coordinates the tutorial, of which there is a specific one for each level.  This class is mainly for producing 
    /// gerbils which talk and explain the controls to the player in a stepwise manner.
    /// </summary>
    public sealed class TutorialSystem
    {
        /// <summary>
        /// Tutorial names accepted by LoadContent. The same string is passed to
        /// TutorialManager.RegisterTutorialAsViewed when the script finishes, so each value serves
        /// both to select a script and to record that it was viewed.
        /// </summary>
        public const string TutorialBomb        = "Bomb";
        public const string TutorialExploder    = "Exploder";
        public const string TutorialDisint      = "Disint";
        public const string TutorialFlora       = "Flora";
        public const string TutorialIron        = "Iron";
        public const string TutorialIronDefence = "IronDefence";
        public const string TutorialPickups     = "Pickups";
        public const string TutorialRedAlarm    = "RedAlarm";
        public const string TutorialPipe        = "Pipe";
        public const string TutorialWipeout     = "Wipeout";
        public const string TutorialCombo       = "Combo";
        public const string TutorialNose        = "Nose";
        public const string TutorialBombUndo    = "BombUndo";
        public const string TutorialSkip        = "Skip";
        public const string TutorialIce         = "Ice";
        public const string TutorialPenguin     = "Penguin";


        #region STRUCTS AND ENUMS


        /// <summary>
        /// How a step ends. PopupClosed waits until a popup's Accepted or Cancelled handler sets a
        /// flag. TimerExpired waits until the countdown loaded from the step's Timer drops below
        /// zero.
        /// </summary>
        public enum ScriptStepEndType
        {
            PopupClosed,
            TimerExpired,
        }

        /// <summary>
        /// The action Update performs once when a step starts. Popup opens a message box with OK
        /// and Skip buttons, and PopupFinal opens one with only OK, so the last message cannot jump
        /// ahead. DoNothing only waits for its end condition.
        /// </summary>
        public enum ScriptStepType
        {
            ControlsChange,
            DoNothing,
            Popup,
            PopupFinal,
            GerbilAppear,
            GerbilDisappear
        }

        #endregion


        #region FIELDS


        /// <summary>
        /// Set once the step index runs past the end of the script, and read by callers through
        /// TutorialIsOver.
        /// </summary>
        public bool _tutorialIsOver;
        string _tutorialName;

        /// <summary>
        /// Chosen by the per-tutorial builder and handed to the sprite in LoadContent, so every
        /// builder must set it before LoadContent creates the sprite.
        /// </summary>
        Texture2D _gerbilTexture;
        /// <summary>
        /// Selects the iron or the normal talking sound each time a popup opens.
        /// </summary>
        bool _isGerbilTextureIron;
        Sprite _spriteGerbilTalking;
        /// <summary>
        /// Ordered steps of the current script. One builder fills it during each LoadContent call.
        /// </summary>
        List<ScriptStep> _scriptBook;
        /// <summary>
        /// Index of the step in progress. It is -1 before the first step because Update increments
        /// it before reading, and it equals the script length once the script has finished.
        /// </summary>
        int _scriptStepCurrentIndex;
        /// <summary>
        /// When true, the next Update advances the index and performs the new step's start action.
        /// </summary>
        bool _isNewScriptStepRequired;
        bool _runOnceResurrect;

        GameplayScreen _gameplayScreen;
        ScreenManager _screenManager;
        ContentManager _contentManager;
        LevelRepository _levelRepository;

        int _levelNumber;
        /// <summary>
        /// Countdown for the current TimerExpired step, loaded from that step's Timer when the step
        /// starts.
        /// </summary>
        float _timerForScriptPauses;
        /// <summary>
        /// Countdown to clearing all highlights after the tutorial ends. -1 means inactive, and it
        /// fires only once because it is decremented only while positive.
        /// </summary>
        float _timerForHighlightKill = -1;
        /// <summary>
        /// Set by either popup handler and consumed by the step monitor in Update, so one dismissal
        /// advances one step.
        /// </summary>
        bool _messageBoxHasBeenDismissed;
        /// <summary>
        /// Set only by the Skip handler, and makes the step monitor jump to the closing step of the
        /// script.
        /// </summary>
        bool _tutorialHasBeenDismissed;

        #endregion


        #region PROPERTIES

        /// <summary>
        /// True only after every step, including the closing disappear step, has run.
        /// </summary>
        public bool TutorialIsOver
        {
            get { return _tutorialIsOver; }
        }

        #endregion


        #region CONSTANTS


        /// <summary>
        /// Pauses counted down by the elapsedTime given to Update. The initial delay follows the
        /// input lock and the gerbil's appearance, the step delay follows each closed popup, and
        /// the end delay follows the gerbil's disappearance.
        /// </summary>
        const float _timeDelayInitial       = 0.7f;
        const float _timeDelayStep          = 0.45f;
        const float _timeDelayEnd           = 0.1f;


        #endregion


        #region STRUCTS


        /// <summary>
        /// One entry of the script, with nullable members so a step can leave out what its type
        /// does not use. Update reads IsControlAvailable for ControlsChange steps, PopupMessage and
        /// PopupTopLeft for both popup types, Timer for TimerExpired steps and High1Rect for any
        /// step. PopupTopLeft must have a value on popup steps because Update reads its Value
        /// directly.
        /// </summary>
        struct ScriptStep
        {
            public ScriptStepType ScriptStepType;
            public ScriptStepEndType ScriptStepEndType;
            public bool? IsControlAvailable;
            public float? Timer;
            public string PopupMessage;
            public Vector2? PopupTopLeft;
            public Rectangle? High1Rect;
            public string High1Desc;
            public Vector2? High1DescLoc;
            public Rectangle? High2Rect;
            public string High2Desc;
            public Vector2? High2DescLoc;
        }


        #endregion


        #region INITIALIZATION


        /// <summary>
        /// Tutorial system constructor with the name of the tutorial to run.
        /// </summary>
        public TutorialSystem(GameplayScreen gameplayScreen, string tutorialName)
        {
            // Caches the screen manager and the objects reached through it. Nothing is loaded or
            // built until LoadContent runs.
            _tutorialName = tutorialName;
            _gameplayScreen = gameplayScreen;
            _screenManager = _gameplayScreen.ScreenManager;
            _contentManager = _screenManager.ContentManager;
            _levelRepository = _screenManager.LevelRepository;
            // Copied as a plain int when the object is constructed.
            _levelNumber = _gameplayScreen.CurrentLevelNumber;
        }
        public void Initialize()
        {
        }
        /// <summary>
        /// Builds the tutorial.
        /// </summary>
        /// <returns></returns>
        public bool LoadContent()
        {
            Logging.WriteLine("LOG: Tutorial with name {0} is being prepared", _tutorialName);

            // Reset so the script starts empty with no step run yet. The first Update then moves
            // the index from -1 to 0 and runs step 0's action.
            _scriptBook = new List<ScriptStep>(4);
            _scriptStepCurrentIndex = -1;
            _isNewScriptStepRequired = true;
            _tutorialIsOver = false;

            bool loadedOK = true;

            // Dispatches on an exact, case-sensitive string match. Each branch loads a gerbil
            // texture and appends its script's steps to _scriptBook.
            if (_tutorialName == TutorialBomb)
                LoadContent_Bomb();
            else if (_tutorialName == TutorialExploder)
                LoadContent_Exploder();
            else if (_tutorialName == TutorialDisint)
                LoadContent_Disint();
            else if (_tutorialName == TutorialFlora)
                LoadContent_Flora();
            else if (_tutorialName == TutorialIron)
                LoadContent_Iron();
            else if (_tutorialName == TutorialIronDefence)
                LoadContent_IronDefence();
            else if (_tutorialName == TutorialPickups)
                LoadContent_Pickups();
            else if (_tutorialName == TutorialRedAlarm)
                LoadContent_RedAlarm();
            else if (_tutorialName == TutorialPipe)
                LoadContent_Pipe();
            else if (_tutorialName == TutorialWipeout)
                LoadContent_Wipeout();
            else if (_tutorialName == TutorialCombo)
                LoadContent_Combo();
            else if (_tutorialName == TutorialNose)
                LoadContent_Nose();
            else if (_tutorialName == TutorialSkip)
                LoadContent_Skip();
            else if (_tutorialName == TutorialBombUndo)
                LoadContent_BombUndo();
            else if (_tutorialName == TutorialIce)
                LoadContent_Ice();
            else if (_tutorialName == TutorialPenguin)
                LoadContent_Penguin();
            else
            {
                // An unknown name leaves the script empty and makes the method return false
                // without creating the gerbil sprite.
                Logging.WriteLine("ERROR: The tutorial with name {0} could not be loaded, name is invalid", _tutorialName);
                // Setting the index to 0 on an empty script makes it equal the script length, so
                // Update's length check stops any step from running.
                _scriptStepCurrentIndex = 0;
                _isNewScriptStepRequired = false;
                loadedOK = false;
            }

            if (loadedOK)
            {
                // The base location is shifted by the game's bottom-right push vector, the same
                // offset Update adds to every popup position.
                Vector2 spriteStartLocation = new Vector2(1158, 658);
                spriteStartLocation += GerbilPhysicsGame.PushVectorToGetBottomRightMovement;
                _spriteGerbilTalking = new Sprite("gerbil talking", ExprState.None, spriteStartLocation.X,
                        spriteStartLocation.Y, 1.0f, _gameplayScreen, _screenManager);

                Vector2 gerbilInitialScaling = new Vector2(512, 512);
                // Loaded with the texture the builder chose, at an initial 512 by 512 scaling. It
                // starts hidden and is shown only when a GerbilAppear step runs.
                _spriteGerbilTalking.Load(Dashboard.DimsTexturesTutorialGerbil, _gerbilTexture, gerbilInitialScaling, AppearanceType.Bounce);
                _spriteGerbilTalking.IsVisible = false;
            }

            return loadedOK;
        }

        /// <summary>
        /// Builds the script for the Exploder tutorial.
        /// </summary>
        private void LoadContent_Exploder()
        {
            // Loaded through the screen manager's gameplay content manager, like the texture in
            // every other builder.
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\FriendlyGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            // A single message gives the five-step layout, and its only popup is PopupFinal, so
            // this tutorial offers no Skip button.
            CreateScriptSimple(defaultPopupPosition, TutorialResource.Exploder_01);
        }

        /// <summary>
        /// Builds the script for the Bomb tutorial.
        /// </summary>
        private void LoadContent_Bomb()
        {
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\FriendlyGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            CreateScriptSimple(defaultPopupPosition, TutorialResource.Bomb_01);
        }

        /// <summary>
        /// Builds a simple script depending on the number of messages supplied.
        /// </summary>
        private void CreateScriptSimple(Vector2 defaultPopupPosition, string s1)
        {
            // Appends 2n + 3 steps for n messages: lock input and wait, show the gerbil and wait,
            // each message as a popup followed by a pause, then hide the gerbil. With one message
            // that is 5 steps: ControlsChange (0.7), GerbilAppear (0.7), PopupFinal, DoNothing
            // (0.45), GerbilDisappear (0.1).
            ScriptStep scriptStep;


            // Locking input also puts the camera into tutorial mode. No step in the script unlocks
            // it; Update restores input only after the last step has run.
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.ControlsChange,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    IsControlAvailable = false,
                    Timer = _timeDelayInitial,
                });
            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilAppear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayInitial,
            });

            // The only message is the final one, so its popup has OK but no Skip.
            scriptStep = new ScriptStep();
            scriptStep.ScriptStepType = ScriptStepType.PopupFinal;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s1;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            // No highlight for this step, because Update creates one only when High1Rect has a
            // value.
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            // Short pause after the popup closes, before the gerbil is hidden.
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            // The closing step. Skip lands here because Update sets the index to the length minus
            // 2 and then advances it once.
            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilDisappear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayEnd,
            });
        }

        /// <summary>
        /// Builds a simple script depending on the number of messages supplied.
        /// </summary>
        private void CreateScriptSimple(Vector2 defaultPopupPosition, string s1, string s2)
        {
            // Two messages give 7 steps: the first message is a skippable Popup at index 2, and
            // the second is the PopupFinal at index 4.
            ScriptStep scriptStep;


            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.ControlsChange,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    IsControlAvailable = false,
                    Timer = _timeDelayInitial,
                });
            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilAppear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayInitial,
            });

            scriptStep = new ScriptStep();
            // Not the last message, so it gets both OK and Skip. Skip from here sets the index to
            // 5, so the next Update runs only the GerbilDisappear step at index 6.
            scriptStep.ScriptStepType = ScriptStepType.Popup;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s1;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            scriptStep = new ScriptStep();
            // Last message, shown with OK only.
            scriptStep.ScriptStepType = ScriptStepType.PopupFinal;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s2;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            // Index 6, the last of the 7 steps; the next advance ends the tutorial.
            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilDisappear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayEnd,
            });
        }

        /// <summary>
        /// Builds a simple script depending on the number of messages supplied.
        /// </summary>
        private void CreateScriptSimple(Vector2 defaultPopupPosition, string s1, string s2, string s3)
        {
            // Three messages give 9 steps, with skippable popups at indexes 2 and 4.
            ScriptStep scriptStep;


            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.ControlsChange,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    IsControlAvailable = false,
                    Timer = _timeDelayInitial,
                });
            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilAppear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayInitial,
            });

            scriptStep = new ScriptStep();
            scriptStep.ScriptStepType = ScriptStepType.Popup;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s1;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            scriptStep = new ScriptStep();
            scriptStep.ScriptStepType = ScriptStepType.Popup;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s2;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            // Final message at index 6 of 9, shown without a Skip button.
            scriptStep = new ScriptStep();
            scriptStep.ScriptStepType = ScriptStepType.PopupFinal;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s3;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilDisappear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayEnd,
            });
        }

        /// <summary>
        /// Builds a simple script depending on the number of messages supplied.
        /// </summary>
        private void CreateScriptSimple(Vector2 defaultPopupPosition, string s1, string s2, string s3, string s4)
        {
            // Four messages give 11 steps, with skippable popups at indexes 2, 4 and 6 and the
            // final popup at index 8.
            ScriptStep scriptStep;


            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.ControlsChange,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    IsControlAvailable = false,
                    Timer = _timeDelayInitial,
                });
            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilAppear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayInitial,
            });

            scriptStep = new ScriptStep();
            scriptStep.ScriptStepType = ScriptStepType.Popup;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s1;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            scriptStep = new ScriptStep();
            scriptStep.ScriptStepType = ScriptStepType.Popup;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s2;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            scriptStep = new ScriptStep();
            scriptStep.ScriptStepType = ScriptStepType.Popup;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s3;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            // Final message at index 8; it is followed by the pause at 9 and GerbilDisappear at
            // 10.
            scriptStep = new ScriptStep();
            scriptStep.ScriptStepType = ScriptStepType.PopupFinal;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = s4;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilDisappear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayEnd,
            });
        }

        /// <summary>
        /// Builds the script for the Skip tutorial.
        /// </summary>
        private void LoadContent_Skip()
        {
            // Wizard gerbil texture with two messages, giving the 7-step layout.
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\WizardGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Skip_01,
                TutorialResource.Skip_02);
        }

        /// <summary>
        /// Builds the script for the Pickups tutorial.
        /// </summary>
        private void LoadContent_Pickups()
        {
            // Written out by hand rather than with CreateScriptSimple so the second message can
            // carry a highlight. Otherwise it matches the two-message layout of 7 steps.
            ScriptStep scriptStep;

            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\FriendlyGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.ControlsChange,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    IsControlAvailable = false,
                    Timer = _timeDelayInitial,
                });
            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilAppear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayInitial,
            });

            // First message: a skippable Popup at index 2.
            scriptStep = new ScriptStep();
            scriptStep.ScriptStepType = ScriptStepType.Popup;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = TutorialResource.Pickup_01;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            scriptStep.High1Rect = null;
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            scriptStep = new ScriptStep();
            // Final popup at index 4. It carries the highlight, which Update creates in the same
            // frame the popup opens.
            scriptStep.ScriptStepType = ScriptStepType.PopupFinal;
            scriptStep.ScriptStepEndType = ScriptStepEndType.PopupClosed;
            scriptStep.PopupMessage = TutorialResource.Pickup_02;
            scriptStep.PopupTopLeft = defaultPopupPosition;
            // Given in unshifted coordinates. Update adds the top-left push vector before creating
            // the highlight with a 3.5 value, and all highlights are deleted 4.5 after the
            // tutorial ends.
            scriptStep.High1Rect = new Rectangle(118, 157, 132, 68);
            scriptStep.High1Desc = null;
            scriptStep.High1DescLoc = null;
            _scriptBook.Add(scriptStep);
            _scriptBook.Add(new ScriptStep()
                {
                    ScriptStepType = ScriptStepType.DoNothing,
                    ScriptStepEndType = ScriptStepEndType.TimerExpired,
                    Timer = _timeDelayStep,
                });

            // Closing step, reached either normally or by Skip from the first popup.
            _scriptBook.Add(new ScriptStep()
            {
                ScriptStepType = ScriptStepType.GerbilDisappear,
                ScriptStepEndType = ScriptStepEndType.TimerExpired,
                Timer = _timeDelayEnd,
            });
        }

        /// <summary>
        /// Builds the script for the Flora tutorial.
        /// </summary>
        private void LoadContent_Flora()
        {
            // Three messages, 9 steps.
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\FriendlyGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Flora_01,
                TutorialResource.Flora_02,
                TutorialResource.Flora_03);
        }

        /// <summary>
        /// Builds the script for the Disint tutorial.
        /// </summary>
        private void LoadContent_Disint()
        {
            // One message, 5 steps, no Skip button.
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\FriendlyGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Disint_01);
        }

        /// <summary>
        /// Builds the script for the Red Alarm tutorial.
        /// </summary>
        private void LoadContent_RedAlarm()
        {
            // Uses its own texture, but the normal talking sound, because _isGerbilTextureIron is
            // false.
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\RedAlarmGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.RedAlarm_01,
                TutorialResource.RedAlarm_02);
        }

        /// <summary>
        /// Builds the script for the Pipe tutorial.
        /// </summary>
        private void LoadContent_Pipe()
        {
            // Two messages, 7 steps.
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\WizardGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Pipe_01,
                TutorialResource.Pipe_02);
        }

        /// <summary>
        /// Builds the script for the Wipeout tutorial.
        /// </summary>
        private void LoadContent_Wipeout()
        {
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\WizardGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            // The only four-message script here, 11 steps.
            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Wipeout_01,
                TutorialResource.Wipeout_02,
                TutorialResource.Wipeout_03,
                TutorialResource.Wipeout_04);
        }

        /// <summary>
        /// Builds the script for the Combo tutorial.
        /// </summary>
        private void LoadContent_Combo()
        {
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\WizardGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            // Three messages, 9 steps.
            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Combo_01,
                TutorialResource.Combo_02,
                TutorialResource.Combo_03);
        }

        /// <summary>
        /// Builds the script for the Nose kill tutorial.
        /// </summary>
        private void LoadContent_Nose()
        {
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\FriendlyGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            // Two messages, 7 steps.
            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Nose_01,
                TutorialResource.Nose_02);
        }

        /// <summary>
        /// Builds the script for the Bomb undo Tutorial.
        /// </summary>
        private void LoadContent_BombUndo()
        {
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\FriendlyGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            // Three messages, 9 steps.
            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.BombUndo_01,
                TutorialResource.BombUndo_02,
                TutorialResource.BombUndo_03);
        }

        /// <summary>
        /// Builds the script for the IronDefence tutorial.
        /// </summary>
        private void LoadContent_IronDefence()
        {
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\IronGerbil");
            // Makes every popup in this script play the iron talking sound.
            _isGerbilTextureIron = true;

            // Places its popups at 560, 200, up and to the left of the 660, 300 used by most
            // scripts. Update still adds the bottom-right push vector.
            Vector2 defaultPopupPosition = new Vector2(560, 200);

            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.IronDefence_01,
                TutorialResource.IronDefence_02,
                TutorialResource.IronDefence_03);
        }

        /// <summary>
        /// Builds the script for the Iron Gerbil tutorial.
        /// </summary>
        private void LoadContent_Iron()
        {
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\IronGerbil");
            // The iron texture, so popups play the iron talking sound.
            _isGerbilTextureIron = true;

            // Popups at 640, 280, slightly offset from the usual 660, 300.
            Vector2 defaultPopupPosition = new Vector2(640, 280);

            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Iron_01,
                TutorialResource.Iron_02,
                TutorialResource.Iron_03);
        }

        /// <summary>
        /// Builds the script for the Ice Gerbil tutorial.
        /// </summary>
        private void LoadContent_Ice()
        {
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\FriendlyGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            // One message, 5 steps.
            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Ice_01);
        }

        /// <summary>
        /// Builds the script for the Penguin tutorial.
        /// </summary>
        private void LoadContent_Penguin()
        {
            _gerbilTexture = _screenManager.ContentManagerGameplay.Load<Texture2D>(@"Textures\Tutorials\FriendlyGerbil");
            _isGerbilTextureIron = false;

            Vector2 defaultPopupPosition = new Vector2(660, 300);

            // Two messages, 7 steps.
            CreateScriptSimple(defaultPopupPosition,
                TutorialResource.Penguin_01,
                TutorialResource.Penguin_02);
        }

        #endregion


        // TOMBSTONE STATE


        public TutorialSystemTombStoneState GetTombStoneState()
        {
            // Only the current step index is saved. -1 means no step has started, and a value
            // equal to the script length means the script has finished.
            TutorialSystemTombStoneState tsxss = new TutorialSystemTombStoneState();
            tsxss.ScriptStepNumber = _scriptStepCurrentIndex;
            return tsxss;
        }
        public void SetTombStoneState(TutorialSystemTombStoneState tstss)
        {
        }


        #region GAMELOOP AND DRAW


        /// <summary>
        /// Progresses through the tutorial steps.  For most steps user stops, listens to dialog, then
        /// presses a key.  For some steps the dialog is accompanied by a pause ot allow the user to carry
        /// out an action.
        /// </summary>
        /// <param name="elapsedTime"></param>
        public void Update(float elapsedTime)
        {
            // Nothing advances while the gameplay screen is not Active, so step timers, the sprite
            // and the highlight countdown all pause with it.
            if (_gameplayScreen.ScreenState != ScreenState.Active)
                return;

            _spriteGerbilTalking.Update(elapsedTime);

            // NEW HIGHLIGHT MANAGER
            if (_timerForHighlightKill > 0)
            {
                // Runs before the end-of-script check below, so the clearing still happens on
                // frames after the tutorial is over, when Update returns early. For example, set
                // to 4.5 at the end, it falls below zero after 4.5 of elapsed time, deletes every
                // highlight once, and then stays negative.
                _timerForHighlightKill -= elapsedTime;

                if (_timerForHighlightKill < 0)
                {
                    _screenManager.EffectsManager.DeleteEffect_HighlightsAll();
                    Logging.WriteLine("LOG: TutorialSystem.Update is deleting any and all highlights");
                }
            }


            // RESURRECTION
            if (_screenManager.IsApplicationInstancePreserved == true && _screenManager.RunOnceIsApplicationInstancePreserved_Tutorial == false)
            {
                // After the application instance is preserved, the index steps back one so the
                // increment below re-runs the step in progress, for example reopening its popup:
                // index 4 becomes 3 and is advanced back to 4. The clamp keeps the not-started
                // value at -1, and the screen manager's run-once flag stops this from repeating.
                _scriptStepCurrentIndex -= 1;
                if (_scriptStepCurrentIndex < -1)
                    _scriptStepCurrentIndex = -1;
                _isNewScriptStepRequired = true;
                _screenManager.SetRunOnceApplicationInstancePreserved_Tutorial(true);
            }


            // CHANGE, WHEN NECESSARY, THE SCRIPT STEP NUMBER
            ScriptStep ss;

            // A finished script stops here, because the index stays equal to the script length
            // after the end handling.
            if (_scriptStepCurrentIndex >= _scriptBook.Count)
                return;

            // If a new step is upon us then carry out any associated action.
            if (_isNewScriptStepRequired == true)
            {
                // Advance first and test afterwards, so moving past the last step triggers the end
                // handling instead of an out-of-range read.
                _scriptStepCurrentIndex++;
                if (_scriptStepCurrentIndex >= _scriptBook.Count)
                {
                    // End of the script: mark it over, start the 4.5 highlight countdown and
                    // record this tutorial name as viewed. Then give input back and leave camera
                    // tutorial mode, undoing the ControlsChange at the start.
                    _tutorialIsOver = true;
                    _timerForHighlightKill = 4.5f;
                    _screenManager.TutorialManager.RegisterTutorialAsViewed(_tutorialName);
                    _gameplayScreen.SetPlayerInput(true);
                    _gameplayScreen.Camera.SetTutorialMode(false);
                    return;
                }
                ScriptStep scriptStep = _scriptBook[_scriptStepCurrentIndex];
                ScriptStepType sst = scriptStep.ScriptStepType;

                if (sst == ScriptStepType.ControlsChange)
                {
                    // A ControlsChange without a value changes nothing. When it has one, camera
                    // tutorial mode is always set to the opposite of player input.
                    if (scriptStep.IsControlAvailable.HasValue)
                    {
                        _gameplayScreen.SetPlayerInput(scriptStep.IsControlAvailable.Value);
                        _gameplayScreen.Camera.SetTutorialMode(!scriptStep.IsControlAvailable.Value);
                    }
                }
                else if (sst == ScriptStepType.Popup)
                {
                    // Popup positions are given in unshifted coordinates and moved by the same
                    // bottom-right push vector as the gerbil sprite.
                    Vector2 topLeft = scriptStep.PopupTopLeft.Value + GerbilPhysicsGame.PushVectorToGetBottomRightMovement;
                    string message = scriptStep.PopupMessage;
                    MessageBoxTutorialScreen mbtsp = new MessageBoxTutorialScreen(message, MessageBoxButtons.OKSkip, topLeft);
                    // Accepted advances to the next step. Cancelled, the Skip button, jumps to the
                    // closing step through OnTutorialDismissed.
                    mbtsp.Accepted += OnMessageBoxDismissed;
                    mbtsp.Cancelled += OnTutorialDismissed;
                    _screenManager.AddScreen(mbtsp, PlayerIndex.One);
                    // The talking sound is panned from the gerbil sprite's position, and its kind
                    // follows the texture the builder chose.
                    if (_isGerbilTextureIron)
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.BlockTalkingTutorialIron, 1.0f, 0, _spriteGerbilTalking.PositionPanForAudio);
                    else
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.BlockTalkingTutorial, 1.0f, 0, _spriteGerbilTalking.PositionPanForAudio);
                }
                else if (sst == ScriptStepType.PopupFinal)
                {
                    Vector2 topLeft = scriptStep.PopupTopLeft.Value + GerbilPhysicsGame.PushVectorToGetBottomRightMovement;
                    string message = scriptStep.PopupMessage;
                    // Only Accepted is subscribed here, matching the OK-only buttons, so the final
                    // message has no Skip path.
                    MessageBoxTutorialScreen mbts = new MessageBoxTutorialScreen(message, MessageBoxButtons.OK, topLeft);
                    mbts.Accepted += OnMessageBoxDismissed;
                    _screenManager.AddScreen(mbts, PlayerIndex.One);
                    if (_isGerbilTextureIron)
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.BlockTalkingTutorialIron, 1.0f, 0, _spriteGerbilTalking.PositionPanForAudio);
                    else
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.BlockTalkingTutorial, 1.0f, 0, _spriteGerbilTalking.PositionPanForAudio);
                }
                else if (sst == ScriptStepType.GerbilAppear)
                {
                    // Appear and disappear play the same sound; only the visibility differs.
                    _spriteGerbilTalking.IsVisible = true;
                    _screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuMedalAppear, 1.0f, 0, _spriteGerbilTalking.PositionPanForAudio);
                }
                else if (sst == ScriptStepType.GerbilDisappear)
                {
                    _spriteGerbilTalking.IsVisible = false;
                    _screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuMedalAppear, 1.0f, 0, _spriteGerbilTalking.PositionPanForAudio);
                }

                // Any step type can carry a highlight. Its rectangle is shifted by the top-left
                // push vector, while popups use the bottom-right one.
                if (scriptStep.High1Rect.HasValue)
                {
                    Rectangle r1 = scriptStep.High1Rect.Value;
                    r1.X += (int)GerbilPhysicsGame.PushVectorToGetTopLeftMovement.X;
                    r1.Y += (int)GerbilPhysicsGame.PushVectorToGetTopLeftMovement.Y;

                    int id = _screenManager.EffectsManager.CreateHighlightEffect(r1, 3.5f, null, Vector2.Zero, false);
                    Logging.WriteLine("LOG: TutorialSystem.Update created highlight with handle {0}", id);
                }

                // Only timed steps load the countdown, and they fall back to 1 when the step has
                // no Timer. Popup steps leave it untouched and wait on the dismiss flags instead.
                if (scriptStep.ScriptStepEndType == ScriptStepEndType.TimerExpired)
                {
                    if (scriptStep.Timer.HasValue)
                        _timerForScriptPauses = (float)scriptStep.Timer.Value;
                    else
                        _timerForScriptPauses = 1;
                }


                Logging.WriteLine("LOG: TutorialSystem.Update processing step {0} type {1}", _scriptStepCurrentIndex, scriptStep.ScriptStepType);


                // Cleared so the start action runs once per step. The step monitor below sets it
                // again once the step's end condition is met.
                _isNewScriptStepRequired = false;
            }


            // STEP MONITOR - CHECK IF THE STEP IS ABOUT TO END
            ss = _scriptBook[_scriptStepCurrentIndex];

            if (ss.ScriptStepEndType == ScriptStepEndType.PopupClosed)
            {
                // The flag is consumed here, so a single OK advances exactly one step.
                if (_messageBoxHasBeenDismissed == true)
                {
                    _isNewScriptStepRequired = true;
                    _messageBoxHasBeenDismissed = false;
                }
                // Tested after the plain dismissal above, which Skip also triggers, so Skip
                // overrides it. The index moves to the length minus 2 and the next increment lands
                // on the last step, GerbilDisappear. In a 7-step script, Skip on the popup at
                // index 2 sets the index to 5, and the next Update runs step 6.
                if ( _tutorialHasBeenDismissed == true)
                {
                    _scriptStepCurrentIndex = _scriptBook.Count - 2;
                    _isNewScriptStepRequired = true;
                    _tutorialHasBeenDismissed = false;
                }
            }
            else if (ss.ScriptStepEndType == ScriptStepEndType.TimerExpired)
            {
                // The step advances only once the countdown is below zero, not when it reaches
                // exactly zero. A 0.45 pause with 0.1 elapsed per frame advances on its fifth
                // frame, at about -0.05.
                if (_timerForScriptPauses >= 0)
                    _timerForScriptPauses -= elapsedTime;

                if (_timerForScriptPauses < 0)
                    _isNewScriptStepRequired = true;
            }
        }

        /// <summary>
        /// Common event handler shared by all popup PopupScreens.
        /// </summary>
        private void OnMessageBoxDismissed(object sender, PlayerIndexEventArgs e)
        {
            // Handles OK on every popup. Update reads the flag on its next active frame.
            _messageBoxHasBeenDismissed = true;
        }

        /// <summary>
        /// Common event handler shared by all popup PopupScreens.
        /// </summary>
        private void OnTutorialDismissed(object sender, PlayerIndexEventArgs e)
        {
            // Sets both flags. Update checks the skip flag after the dismiss flag, so the jump to
            // the closing step wins over a plain advance.
            _messageBoxHasBeenDismissed = true;
            _tutorialHasBeenDismissed = true;
        }

        public void Draw(float elapsedTime, SpriteBatch sb)
        {
            // Draws the gerbil sprite with the gameplay screen's current TransitionAlpha.
            // LoadContent must have created the sprite first.
            _spriteGerbilTalking.Draw(elapsedTime, sb, _screenManager.SpriteFonts.MenuSpriteFont, _gameplayScreen.TransitionAlpha);
        }


        #endregion

    }
}
