/*
 * Draws a single explosion sprite from the global sprite sheet, starting at a random rotation so
 * that repeated explosions look different. It stops drawing as soon as its animation is no longer
 * active, and it is tinted at 90 percent of the given fade.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

using GP.GeometryUtility;

namespace GP
{
    public class BombExplosionSprite : Sprite
    {
        public BombExplosionSprite(string tag, ExprState expressionState, float x, float y, float scale,
            GameScreen gameScreen, ScreenManager screenManager)
            : base(tag, expressionState, x, y, scale, gameScreen, screenManager)
        {
            // Any angle on the full circle, from -π to π.
            _rotation = Helpers.RandomHelper.NextFloat(-MathHelper.Pi, MathHelper.Pi);
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            if (!_supportsDrawing) { return; }
            // Once the animation has finished, the sprite simply stops drawing.
            if (!_animationController.IsActive) { return; }

            _fade = fade;
            // A fade of 1 gives white at 0.9 alpha, and a fade of 0.5 gives 0.45.
            _drawColor = Color.White * (_fade * 0.9f);

            if (_usesSpriteSheet && _animationController != null && _animationController.IsActive)
            {
                // The source rectangle follows the image name of the current animation frame in
                // the global sheet.
                _rectangle = _gameScreen.ScreenManager.SpriteSheetGlobal.SourceRectangle(
                                           _animationController.CurrentAnimationFrameImageName);
            }

            spriteBatch.Draw(_texture, _position, _rectangle, _drawColor, _rotation,
                _origin, _scale * _scaleWorld, _spriteEffects, _zOrder);
        }        
    }
}
