/*
 * Draws a full-screen background image behind the menu screens. The texture is loaded through the
 * screen's own ContentManager, which is created lazily so that UnloadContent releases only this
 * screen's assets. Each frame, Draw computes a source region from the texture bounds, the game's
 * aspect ratio and 1.2f, then stretches that region to the full screen, faded by the transition
 * alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace GP
{
    class BackgroundScreen : GameScreen
    {
        ContentManager _content;
        Texture2D _backgroundTexture;

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            // The check stops a repeated LoadContent call from creating a second content manager.
            if (_content == null)
            {
                _content = new ContentManager(ScreenManager.Game.Services, "Content");
                _content.RootDirectory = "Content";
            }

            _backgroundTexture = _content.Load<Texture2D>("Textures/Menus/Background");
        }


        public override void UnloadContent()
        {
            _content.Unload();
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passing false for coveredByOtherScreen means the base update never treats this
            // screen as covered, even while menus sit on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null);

          // Only this region of the texture is drawn; it is scaled to fill the FullScreen
          // rectangle.
          Rectangle temp =   _backgroundTexture.Bounds.GetLargestRectangle(GerbilPhysicsGame.AspectRatio, 1.2f);

            spriteBatch.Draw(_backgroundTexture, GerbilPhysicsGame.FullScreen, temp, Color.White * TransitionAlpha);
            spriteBatch.End();
        }
    }
}
