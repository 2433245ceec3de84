/*
 * Draws a full-screen splash made of a cloud background, two gerbil images, an hourglass and a
 * bottom title bar, optionally preceded by a logo image. LoadContent loads the textures through
 * the screen's own ContentManager and computes, once, the scales and positions for the current
 * FullScreen size. DrawMainGerbils uses those values every frame. Update adds elapsed seconds to
 * _timer. Draw uses the timer and _splashMode to choose between the logo and the gerbil scene, and
 * shows the gerbil scene while the game is recovering from tombstoning.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace GP
{
    #region SplashScreen

    internal class SplashScreen : MenuScreen
    {
        #region Fields
        ContentManager _contentManager;
        Texture2D _splashScreenTextureMS;
        Texture2D _splashScreenClouds;
        Texture2D _splashScreenGerbilLarge;
        Texture2D _splashScreenGerbilSmall;
        Texture2D _splashScreenHourglass;
        Texture2D _splashScreenBottomBar;
        Texture2D _splashScreenLayerTop;
        Texture2D _splashScreenLayerBottom;

        Rectangle _sourceRectClouds;
        Rectangle _targetRectGerbilLarge;
        Rectangle _targetRectGerbilSmall;
        float _scaleGerbilLarge;
        float _scaleGerbilSmall;
        float _scaleBottomBar;
        Vector2 _posLarge;
        Vector2 _posSmall;
        Vector2 _posHourglass;
        Vector2 _posBottomBar;

        /// <summary>
        /// Holds GerbilOnly, the enum's zero value, until it is assigned. Both LoadContent and Draw
        /// branch on it.
        /// </summary>
        SplashMode _splashMode;

        enum SplashMode
        {
            GerbilOnly,
            MicrosoftLegalThenGerbil,
            None
        }
	
        /// <summary>
        /// Seconds accumulated by Update. It stays 0 until the first Update runs.
        /// </summary>
        float _timer = 0;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public SplashScreen()
        {
            // Zero transition times make the screen appear and leave at once, with no fade.
            TransitionOnTime = TimeSpan.FromSeconds(0.00);
            TransitionOffTime = TimeSpan.FromSeconds(0.00f);

            _contentManager = new ContentManager(GerbilPhysicsGame.GameServices);
            _contentManager.RootDirectory = "Content";    

            this._hasBackButton = false;
        }

        /// <summary>
        /// Initialize protected or virtual properties here. Base is no-op.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            cz.ConfigureForMenuUsage();
        }


        /// <summary>
        /// Loads graphics content for this screen through the screen's own
        /// ContentManager and precalculates the sizes and positions of the
        /// splash images.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // display legal screen?
            if (this._splashMode == SplashMode.MicrosoftLegalThenGerbil)
            {
                // The logo texture is loaded only in MicrosoftLegalThenGerbil mode, the only mode
                // in which Draw can draw it.
                _splashScreenTextureMS = _contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\ms_logo_hori");
            } 
            
            string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            _splashScreenClouds = _contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\SplashClouds");        
            _splashScreenGerbilLarge = _contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\GerbilLargeB");
            _splashScreenGerbilSmall = _contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\GerbilSmallB");
            _splashScreenHourglass = _contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\Hourglass");

            _splashScreenBottomBar = _contentManager.Load<Texture2D>(@"Textures\MenusKidz\SplashBottomTitleOnly");

            // precalculate some values
            // _sourceRectClouds, _posLarge, _targetRectLarge _scaleLarge _posSmall, _targetRectSmall, _scaleSmall
            this._sourceRectClouds = this._splashScreenClouds.Bounds.GetLargestRectangle(GerbilPhysicsGame.AspectRatio);

            // valid values for display resolution: any

            float gerbelLargeAspectRatio = (float)this._splashScreenGerbilLarge.Bounds.Width / (float)this._splashScreenGerbilLarge.Bounds.Height;
            // The large gerbil's target is the rectangle that GetLargestRectangle returns from
            // FullScreen for the texture's own aspect ratio. Its scale is the target width divided
            // by the texture width; for example, a 960-wide target for an 800-wide texture gives
            // 1.2.
            this._targetRectGerbilLarge = GerbilPhysicsGame.FullScreen.GetLargestRectangle(gerbelLargeAspectRatio);
            this._scaleGerbilLarge = (float)_targetRectGerbilLarge.Width / (float)_splashScreenGerbilLarge.Width;

            
            float gerbelSmallAspectRatio = (float)this._splashScreenGerbilSmall.Bounds.Width / (float)this._splashScreenGerbilSmall.Bounds.Height;
            this._targetRectGerbilSmall = GerbilPhysicsGame.FullScreen.GetLargestRectangle(gerbelSmallAspectRatio);
            this._scaleGerbilSmall = (float)_targetRectGerbilSmall.Width / (float)_splashScreenGerbilSmall.Width;

            // The small gerbil is never scaled up more than the large one. If it computes 1.5
            // while the large gets 1.2, both draw at 1.2.
            if (this._scaleGerbilSmall > this._scaleGerbilLarge ) this._scaleGerbilSmall = this._scaleGerbilLarge;

            // The small gerbil is placed so that its target rectangle ends at the right and bottom
            // screen edges. The offset uses the target rectangle's size, not the size of the
            // texture at the possibly clamped scale.
            float xOffset = (GerbilPhysicsGame.FullScreen.Width - this._targetRectGerbilSmall.Width);
            float yOffset = (GerbilPhysicsGame.FullScreen.Height - this._targetRectGerbilSmall.Height);
            this._posSmall = new Vector2(xOffset, yOffset);

            this._posLarge = Vector2.Zero;


            // The hourglass uses the small gerbil's scale, with its right edge on the screen's
            // right edge and its top at 0. For example, screen width 1280, texture width 200 and
            // scale 0.8 give x = 1280 − 160 = 1120.
            float hourglassXOffset = (GerbilPhysicsGame.FullScreen.Width - this._splashScreenHourglass.Width * this._scaleGerbilSmall);
            float hourglassYOffset = (0);
            this._posHourglass = new Vector2(hourglassXOffset, hourglassYOffset);

            // The bottom bar is stretched to the full screen width and pinned to the bottom. For
            // example, a 640 by 100 bar on a 1280 by 720 screen gets scale 2 and y = 720 − 200 =
            // 520.
            this._scaleBottomBar = (float)GerbilPhysicsGame.FullScreen.Width / (float)_splashScreenBottomBar.Width;
            this._posBottomBar = new Vector2(0, GerbilPhysicsGame.FullScreen.Height - this._splashScreenBottomBar.Height * this._scaleBottomBar);
        }
        #endregion

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            this._timer += elapsedTime;

            // Passing false for coveredByOtherScreen makes the base update treat this screen as
            // uncovered, even when another screen lies over it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime); // for transitions

	        SpriteBatch sb = this.ScreenManager.SpriteBatch;
                        
            // With null states SpriteBatch uses its defaults, including alpha blending, and
            // applies no transform, so the splash positions are in FullScreen pixels.
            sb.Begin(SpriteSortMode.Deferred, null, null, null, null, null, null); // runs on it's own without cz matrix
            
            Color col = Color.White;
            // the splash is shown again while recovering from tombstoning

            if(GerbilPhysicsGame.IsRecoveringFromTombstoneOrFAS)
            {
                DrawMainGerbils(sb, col);
            }
            else if (this._splashMode == SplashMode.MicrosoftLegalThenGerbil) 
            {
                // The logo is shown only while _timer is still 0, that is, before the first
                // Update. After one Update of, say, 0.016 seconds, the gerbil scene is drawn
                // instead.
                if (this._timer > 0)
                {
                    DrawMainGerbils(sb, col);
                }
                else
                {
                    sb.Draw(this._splashScreenTextureMS, GerbilPhysicsGame.FullScreen, col);
                }
            }
            else
            {
                DrawMainGerbils(sb, col);
            }
 
            sb.End();
        }

        void DrawMainGerbils(SpriteBatch sb, Color col)
        {
            // In deferred mode the draw order sets the layering: the clouds go first as the
            // background, then the small and large gerbils, then the hourglass, with the bottom
            // bar on top. The clouds texture is cropped to _sourceRectClouds and stretched over
            // FullScreen.
            sb.Draw(this._splashScreenClouds, GerbilPhysicsGame.FullScreen, this._sourceRectClouds, col);
            sb.Draw(this._splashScreenGerbilSmall, this._posSmall, null, col, 0f, Vector2.Zero, this._scaleGerbilSmall, SpriteEffects.None, 0f);
            sb.Draw(this._splashScreenGerbilLarge, this._posLarge, null, col, 0f, Vector2.Zero, _scaleGerbilLarge, SpriteEffects.None, 0f);

            sb.Draw(this._splashScreenHourglass, this._posHourglass, null, col, 0f, Vector2.Zero, _scaleGerbilSmall, SpriteEffects.None, 0f);

            sb.Draw(this._splashScreenBottomBar, this._posBottomBar, null, col, 0f, Vector2.Zero, _scaleBottomBar, SpriteEffects.None, 0f);
            
        }

        public override void UnloadContent()
        {
            this.Dispose();
            base.UnloadContent();
        }
    }
    #endregion
}
