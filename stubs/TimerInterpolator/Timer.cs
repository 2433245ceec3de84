// Stands in for the TimerInterpolator library's Timer (a one-shot or repeating countdown in seconds); the real
// library is not available here. Written from the game's calls: timers are made by TimerCollection.Create and
// handed to their action when they fire.
using System;

namespace TimerInterpolator
{
    public sealed class Timer
    {
        private readonly float _timerLength;
        private readonly bool _loop;
        private readonly Action<Timer> _action;
        private float _elapsed;
        private bool _isActive = true;

        internal Timer(float timerLength, bool loop, Action<Timer> action)
        {
            _timerLength = timerLength;
            _loop = loop;
            _action = action;
        }

        internal bool IsActive
        {
            get { return _isActive; }
        }

        /// <summary>The timer will not fire again.</summary>
        public void Stop()
        {
            _isActive = false;
        }

        /// <summary>Counts the elapsed seconds; fires once its length has passed (and again each length if looping).</summary>
        internal void Update(float elapsedTime)
        {
            if (!_isActive)
            {
                return;
            }
            _elapsed += elapsedTime;
            if (_elapsed < _timerLength)
            {
                return;
            }
            if (_loop && _timerLength > 0f)
            {
                _elapsed -= _timerLength;
            }
            else if (_loop)
            {
                _elapsed = 0f;
            }
            else
            {
                _isActive = false;
            }
            if (_action != null)
            {
                _action(this);
            }
        }
    }
}
