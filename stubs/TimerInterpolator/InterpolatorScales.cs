// Stands in for the TimerInterpolator library's InterpolatorScales (easing curves passed as method groups); the real
// library is not available here. Written from the game's calls: Quadratic (Linear is the default of Create(start, end)).
namespace TimerInterpolator
{
    public static class InterpolatorScales
    {
        /// <summary>Progress unchanged.</summary>
        public static float Linear(float progress)
        {
            return progress;
        }

        /// <summary>Starts slow and speeds up: progress squared.</summary>
        public static float Quadratic(float progress)
        {
            return progress * progress;
        }
    }
}
