/*
 * Shows a static about page. LoadContent fills the inherited _strings list with the title,
 * platform, version and support lines. Draw renders those lines centred through the base class's
 * DrawTextStrings under the HUD camera matrix. The back button is drawn inside the same sprite
 * batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GP
{
    class AboutMenuScreen : MenuScreen
    {
        /// <summary>
        /// Sets the top menu position and enables the back button, which the Draw override later
        /// renders with DrawBackButton.
        /// </summary>
        public AboutMenuScreen()
            : base(Localisation.MenuResource.AboutMenu_Title, true, 5)
        {
            _positionTopMenuItem = Dashboard.menuItemTopLeft_AboutMenuScreen;
            _hasBackButton = true;
        }

        public override void Initialize()
        {
            base.Initialize();

            cz.ConfigureForMenuUsage();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Clearing first means a second LoadContent call rebuilds the list instead of
            // appending a duplicate set of lines.
            _strings.Clear();
            _strings.Add(new MenuScreenString() { Text = Localisation.MenuResource.MainMenu_GameTitle, Scale = 1.05f, Color = Color.Wheat });
            _strings.Add(new MenuScreenString() { Text = Localisation.MenuResource.AboutMenu_ForAndroid, Scale = 1.1f, Color =  Color.LightBlue });
            // This entry has no text, only a scale, so it sits between the platform line and the
            // version line.
            _strings.Add(new MenuScreenString() { Text = null, Scale = 0.77f });
            // Builds the label, then ": ", then the name and number joined by a dot; for example a
            // name of "1" and number "4" gives "<label>: 1.4".
            string version = Localisation.MenuResource.AboutMenu_Version + ": " + Dashboard.VersionName + "." + Dashboard.VersionNumber;
            _strings.Add(new MenuScreenString() { Text = version, Scale = 0.91f, Color =  Color.LightBlue });
            _strings.Add(new MenuScreenString() { Text = Localisation.MenuResource.AboutMenu_Support01, Scale = 0.91f,Color =  Color.LightBlue });
            _strings.Add(new MenuScreenString() { Text = Localisation.MenuResource.AboutMenu_Support02, Scale = 0.77f, Color =  Color.LightBlue });
        }

        public override void HandleInput(InputState input, GameTime gameTime)
        {
            //Deny HandleInput duty to the base, as any player can control
            ControllingPlayer = null;

            base.HandleInput(input, gameTime);
        }

        public override void Draw(GameTime gameTime)
        {

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.SpriteFonts.MenuSpriteFontKidzpace;

            base.Draw(gameTime);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);
            // Spacing and centring are fields shared with DrawTextStrings, so they are set on
            // every draw before the call rather than once.
            _stringVerticalSpacingHUDCoords = 60;
            _stringCentreHorizontally = true; //ALWAYS need to remember to reset this!!
            // The alpha follows the transition: a TransitionPosition of 0.25 gives 0.75, and the
            // text is fully opaque only when the screen has finished transitioning on.
            DrawTextStrings(spriteBatch, font, new Vector2(635, 240), 1.0f - TransitionPosition);

            // Drawn before End so the back button shares this batch and its HUD matrix.
            DrawBackButton(gameTime);
            spriteBatch.End();

      

        }

    }
}
