/*
 * Draws cinematic black bars along the top and bottom of the 1280 by 720 HUD that grow in and
 * shrink away. SetStateOn arms a delay, and Update counts it down and then moves through
 * TransitionOn, On, TransitionOff and Off, turning a timer into a 0 to 1 transition amount over
 * 1.2 seconds. Draw cubes that amount to set the bar heights. Initialize sizes the bars to cover
 * the extra area on displays that are not 16:9, and the tombstone methods save only the state and
 * timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace GP
{
    public sealed class LetterBox
    {
        private float _transitionAmount;
        private GameplayScreen _gameplayScreen;
        private ScreenManager _screenManager;
        private float _timer;
        private float _delayBeforeStarting;
        private LetterBoxState _letterBoxState = LetterBoxState.Off;
        private float _fullHeightLetterTop;
        private float _fullHeightLetterBottom;
        private int _fullWidth;
        private int _stretchVerticalPerStrip;
        private int _stretchHorizontalTotal;

        public LetterBox(GameplayScreen gameplayScreen)
        {
            _gameplayScreen = gameplayScreen;
            _screenManager = _gameplayScreen.ScreenManager;
        }

        public void Initialize()
        {
            int padding = 80;

            // Wider displays get bars extended sideways by twice the push vector's X plus 80 of
            // padding; narrower ones get each bar extended vertically by the absolute Y plus 80.
            if (GerbilPhysicsGame.AspectRatio > 16.0f / 9.0f)
            {
                //wider than 16 by 9
                _stretchVerticalPerStrip = 0;
                _stretchHorizontalTotal = (int)(GerbilPhysicsGame.PushVectorToGetTopRightMovement.X * 2) + padding;
            }
            else
            {
                _stretchVerticalPerStrip = (int)Math.Abs(GerbilPhysicsGame.PushVectorToGetTopRightMovement.Y) + padding;
                _stretchHorizontalTotal = 0;
            }

            // The bars have a base height of 158.4 at the top and 108 at the bottom, each grown by
            // the vertical stretch.
            _fullHeightLetterTop = 158.4f + _stretchVerticalPerStrip; 
            _fullHeightLetterBottom = 108f + _stretchVerticalPerStrip; 
            _fullWidth = 1280 + _stretchHorizontalTotal;
        }

        public void LoadContent()
        {

        }

        public LetterBoxTombStoneState GetTombStoneState()
        {
            LetterBoxTombStoneState lbtss = new LetterBoxTombStoneState();

            // The transition amount and start delay are not saved; Update recomputes the amount
            // from the state and timer.
            lbtss.LetterBoxState = _letterBoxState;
            lbtss.Timer = _timer;

            return lbtss;
        }

        public void SetTombStoneState(LetterBoxTombStoneState lbtss)
        {
            _letterBoxState = lbtss.LetterBoxState;
            _timer = lbtss.Timer;
        }

        public void Update(GameTime gameTime, float elapsedTime)
        {
            // While a delay is pending, Update returns early; once the delay drops below zero,
            // TransitionOn begins in the same frame.
            if (_delayBeforeStarting > 0)
            {
                _delayBeforeStarting -= elapsedTime;

                if (_delayBeforeStarting < 0)
                {
                    _letterBoxState = LetterBoxState.TransitionOn;
                }
                else
                {
                    return;
                }
            }

            switch (_letterBoxState)
            {
                case LetterBoxState.TransitionOn:
                    // The timer counts up toward 1.2 seconds; for example, a timer of 0.6 gives an
                    // amount of 0.5.
                    _timer += elapsedTime;
                    if (_timer > 1.2f)
                    {
                        _letterBoxState = LetterBoxState.On;
                        _transitionAmount = 1.0f;
                    }
                    else
                    {
                        _transitionAmount = _timer / 1.2f;
                    }
                    break;
                case LetterBoxState.On:
                    _transitionAmount = 1.0f;
                    break;
                case LetterBoxState.TransitionOff:
                    // Counts down from the current timer, so turning off partway through growing
                    // reverses from the current height.
                    _timer -= elapsedTime;
                    if (_timer < 0)
                    {
                        _letterBoxState = LetterBoxState.Off;
                        _transitionAmount = 0.0f;
                    }
                    else
                    {
                        _transitionAmount = _timer / 1.2f;
                    }
                    break;
                case LetterBoxState.Off:
                    _transitionAmount = 0.0f;
                    break;
            }
        }

        public void SetStateOn(float delay)
        {
            // Only arms the delay; the state changes later, in Update.
            _delayBeforeStarting = delay;
        }

        public void SetStateOff()
        {
            _letterBoxState = LetterBoxState.TransitionOff;
        }


        public void Draw(GameTime gameTime, SpriteBatch sb)
        {
            if (_letterBoxState != LetterBoxState.Off)
            {
                //_transitionAmount goes from 0 to 1
                float slowFade = (float)Math.Pow(_transitionAmount, 3);

                // Half the horizontal stretch shifts the bars left so the overhang is even on both
                // sides.
                int margin = _stretchHorizontalTotal / 2;

                // The top bar starts above the visible area by the vertical stretch and grows
                // downward; at an amount of 0.5 the cube gives 0.125 of its full height.
                Rectangle rTop = new Rectangle((0 - margin), (0 - _stretchVerticalPerStrip), _fullWidth, (int)(_fullHeightLetterTop * slowFade));

                sb.Draw(_screenManager.BlankTexture, rTop, Color.Black);

                int bottomHeight = (int)(_fullHeightLetterBottom * slowFade);

                // The bottom bar is anchored at 720 plus the stretch and grows upward as its
                // height increases.
                Rectangle rBottom = new Rectangle((0 - margin), (int)(720 - bottomHeight) + _stretchVerticalPerStrip, _fullWidth, bottomHeight);
                sb.Draw(_screenManager.BlankTexture, rBottom, Color.Black);
            }
        }
    }
}
