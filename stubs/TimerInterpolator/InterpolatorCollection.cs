// Stands in for the TimerInterpolator library's InterpolatorCollection (interpolators driven by the game's elapsed
// seconds); the real library is not available here. Written from the game's calls: Create(start, end),
// Create(start, end, length, scale, step, done), Update.
using System;
using System.Collections.Generic;

namespace TimerInterpolator
{
    public sealed class InterpolatorCollection
    {
        private readonly List<Interpolator> _interpolators = new List<Interpolator>();

        /// <summary>An interpolator from start to end of no length, with no callbacks: it has finished when it is
        /// made (not active, at end). The game makes these as stand-ins until it starts a real one.</summary>
        public Interpolator Create(float start, float end)
        {
            Interpolator interpolator = new Interpolator(start, end, 0f, InterpolatorScales.Linear, null, null);
            interpolator.Update(0f);
            return interpolator;
        }

        /// <summary>An interpolator from start to end over length seconds on the given scale; step is called on
        /// each update, done once at the end (either may be null).</summary>
        public Interpolator Create(float start, float end, float length, Func<float, float> scale, Action<Interpolator> step, Action<Interpolator> done)
        {
            Interpolator interpolator = new Interpolator(start, end, length, scale, step, done);
            _interpolators.Add(interpolator);
            return interpolator;
        }

        public void Update(float elapsedTime)
        {
            // a copy, as step and done callbacks may create new interpolators
            Interpolator[] interpolators = _interpolators.ToArray();
            foreach (Interpolator interpolator in interpolators)
            {
                interpolator.Update(elapsedTime);
            }
            _interpolators.RemoveAll(i => !i.IsActive);
        }
    }
}
