using Microsoft.Xna.Framework;

namespace GP
{
	/// <summary>
	/// Subtitles for cutscenes (texts in CutsceneSubtitleResource). This game plays no cutscenes, so there is nothing to
	/// show: the system is only there for the ScreenManager to hand out.
	/// </summary>
	public sealed class SubtitleSystem : GameComponent
	{
		public SubtitleSystem(Game game) : base(game)
		{
			Logging.WriteLine("LOG: SubtitleSystem Constructor");

			// Registered under its own type, so constructing a second instance makes AddService
			// throw.
			game.Services.AddService(typeof(SubtitleSystem), this);
		}
	}
}
