// Stands in for the PerformanceUtility.GameDebugTools DebugManager (the shared drawing resources of the debug tools);
// the real library is not available here. The game only looks it up as a service (TestManager.cs); the console
// draws with its font, white texture and sprite batch.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PerformanceUtility.GameDebugTools
{
    public class DebugManager : DrawableGameComponent
    {
        private readonly string _debugFontName;

        /// <summary>
        /// Unlike the GameDebugTools sample, this never adds itself to Game.Services.
        /// </summary>
        public DebugManager(Game game, string debugFontName)
            : base(game)
        {
            _debugFontName = debugFontName;
        }

        /// <summary>The font the debug tools write with.</summary>
        public SpriteFont DebugFont { get; private set; }

        /// <summary>A 1x1 white texture for drawing rectangles.</summary>
        public Texture2D WhiteTexture { get; private set; }

        public SpriteBatch SpriteBatch { get; private set; }

        protected override void LoadContent()
        {
            DebugFont = Game.Content.Load<SpriteFont>(_debugFontName);
            WhiteTexture = new Texture2D(GraphicsDevice, 1, 1);
            WhiteTexture.SetData(new[] { Color.White });
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }
    }
}
