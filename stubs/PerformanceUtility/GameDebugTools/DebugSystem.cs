// Stands in for the PerformanceUtility.GameDebugTools DebugSystem (sets up the debug tools for a game); the real
// library is not available here. Written from the game's calls: DebugSystem.Instance.DebugCommandUI.Focused
// (InputState.cs), and the start-up call DebugSystem.Initialize(game, debugFont).
using Microsoft.Xna.Framework;

namespace PerformanceUtility.GameDebugTools
{
    public class DebugSystem
    {
        private DebugSystem()
        {
        }

        /// <summary>The debug tools of the game last set up by Initialize.</summary>
        public static DebugSystem Instance { get; private set; }

        /// <summary>The debug console.</summary>
        public DebugCommandUI DebugCommandUI { get; private set; }

        /// <summary>
        /// Creates the debug tools for the game: a DebugManager (loading the font debugFont through game.Content)
        /// and the console, adds both to game.Components, registers them as the services typeof(DebugManager) and
        /// typeof(IDebugCommandHost), and makes the result DebugSystem.Instance.
        /// </summary>
        public static DebugSystem Initialize(Game game, string debugFont)
        {
            DebugManager debugManager = new DebugManager(game, debugFont);
            game.Components.Add(debugManager);
            game.Services.AddService(typeof(DebugManager), debugManager);

            DebugCommandUI debugCommandUI = new DebugCommandUI(game, debugManager);
            game.Components.Add(debugCommandUI);
            game.Services.AddService(typeof(IDebugCommandHost), debugCommandUI);

            Instance = new DebugSystem { DebugCommandUI = debugCommandUI };
            return Instance;
        }
    }
}
