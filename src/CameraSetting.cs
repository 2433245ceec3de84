using Microsoft.Xna.Framework;

namespace GP
{
	/// <summary>
	/// Settings handed to Camera.Configure. Zero values (Vector2.Zero, 0, Rectangle.Empty) mean "use the default".
	/// </summary>
	public class CameraSetting
	{
		public Vector2 currentPosition;
		public Vector2 targetPosition;
		public float currentZoom;
		public float targetZoom;
		public Rectangle playArea;
		public bool isFrozen;
		public bool isTutorialMode;
		public bool isToMoveSmoothly;
	}
}
