using Microsoft.Xna.Framework;

namespace GP
{
	/// <summary>
	/// Maths of the two finger pinch: how much it zooms, and how far the camera must move so that the point
	/// between the fingers stays under the fingers.
	/// Positions are the fingers' positions now, deltas how far each finger moved since the previous sample.
	/// </summary>
	public static class PinchZoom
	{
		/// <summary>
		/// Distance between the fingers now divided by the distance before (1 if the fingers were together).
		/// </summary>
		public static float GetScaleFactor(Vector2 position1, Vector2 position2, Vector2 delta1, Vector2 delta2)
		{
			float distanceNow = Vector2.Distance(position1, position2);
			float distanceBefore = Vector2.Distance(position1 - delta1, position2 - delta2);

			if (distanceBefore <= 0.0f || distanceNow <= 0.0f)
			{
				return 1.0f;
			}

			return distanceNow / distanceBefore;
		}

		/// <summary>
		/// Screen space movement to subtract (divided by the new zoom) from the camera position so that the world
		/// point under the old pinch centre ends up under the new pinch centre after zooming by scale.
		/// cameraPositionScreen is where the camera position appears on the screen.
		/// </summary>
		public static Vector2 GetTranslationDelta(Vector2 position1, Vector2 position2, Vector2 delta1, Vector2 delta2, Vector2 cameraPositionScreen, float scale)
		{
			Vector2 centreNow = (position1 + position2) / 2.0f;
			Vector2 centreBefore = ((position1 - delta1) + (position2 - delta2)) / 2.0f;

			return (centreNow - cameraPositionScreen) - (centreBefore - cameraPositionScreen) * scale;
		}
	}
}
