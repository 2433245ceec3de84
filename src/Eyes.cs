/*
 * Draws a block's eyes and runs their idle blinking. The eye image is looked up in the global
 * sprite sheet by a name built from the block's style, its expression string and a direction
 * string, so the source rectangle is re-fetched whenever that string changes. Load must run before
 * Draw: it stores the texture, fetches the first rectangle and fills the origin list with a
 * style-specific offset. Update only blinks while the eyes are in the normal state and the block
 * is idle, and Draw only draws in the normal state.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

using GP.Helpers;

namespace GP
{
    public class Eyes
    {
        public EyeStateTracking EyeStateTracking;
        public EyeState EyeState;

        protected string _imageNameEye
        {
            // For example, a square block's eyes are looked up as "Eyes" + "Square" + its
            // expression string + "NN".
            get { return "Eyes" + _block.BlockStyle.ToString() + _block.ImageExpressionString +
                    _imageEyeDirectionString; }
        }
        protected float _eyeAngle;

        public Vector2 EyeStateTrackingTarget;

        protected Rectangle _rectangleEye;

        /// <summary>
        /// Filled by Load; each origin produces one drawn eye.
        /// </summary>
        private List<Vector2> _eyeOriginList = new List<Vector2>();

        /// <summary>
        /// Holds either "NN", the only value GetImageEyeDirectionString returns, or "Blink" while a
        /// blink is showing.
        /// </summary>
        protected string _imageEyeDirectionString = "NN";

        private Vector2 _origin = Vector2.Zero;

        private ScreenManager _screenManager;
        private GameScreen _gameScreen;
        private Block _block;
        private Texture2D _texture;
        private Vector2 _scale;

        //parameters and variables for blinking eyes
        bool _isBlinking;
        float _blinkIntervalTimer;
        float _blinkDurationTimer;

        public Eyes(Block block, ScreenManager screenManager, GameScreen gameScreen)
        {
            _block = block;
            _screenManager = screenManager;
            _gameScreen = gameScreen;

            // The first blink check comes after 2 seconds plus a random extra, which staggers
            // blocks created together.
            _blinkIntervalTimer = 2.0f + RandomHelper.NextFloat();
            // The first blink lasts between 0.075 and 0.15 seconds.
            _blinkDurationTimer = 0.15f * RandomHelper.NextFloat(0.5f, 1.0f);
        }

        public void Update(float elapsedTime)
        {
            // The interval timer runs in every state, so a check can already be due when the block
            // returns to idle.
            _blinkIntervalTimer -= elapsedTime;

            if (this.EyeState == EyeState.Normal)
            {
                _eyeAngle = 0.0f;

                if (_block.ExpressionState == ExprState.Idle)
                {
                    // Restores the normal look if the string was left changed, but never cuts a
                    // blink short.
                    if ((this._imageEyeDirectionString != GetImageEyeDirectionString(_eyeAngle)) && (!_isBlinking))
                    {
                        this._imageEyeDirectionString = GetImageEyeDirectionString(_eyeAngle);
                        this._rectangleEye = _screenManager.SpriteSheetGlobal.SourceRectangle(this._imageNameEye);
                    }

                    if (_blinkIntervalTimer < 0.0f)
                    {
                        // A check is due every 2 seconds, and each check has a 20 percent chance
                        // to start a blink.
                        _blinkIntervalTimer = 2.0f;
                        if (RandomHelper.NextFloat() < 0.2f)
                        {
                            _isBlinking = true;
                            this._imageEyeDirectionString = "Blink";
                            this._rectangleEye = _screenManager.SpriteSheetGlobal.SourceRectangle(this._imageNameEye);
                        }
                    }

                    if (_isBlinking)
                    {
                        _blinkDurationTimer -= elapsedTime;
                        if (_blinkDurationTimer < 0.0f)
                        {
                            _isBlinking = false;
                            // Later blinks last 0.15 seconds plus a random extra.
                            _blinkDurationTimer = 0.15f + RandomHelper.NextFloat();

                            _imageEyeDirectionString = GetImageEyeDirectionString(_eyeAngle);
                            this._rectangleEye = _screenManager.SpriteSheetGlobal.SourceRectangle(this._imageNameEye);
                        }
                    }
                }
            }
        }

        public void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade, float zOrder)
        {
            Color drawColor = Color.White * fade;

            // The scale is read every frame so the eyes follow the block's current scale.
            _scale = _block.Scale;

            if (this.EyeState == EyeState.Normal)
            {
                foreach (Vector2 origin in _eyeOriginList)
                {
                    // Every eye shares the block's position, rotation and scale; only the origin
                    // differs, which places each eye at its own spot on the block.
                    spriteBatch.Draw(_texture, _block.Position, _rectangleEye, drawColor,
                        _block.Rotation, origin, _scale, SpriteEffects.None, zOrder);
                }
            }
        }

        private void DebugDisplay(SpriteBatch spriteBatch, string debugName, String debugStr, Vector2 debugTextPos)
        {
            String str = debugName + ": " + debugStr;
            // Writes "name: value" in black using the details font, anchored at the block's
            // origin.
            spriteBatch.DrawString(_screenManager.SpriteFonts.DetailsFont, str, debugTextPos, Color.Black,
                0.0f, _block.Origin, 1.0f, SpriteEffects.None, 0);
        }

        private string GetImageEyeDirectionString(float _eyeAngle)
        {
            // The angle is ignored, so the eyes always use the "NN" direction.
            return "NN";
        }

        public void Load(Texture2D texture, Vector2 scale, string imageConfigString)
        {
            _texture = texture;
            // This lookup depends on the block's style and expression already being set.
            _rectangleEye = _screenManager.SpriteSheetGlobal.SourceRectangle(_imageNameEye);
            Rectangle rect = _rectangleEye;

            _scale = _block.Scale;

            Vector2 positionAdjustmentForEyes;

            // Offsets differ by style, for example (10, -17) for a square. They are passed with
            // the rectangle and the config string to build the origin list, and any other style
            // gets no offset.
            if (_block.BlockStyle == BlockStyle.Square)
            {
                positionAdjustmentForEyes = new Vector2(10.0f, -17.0f);
            }
            else if (_block.BlockStyle == BlockStyle.Circle)
            {
                positionAdjustmentForEyes = new Vector2(-10.0f, -20.0f);
            }
            else if (_block.BlockStyle == BlockStyle.Pyramid)
            {
                positionAdjustmentForEyes = new Vector2(-12.0f, -9.0f);
            }
            else
            {
                positionAdjustmentForEyes = Vector2.Zero;
            }

            Actor.AddToOriginList(_eyeOriginList, imageConfigString, rect, positionAdjustmentForEyes);
        }
    }
}
