/*
 * Collects mouse, keyboard, gamepad and touch input once per tick and answers game and menu
 * queries from it. Update must run each tick. It shifts each current device state into a previous
 * slot, reads fresh state, and rebuilds the gesture list from the touch panel, from the simulator
 * found by Initialize, and from gestures queued through the InjectInput methods. The Is... queries
 * then compare current with previous state to detect fresh presses, or they scan the gesture list.
 * Most of them reset the idle timeout to 300 on a hit. The emulation methods turn mouse clicks and
 * drags into gesture samples and keep their own drag and hold bookkeeping across ticks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using PerformanceUtility.GameDebugTools;

namespace GP
{
    /// <summary>
    /// Helper for reading input from keyboard and gamepad. This class tracks both
    /// the current and previous state of the input device, and implements query
    /// properties for high level input actions such as "move up through the menu"
    /// or "pause the game".
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// Looked up from the game services in Initialize; null until then.
        /// </summary>
        private ScreenManager _screenManager;

        /// <summary>
        /// Initialize sets this to 300, and so do the high-level queries when they recognise input;
        /// no code in this class lowers it.
        /// </summary>
        private float _idleTimeoutTimeRemaining = 300f;
        public float IdleTimeoutTimeRemaining
        {
            get { return _idleTimeoutTimeRemaining; }
        }

        #region Initialization methods

        public InputState()
        {
            _currentKeyboardStates = new KeyboardState[maxInputs];
            _lastKeyboardStates = new KeyboardState[maxInputs];

            _currentGamePadStates = new GamePadState[maxInputs];
            _lastGamePadStates = new GamePadState[maxInputs];

            _gamePadWasConnected = new bool[maxInputs];
            _gamePadIsConnected = new bool[maxInputs];

            _gamePadButtonHeldTime_A = new float[maxInputs];
            _gamePadButtonHeldTime_B = new float[maxInputs];
            _gamePadButtonHeldTime_Y = new float[maxInputs];

            // HorizontalDrag is not in this set, so the horizontal branch of the mouse emulation
            // below is skipped unless other code changes EnabledGestures.
            TouchPanel.EnabledGestures =
                GestureType.Tap | GestureType.Hold |
                GestureType.Pinch |
                GestureType.FreeDrag | GestureType.Flick;
        }

        /// <summary>
        /// Resets the idle timeout and resolves the simulator and screen manager from the game
        /// services; call it before Update so simulated gestures are picked up. If no simulator
        /// service is registered, the field stays null and GenerateMultitouchGestures adds nothing.
        /// </summary>
        public void Initialize()
        {
            _idleTimeoutTimeRemaining = 300f;

            _multitouchSimulator = (MultitouchSimulator)GerbilPhysicsGame.GameServices.GetService(typeof(MultitouchSimulator));

            bool touchscreenAvailableWindows7 = GerbilPhysicsGame.IsTouchscreenAvailableWindows7;

            this._screenManager = (ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager));
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Reads the latest state of the keyboard and gamepad.
        /// </summary>
        public void Update(float elapsedTime)
        {
            // The previous tick's mouse state is kept so that presses, releases and movement can
            // be found by comparison.
            _lastMouseState = _currentMouseState;
            _currentMouseState = Mouse.GetState();
            // Held is recomputed each tick and is true only when the left button was down on both
            // this read and the previous one.
            _mouseLeftButtonIsHeld = false;
            // Pixel delta since the last tick, e.g. last (100, 50) and now (104, 47) gives (4,
            // -3), length 5.
            _mouseMovement = new Vector2(_currentMouseState.X - _lastMouseState.X, _currentMouseState.Y - _lastMouseState.Y);

            if ((this._lastMouseState.LeftButton == ButtonState.Pressed) &&
                this._currentMouseState.LeftButton == ButtonState.Pressed)
            {
                _mouseLeftButtonIsHeld = true;
                // Accumulates while held; it is reset to zero only in
                // GenerateEmulatedGestures_Windows, when a drag completes or a hold is reported.
                _mouseLeftButtonHeldTime += elapsedTime;
            }

            // Dragging starts once the button has been held across two reads and the cursor moved
            // more than one pixel this tick; the flag then stays set, even on ticks without
            // motion, until release.
            if (_mouseLeftButtonIsHeld && (_mouseMovement.Length() > 1f))
            {
                _mouseLeftButtonIsDragging = true;
            }

            // Cleared on the release tick itself, so on that tick GenerateEmulatedGestures_Windows
            // emits no drag sample and relies on _mouseLeftButtonWasDraggingLastTick instead.
            if ((_lastMouseState.LeftButton == ButtonState.Pressed) && (_currentMouseState.LeftButton == ButtonState.Released))
            {
                _mouseLeftButtonIsDragging = false;
            }

            // Keyboard state is kept per player index, using the PlayerIndex overload of
            // Keyboard.GetState.
            for (int i = 0; i < maxInputs; i++)
            {
                _lastKeyboardStates[i] = _currentKeyboardStates[i];
                _currentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
            }

            for (int i = 0; i < maxInputs; i++)
            {
                _lastGamePadStates[i] = _currentGamePadStates[i];
                _currentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                _gamePadIsConnected[i] = _currentGamePadStates[i].IsConnected;

                // Latches: once a pad has been seen connected this stays true, since nothing in
                // this class sets it back to false. IsGamePause compares it with the current flag
                // to spot a pad that dropped out.
                if (_lastGamePadStates[i].IsConnected)
                {
                    _gamePadWasConnected[i] = true;
                }

                // Held time grows only while the button is down on two consecutive reads and falls
                // to zero on any other tick; IsNewButtonPress turns a hold beyond 5.0 into a
                // repeated press.
                if (_currentGamePadStates[i].IsButtonDown(Buttons.A) && _lastGamePadStates[i].IsButtonDown(Buttons.A))
                {
                    _gamePadButtonHeldTime_A[i] += elapsedTime;
                }
                else
                {
                    _gamePadButtonHeldTime_A[i] = 0;
                }

                if (_currentGamePadStates[i].IsButtonDown(Buttons.B) && _lastGamePadStates[i].IsButtonDown(Buttons.B))
                {
                    _gamePadButtonHeldTime_B[i] += elapsedTime;
                }
                else
                {
                    _gamePadButtonHeldTime_B[i] = 0;
                }

                if (_currentGamePadStates[i].IsButtonDown(Buttons.Y) && _lastGamePadStates[i].IsButtonDown(Buttons.Y))
                {
                    _gamePadButtonHeldTime_Y[i] += elapsedTime;
                }
                else
                {
                    _gamePadButtonHeldTime_Y[i] = 0;
                }
            }

            // Touches are read fresh each tick; TouchState and IsTouchAny look only at this
            // snapshot.
            _touchState = TouchPanel.GetState();
            // Draining the platform queue completely here means each panel gesture appears in
            // exactly one tick's list.
            this._gestures.Clear();
            while (TouchPanel.IsGestureAvailable)
            {
                GestureSample gesture = TouchPanel.ReadGesture();
                this._gestures.Add(gesture);
            }

            // Simulator gestures are appended after the panel's, and injected ones last; order
            // matters to IsTap, IsFlick and IsHold, which return the first match.
            GenerateMultitouchGestures();
            
            if (_gesturesInjected.Count > 0)
            {
                Logging.WriteLine("LOG: InputState.Update received injected gestures, count = {0}", _gesturesInjected.Count);
                this._gestures.AddRange(_gesturesInjected);
                // Clearing here delivers each injected gesture once, so an InjectInput_GestureTap
                // call affects only the next Update.
                _gesturesInjected.Clear();
            }
        }

        // multitouch from PC Emulator
        MultitouchSimulator _multitouchSimulator;

        /// <summary>
        /// Appends every gesture the simulator has queued; skipped when Initialize found no
        /// simulator or was not called.
        /// </summary>
        void GenerateMultitouchGestures()
        {
            if (_multitouchSimulator != null)
            {
                while (_multitouchSimulator.IsGestureAvailable)
                {
                    this._gestures.Add(_multitouchSimulator.ReadGesture());
                }
            }
        }

        /// <summary>
        /// Creates gestures by reading touchscreen, mouse or keyboard
        /// </summary>
        void GenerateEmulatedGestures()
        {
            if (_gestures.Count != 0) // if we're simulating mouse drags we already have gestures
            {
                return;
            }

            // Mouse emulation runs only when no panel, simulated or injected gesture arrived this
            // tick, and the keyboard step runs only if the mouse produced nothing, so at most one
            // emulated source feeds the list per tick.
            GenerateEmulatedGestures_Windows();
            if (_gestures.Count > 0) // generate simulated gestures once per tick only
            {
                return;
            }

            GenerateEmulatedGesturesKeyboardZoom();
        }

        void GenerateEmulatedGestures_TouchscreenWin7()
        {
        }

        /// <summary>
        /// Reports a Tap at the cursor when any of the three mouse buttons is released this tick;
        /// the conditions short-circuit, so one Tap is added even if several buttons are released
        /// together.
        /// </summary>
        void GenerateEmulatedGestures_KidzpaceHack()
        {
            if (IsNewMouseButtonRelease(MouseButtons.LeftButton) ||
                IsNewMouseButtonRelease(MouseButtons.MiddleButton) ||
                IsNewMouseButtonRelease(MouseButtons.RightButton))
            {
                Vector2 pos = GetRawInput_MousePosition();
                Vector2 delta = Vector2.Zero;
                GestureType gestureType = GestureType.Tap;
                // The GestureSample arguments are type, timestamp, position, second position,
                // delta and second delta; only the type and position carry data here.
                GestureSample gestureSample = new GestureSample(gestureType, TimeSpan.Zero, pos, Vector2.Zero, delta, Vector2.Zero);
                this._gestures.Add(gestureSample);
            }
        }

        /// <summary>
        /// Turns the left mouse button into drag, drag-complete, hold and tap samples, using the
        /// flags and held time that Update maintains.
        /// </summary>
        void GenerateEmulatedGestures_Windows()
        {
            if (_mouseLeftButtonIsDragging)
            {
                // Remembered so that the release tick, when Update has already cleared the
                // dragging flag, can report DragComplete.
                _mouseLeftButtonWasDraggingLastTick = true;

                Vector2 pos = GetRawInput_MousePosition();
                Vector2 delta = _mouseMovement;
                GestureSample gestureSample;

                // check for horizontal drag
                if ((Math.Abs(delta.X) > Math.Abs(delta.Y)) &&
                    ((TouchPanel.EnabledGestures & GestureType.HorizontalDrag) == GestureType.HorizontalDrag))
                {
                    // HorizontalDrag is chosen only for mostly horizontal motion and only when
                    // that gesture is enabled. E.g. delta (5, 2) gives HorizontalDrag if enabled,
                    // while (2, 5) gives FreeDrag either way; with the constructor's set, every
                    // mouse drag becomes FreeDrag.
                    gestureSample = new GestureSample(
                        GestureType.HorizontalDrag,
                        TimeSpan.Zero,
                        pos,
                        Vector2.Zero,
                        delta,
                        Vector2.Zero);
                }
                else
                {
                    gestureSample = new GestureSample(
                        GestureType.FreeDrag,
                        TimeSpan.Zero,
                        pos,
                        Vector2.Zero,
                        delta,
                        Vector2.Zero);
                }

                this._gestures.Add(gestureSample);
            }

            if (IsNewMouseButtonRelease(MouseButtons.LeftButton))
            {
                Vector2 pos = GetRawInput_MousePosition();
                Vector2 delta = Vector2.Zero;
                GestureType gestureType = GestureType.Tap;

                // Order decides the type: a completed drag resets the held time first, so the hold
                // test below cannot override DragComplete.
                if (_mouseLeftButtonWasDraggingLastTick)
                {
                    _mouseLeftButtonWasDraggingLastTick = false;
                    _mouseLeftButtonHeldTime = 0.0f;

                    gestureType = GestureType.DragComplete;
                }

                // A release after more than 1.1 of held time without a drag becomes Hold; at 1/60
                // per tick that takes about 67 ticks held, and the first pressed tick adds nothing
                // because held time needs the button down on both reads.
                if (_mouseLeftButtonHeldTime > 1.1f)
                {
                    gestureType = GestureType.Hold;
                    _mouseLeftButtonHeldTime = 0.0f;
                }

                GestureSample gestureSample = new GestureSample(gestureType, TimeSpan.Zero, pos, Vector2.Zero, delta, Vector2.Zero);

                this._gestures.Add(gestureSample);
            }
        }

        void GenerateEmulatedGesturesKeyboardZoom()
        {
        }

        /// <summary>
        /// A fresh Space, Enter or A on a keyboard, or a fresh A or Start on a pad, selects;
        /// playerIndex reports whose device matched.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // keyboard keys from ScreenManager.HandleInput()
            if (IsNewKeyPress(Keys.Space, controllingPlayer, out playerIndex) ||
                IsNewKeyPress(Keys.Enter, controllingPlayer, out playerIndex) ||
                IsNewKeyPress(Keys.A, controllingPlayer, out playerIndex))
            {
                // While the debug console has focus the method returns false at once, so gamepad
                // buttons are not checked on that tick either.
                if (DebugSystem.Instance.DebugCommandUI.Focused == true)
                {
                    // Can not select with debug console open
                    return false;
                }

                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            // Look for Gamepad button presses
            if (IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex) ||
                IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            return false;
        }

        // returns percentage of trigger press, 10%-100%
        public bool IsGameSlowMotion(PlayerIndex controllingPlayer, out float slowMotionAmount)
        {
            // Returns true once the right trigger passes 0.1. E.g. a trigger at 0.5 gives an
            // amount of 0.5, while 0.05 returns false with an amount of 0.
            bool isPressed = false;
            slowMotionAmount = 0.0f;

            // Create an input value from the right trigger
            float playerInput = _currentGamePadStates[(int)controllingPlayer].Triggers.Right;
            if (playerInput > 0.1f)
            {
                isPressed = true;
                // Clamp to a minimum of 10% to avoid a complete stop in movement
                slowMotionAmount = MathHelper.Clamp(playerInput, 0.1f, 1.0f);
            }
            return isPressed;
        }

        public bool IsGameTap(out Vector2 positionScreen)
        {
            return IsTap(out positionScreen);
        }

        /// <summary>
        /// Sums the deltas of every FreeDrag sample this tick, e.g. (3, 0) and (2, 1) give (5, 1);
        /// deltaScreen stays zero when there is none.
        /// </summary>
        public bool IsDrag(out Vector2 deltaScreen)
        {
            bool isDrag = false;

            deltaScreen = Vector2.Zero;
            foreach (GestureSample gestureSample in _gestures)
            {
                if (gestureSample.GestureType == GestureType.FreeDrag)
                {
                    deltaScreen += gestureSample.Delta;
                    _idleTimeoutTimeRemaining = 300f;
                    isDrag = true;
                }
            }

            return isDrag;
        }

        /// <summary>
        /// Same summing as IsDrag, but only over HorizontalDrag samples.
        /// </summary>
        public bool IsHorizontalDrag(out Vector2 deltaScreen)
        {
            bool isDrag = false;

            deltaScreen = Vector2.Zero;
            foreach (GestureSample gestureSample in _gestures)
            {
                if (gestureSample.GestureType == GestureType.HorizontalDrag)
                {
                    deltaScreen += gestureSample.Delta;
                    _idleTimeoutTimeRemaining = 300f;
                    isDrag = true;
                }
            }

            return isDrag;
        }

        /// <summary>
        /// Only the first Flick in the list is reported; for XNA flicks, Delta holds the flick
        /// velocity rather than a distance.
        /// </summary>
        public bool IsFlick(out Vector2 speedScreen)
        {
            speedScreen = Vector2.Zero;
            foreach (GestureSample gestureSample in _gestures)
            {
                if (gestureSample.GestureType == GestureType.Flick)
                {
                    speedScreen = gestureSample.Delta;
                    _idleTimeoutTimeRemaining = 300f;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True whenever this tick's snapshot holds at least one touch location, whatever its
        /// state.
        /// </summary>
        public bool IsTouchAny()
        {
            if (_touchState.Count > 0)
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The menu and game variants route to the same private check, so both give the same
        /// answer.
        /// </summary>
        public bool IsMenuTouch(out Vector2 positionScreen)
        {
            return IsTouch(out positionScreen);
        }

        public bool IsGameTouch(out Vector2 positionScreen)
        {
            return IsTouch(out positionScreen);
        }

        public bool IsMenuHold(out Vector2 positionScreen)
        {
            return IsHold(out positionScreen);
        }

        public bool IsGameHold(out Vector2 positionScreen)
        {
            return IsHold(out positionScreen);
        }

        /// <summary>
        /// Reports the position of the first Tap in this tick's list, which may come from the
        /// panel, the simulator, an injection or mouse emulation.
        /// </summary>
        bool IsTap(out Vector2 positionScreen)
        {
            positionScreen = Vector2.Zero;
            foreach (GestureSample gestureSample in _gestures)
            {
                if (gestureSample.GestureType == GestureType.Tap)
                {
                    positionScreen = gestureSample.Position;
                    _idleTimeoutTimeRemaining = 300f;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses only the first touch location; other simultaneous touches are ignored.
        /// </summary>
        bool IsTouch(out Vector2 positionScreen)
        {
            positionScreen = Vector2.Zero;
            if (IsTouchAny())
            {
                positionScreen = _touchState[0].Position;
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reports the position of the first Hold sample in this tick's list.
        /// </summary>
        bool IsHold(out Vector2 positionScreen)
        {
            positionScreen = Vector2.Zero;
            foreach (GestureSample gestureSample in _gestures)
            {
                if (gestureSample.GestureType == GestureType.Hold)
                {
                    positionScreen = gestureSample.Position;
                    _idleTimeoutTimeRemaining = 300f;
                    return true;
                }
            }
            return false;
        }

        // adds every pinch gesture of this tick to the list
        public bool IsPinch(ref List<GestureSample> gestureSampleList)
        {
            // Pinches are appended to the caller's list, which is never cleared here, so a reused
            // list keeps its earlier entries.
            bool isPinch = false;

            foreach (GestureSample gestureSample in _gestures)
            {
                if (gestureSample.GestureType == GestureType.Pinch)
                {
                    gestureSampleList.Add(gestureSample);
                    _idleTimeoutTimeRemaining = 300f;
                    isPinch = true;
                }
            }

            return isPinch;
        }

        public bool IsMenuX(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Look for key press
            if (IsNewKeyPress(Keys.X, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            // Look for Gamepad button press
            if (IsNewButtonPress(Buttons.X, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Escape or B on a keyboard, or B or Back on a pad, cancels; the keyboard is checked
        /// first, so playerIndex names the keyboard match when both occur.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex? controllingPlayer,
                                 out PlayerIndex playerIndex)
        {
            // Look for key press
            // from ScreenManager.HandleInput()
            if (IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
                IsNewKeyPress(Keys.B, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            // Look for Gamepad button press
            if (IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex) ||
                IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each direction accepts the arrow key, the d-pad, or the left stick, which XNA reports as
        /// a direction button once it is pushed far enough.
        /// </summary>
        public bool IsMenuUp(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Look for key press
            if (IsNewKeyPress(Keys.Up, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            // Look for Gamepad button press
            if (IsNewButtonPress(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
                IsNewButtonPress(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            return false;
        }

        public bool IsMenuDown(PlayerIndex? controllingPlayer,
                               out PlayerIndex playerIndex)
        {
            // Look for key press
            if (IsNewKeyPress(Keys.Down, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            // Look for Gamepad button press
            if (IsNewButtonPress(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
                IsNewButtonPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            return false;
        }

        public bool IsMenuLeft(PlayerIndex? controllingPlayer,
                               out PlayerIndex playerIndex)
        {
            // Look for key press
            if (IsNewKeyPress(Keys.Left, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            // Look for Gamepad button press
            if (IsNewButtonPress(Buttons.DPadLeft, controllingPlayer, out playerIndex) ||
                IsNewButtonPress(Buttons.LeftThumbstickLeft, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            return false;
        }

        public bool IsMenuRight(PlayerIndex? controllingPlayer,
                                out PlayerIndex playerIndex)
        {
            // Look for key press
            if (IsNewKeyPress(Keys.Right, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            // Look for Gamepad button press
            if (IsNewButtonPress(Buttons.DPadRight, controllingPlayer, out playerIndex) ||
                IsNewButtonPress(Buttons.LeftThumbstickRight, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pause is reported for a fresh Escape, Back or Start, for a pad that was connected before
        /// but is not now, or once for a pending InjectInput_Pause.
        /// </summary>
        public bool IsGamePause(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // keyboard keys from ScreenManager.HandleInput()
            if (IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            // Look for Gamepad button presses
            if (IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex) ||
                IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex))
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            // controllers suspended during gameplay, could just be MimimalProfile devices
            bool controllerSuspended = !_gamePadIsConnected[(int)playerIndex] && _gamePadWasConnected[(int)playerIndex];

            // playerIndex holds whatever the last IsNewButtonPress call wrote: the controlling
            // player when one was given, otherwise Four after the four-player scan. Because the
            // was-connected flag never resets, this returns true on every call while that pad
            // stays disconnected.
            if (controllerSuspended)
            {
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            if (_pauseInjected)
            {
                // The injected request is consumed here, so it yields a single pause.
                _pauseInjected = false;
                _idleTimeoutTimeRemaining = 300f;
                return true;
            }

            return false;
        }

        #endregion

        public GamePadState GetRawInput_Gamepad(PlayerIndex playerIndex)
        {
            // Returns the state read by the latest Update.
            return _currentGamePadStates[(int)playerIndex];
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so callers that change it change this
        /// object's state.
        /// </summary>
        public List<GestureSample> GetRawInput_GesturesLastNonEmpty()
        {
            return _gesturesLastNonEmpty;
        }

        /// <summary>
        /// Same instance as Gestures; its contents are replaced on the next Update.
        /// </summary>
        public List<GestureSample> GetRawInput_Gestures()
        {
            return this._gestures;
        }

        /// <summary>
        /// Gestures queued between updates; Update appends them to _gestures and then empties this
        /// list.
        /// </summary>
        List<GestureSample> _gesturesInjected = new List<GestureSample>();

        public void InjectInput_GestureTap(Vector2 pos)
        {
            // The timestamp and deltas are zero; only the position is meaningful.
            GestureSample tap_gest = new GestureSample(GestureType.Tap, TimeSpan.Zero, pos, Vector2.Zero, Vector2.Zero, Vector2.Zero);
            _gesturesInjected.Add(tap_gest);
        }

        bool _pauseInjected;

        /// <summary>
        /// The position argument is not stored; only the flag is set, and IsGamePause clears it
        /// when it reports the pause.
        /// </summary>
        public void InjectInput_Pause(Vector2 pos)
        {
            _pauseInjected = true;
        }

        /// <summary>
        /// Cursor position in window coordinates as of the latest Update.
        /// </summary>
        public Vector2 GetRawInput_MousePosition()
        {
            Vector2 v = new Vector2(_currentMouseState.X, _currentMouseState.Y);
            return v;
        }

        /// <summary>
        /// Helper for checking if this button was just pressed/released
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // With a controlling player, only that player's keyboard is tested; a fresh press
            // means the key is down now and was up on the previous read.
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;
                int i = (int)playerIndex;

                return (_currentKeyboardStates[i].IsKeyDown(key) &&
                        _lastKeyboardStates[i].IsKeyUp(key));
            }
            else
            {
                // Without a controlling player, players One to Four are tried in order and the
                // first match wins; if none matches, the last call leaves playerIndex as Four.
                return (IsNewKeyPress(key, PlayerIndex.One, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Two, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Three, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Four, out playerIndex));
            }
        }

        /// <summary>
        /// Helper for checking if this button was just pressed/released
        /// </summary>
        public bool IsNewKeyRelease(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;
                int i = (int)playerIndex;

                return (_currentKeyboardStates[i].IsKeyUp(key) &&
                        _lastKeyboardStates[i].IsKeyDown(key));
            }
            else
            {
                // Players are tried One to Four, as in IsNewKeyPress, with the same Four fallback
                // for playerIndex.
                return (IsNewKeyRelease(key, PlayerIndex.One, out playerIndex) ||
                        IsNewKeyRelease(key, PlayerIndex.Two, out playerIndex) ||
                        IsNewKeyRelease(key, PlayerIndex.Three, out playerIndex) ||
                        IsNewKeyRelease(key, PlayerIndex.Four, out playerIndex));
            }
        }

        /// <summary>
        /// Helper for checking if this button was just pressed/released
        /// </summary>
        public bool IsNewMouseButtonPress(MouseButtons button)
        {
            // Compares the two stored mouse reads; any other MouseButtons value returns false.
            switch (button)
            {
                case MouseButtons.LeftButton:
                    return (this._lastMouseState.LeftButton == ButtonState.Released &&
                            this._currentMouseState.LeftButton == ButtonState.Pressed);
                case MouseButtons.MiddleButton:
                    return (this._lastMouseState.MiddleButton == ButtonState.Released &&
                            this._currentMouseState.MiddleButton == ButtonState.Pressed);
                case MouseButtons.RightButton:
                    return (this._lastMouseState.RightButton == ButtonState.Released &&
                            this._currentMouseState.RightButton == ButtonState.Pressed);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Helper for checking if this button was just pressed/released
        /// </summary>
        public bool IsNewMouseButtonRelease(MouseButtons button)
        {
            // A release means pressed on the previous read and released on the current one; this
            // drives the tap, hold and drag-complete emulation.
            switch (button)
            {
                case MouseButtons.LeftButton:
                    return (this._lastMouseState.LeftButton == ButtonState.Pressed &&
                            this._currentMouseState.LeftButton == ButtonState.Released);
                case MouseButtons.MiddleButton:
                    return (this._lastMouseState.MiddleButton == ButtonState.Pressed &&
                            this._currentMouseState.MiddleButton == ButtonState.Released);
                case MouseButtons.RightButton:
                    return (this._lastMouseState.RightButton == ButtonState.Pressed &&
                            this._currentMouseState.RightButton == ButtonState.Released);
                default:
                    return false;
            }
        }

        // controllingPlayer is set to any player with a button pressed
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;
                int i = (int)playerIndex;

                // A fresh press means the button is down now and was up on the previous read.
                bool press = _currentGamePadStates[i].IsButtonDown(button) &&
                       _lastGamePadStates[i].IsButtonUp(button);

                // A button that is still down after more than 5.0 of held time counts as a new
                // press, and its timer restarts, so holding A, B or Y repeats the press roughly
                // every 5.0; at 1/60 per tick the first repeat comes after about 301 ticks. Other
                // buttons never repeat. The timer restarts only when this check fires.
                if (press == false)
                {
                    if (button == Buttons.A)
                    {
                        if (_gamePadButtonHeldTime_A[i] > 5.0f)
                        {
                            press = true;
                            _gamePadButtonHeldTime_A[i] = 0.0f;
                        }
                    }
                    else
                    {
                        if (button == Buttons.B)
                        {
                            if (_gamePadButtonHeldTime_B[i] > 5.0f)
                            {
                                press = true;
                                _gamePadButtonHeldTime_B[i] = 0.0f;
                            }
                        }
                        else
                        {
                            if (button == Buttons.Y)
                            {
                                if (_gamePadButtonHeldTime_Y[i] > 5.0f)
                                {
                                    press = true;
                                    _gamePadButtonHeldTime_Y[i] = 0.0f;
                                }
                            }
                        }
                    }
                }

                return press;
            }
            else
            {
                // Players are tried One to Four and the first press wins; because of
                // short-circuiting, the hold timers of later players are not touched on that call.
                return (IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Four, out playerIndex));
            }
        }

        /// <summary>
        /// Helper for checking if this button was just pressed/released
        /// </summary>
        public bool IsNewButtonRelease(Buttons button, PlayerIndex controllingPlayer)
        {
            // There is no any-player form here; the caller must name the player.
            int i = (int)controllingPlayer;

            bool release = _currentGamePadStates[i].IsButtonUp(button) && _lastGamePadStates[i].IsButtonDown(button);
            return release;
        }

        /// <summary>
        /// Helper for checking if this button is held down
        /// </summary>
        public bool IsButtonHeld(Buttons button, PlayerIndex controllingPlayer)
        {
            int i = (int)controllingPlayer;

            // Down on both reads, so the first tick of a press does not yet count as held.
            bool held = _currentGamePadStates[i].IsButtonDown(button) && _lastGamePadStates[i].IsButtonDown(button);

            return held;
        }

        /// <summary>
        /// Helper for checking if this key is held down
        /// </summary>
        public bool IsKeyHeld(Keys key, PlayerIndex controllingPlayer)
        {
            int i = (int)controllingPlayer;

            // Down on both reads, so the first tick of a key press does not yet count as held.
            bool held = _currentKeyboardStates[i].IsKeyDown(key) && _lastKeyboardStates[i].IsKeyDown(key);

            return held;
        }

        // Persistant state
        MouseState _lastMouseState;
        MouseState _currentMouseState;

        /// <summary>
        /// Left-button held time in elapsedTime units; see Update and
        /// GenerateEmulatedGestures_Windows for where it grows and resets.
        /// </summary>
        float _mouseLeftButtonHeldTime;
        bool _mouseLeftButtonIsHeld;
        bool _mouseLeftButtonIsDragging;
        bool _mouseLeftButtonWasDraggingLastTick;

        Vector2 _mouseMovement;

        /// <summary>
        /// One slot per PlayerIndex value; the queries cast PlayerIndex directly to an index into
        /// these arrays.
        /// </summary>
        const int maxInputs = 4;
        readonly KeyboardState[] _currentKeyboardStates;
        readonly KeyboardState[] _lastKeyboardStates;
        readonly GamePadState[] _currentGamePadStates;
        readonly GamePadState[] _lastGamePadStates;
        readonly bool[] _gamePadIsConnected;
        readonly bool[] _gamePadWasConnected;

        readonly float[] _gamePadButtonHeldTime_A;
        readonly float[] _gamePadButtonHeldTime_B;
        readonly float[] _gamePadButtonHeldTime_Y;

        // Latest touches (empty if none detected)
        TouchCollection _touchState;
        public TouchCollection TouchState
        {
            get { return _touchState; }
        }

        // Replaced in each Update, de-queued from XNA gestures
        readonly List<GestureSample> _gestures = new List<GestureSample>();
        /// <summary>
        /// Exposes the live list, which Update clears and refills each tick.
        /// </summary>
        public List<GestureSample> Gestures
        {
            get { return _gestures; }
        }

        readonly List<GestureSample> _gesturesLastNonEmpty = new List<GestureSample>();

        Vector2 _dragRawestCumul;

    } // end InputState
}
