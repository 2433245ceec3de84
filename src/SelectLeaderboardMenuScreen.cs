/*
 * Offers three leaderboard choices: best total score, most gold chests and most wipeouts. Each
 * choice opens a LeaderboardsMenuScreen for the matching LeaderboardGenericID. LoadContent wires
 * each MenuEntry's Selected event to its handler and adds the entries to MenuEntries, so selecting
 * an entry does nothing until LoadContent has run. Each handler logs a Flurry event and pushes the
 * new screen on the ScreenManager with ControllingPlayer, which HandleInput sets to null every
 * frame before the base menu logic runs.
 */
using GP.Live_Integration;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GP
{
    #region SelectLeaderboardMenuScreen
    /// <summary>
    /// Lets the user choose which leaderboard to view.
    /// </summary>
    internal class SelectLeaderboardMenuScreen : MenuScreen
    {
        #region Private Fields

        ContentManager _localContentManager;

        /// <summary>
        /// Entry texts are read from the localised menu resources when the screen object is built.
        /// The order of these fields is not the order in which LoadContent adds the entries.
        /// </summary>
        MenuEntry _highScoreMenuEntry = new MenuEntry(GP.Localisation.MenuResource.LeaderboardsMenu_Title_HighScore);
        MenuEntry _wipeoutsMenuEntry = new MenuEntry(GP.Localisation.MenuResource.LeaderboardsMenu_Title_Wipeout);
        MenuEntry _goldMenuEntry = new MenuEntry(GP.Localisation.MenuResource.LeaderboardsMenu_Title_Gold);

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectLeaderboardMenuScreen() : 
            base(GP.Localisation.MenuResource.MainMenu_Leaderboards, true, 6)
        {
            this._hasBackButton = true;
            this._positionTopMenuItem = Dashboard.menuItemTopLeft_SelectLeaderboardMenuScreen;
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
        /// Load resources.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // This screen has its own content manager rooted at Content, so UnloadContent can
            // release its assets without unloading content that other screens loaded.
            this._localContentManager = new ContentManager(GerbilPhysicsGame.GameServices);
            this._localContentManager.RootDirectory = "Content";

            // Handlers are attached here rather than in the constructor, so a screen that never
            // loads its content never reacts to a selection.
            this._highScoreMenuEntry.Selected += this.OnHighScore;
            this._wipeoutsMenuEntry.Selected += this.OnWipeouts;
            this._goldMenuEntry.Selected += this.OnGold;

            // MenuEntries receives the entries as best score, then gold, then wipeouts.
            this.MenuEntries.Add(this._highScoreMenuEntry);
            this.MenuEntries.Add(this._goldMenuEntry);
            this.MenuEntries.Add(this._wipeoutsMenuEntry);

        }

        /// <summary>
        /// Unload resources.
        /// </summary>
        public override void UnloadContent()
        {
            // The local content manager is unloaded and the screen disposed before the base unload
            // runs.
            this._localContentManager.Unload();
            this.Dispose();
            base.UnloadContent();
        }
        #endregion

        #region Handle Input

        /// <summary>
        /// Opens the best score leaderboard.
        /// </summary>
        protected void OnHighScore(object sender, PlayerIndexEventArgs e)
        {
            FlurryEvents.ParamEvent("Menu - Leaderboard Menu", "Menu Entry", "Best Score Tapped");            
            // Each handler opens a new LeaderboardsMenuScreen on top of this one, so backing out
            // of a leaderboard returns here.
            this.ScreenManager.AddScreen(new LeaderboardsMenuScreen(LeaderboardGenericID.BestTotalScoreForWholeGame), ControllingPlayer);
        }

        /// <summary>
        /// Opens the most wipeouts leaderboard.
        /// </summary>
        protected void OnWipeouts(object sender, PlayerIndexEventArgs e)
        {
            FlurryEvents.ParamEvent("Menu - Leaderboard Menu", "Menu Entry", "Most Wipeouts Tapped");
            this.ScreenManager.AddScreen(new LeaderboardsMenuScreen(LeaderboardGenericID.MostWipeouts), ControllingPlayer);
        }

        /// <summary>
        /// Opens the most gold leaderboard.
        /// </summary>
        protected void OnGold(object sender, PlayerIndexEventArgs e)
        {
            FlurryEvents.ParamEvent("Menu - Leaderboard Menu", "Menu Entry", "Most Gold Tapped");
            this.ScreenManager.AddScreen(new LeaderboardsMenuScreen(LeaderboardGenericID.MostGoldChests), ControllingPlayer);
        }

        public override void HandleInput(InputState input, GameTime gameTime)
        {
            // With ControllingPlayer cleared first, the base menu logic runs with no controlling
            // player. The handlers it triggers then add their leaderboard screens with null as the
            // controlling player.
            this.ControllingPlayer = null;
            base.HandleInput(input, gameTime);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the screen and its back button.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = this.ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.SpriteFonts.MenuSpriteFont;

            base.Draw(gameTime);

            // The back button is drawn in a second batch after base.Draw, with cz.CameraMatrixHUD
            // as the transform, so it lies over the menu entries.
            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);

            Color col = Color.White * TransitionAlpha;
            
            // draw back button
            this.DrawBackButton(gameTime);

            sb.End();
        }

        #endregion
    }
    #endregion
}
