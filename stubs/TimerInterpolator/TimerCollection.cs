// Stands in for the TimerInterpolator library's TimerCollection (timers driven by the game's elapsed seconds); the
// real library is not available here. Written from the game's calls: Create(timerLength, loop, action), Update, StopAll.
using System;
using System.Collections.Generic;

namespace TimerInterpolator
{
    public sealed class TimerCollection
    {
        private readonly List<Timer> _timers = new List<Timer>();

        /// <summary>A timer that calls action once timerLength seconds of updates have passed (every timerLength seconds if loop).</summary>
        public Timer Create(float timerLength, bool loop, Action<Timer> action)
        {
            Timer timer = new Timer(timerLength, loop, action);
            _timers.Add(timer);
            return timer;
        }

        public void Update(float elapsedTime)
        {
            // a copy, as actions may create new timers or stop them all
            Timer[] timers = _timers.ToArray();
            foreach (Timer timer in timers)
            {
                timer.Update(elapsedTime);
            }
            _timers.RemoveAll(t => !t.IsActive);
        }

        public void StopAll()
        {
            foreach (Timer timer in _timers)
            {
                timer.Stop();
            }
            _timers.Clear();
        }
    }
}
