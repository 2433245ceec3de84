// Stands in for the TimerInterpolator library's Interpolator (a value moving from start to end over a time); the
// real library is not available here. Written from the game's calls: IsActive, Value, Progress.
using System;

namespace TimerInterpolator
{
    public sealed class Interpolator
    {
        private readonly float _start;
        private readonly float _end;
        private readonly float _length;
        private readonly Func<float, float> _scale;
        private readonly Action<Interpolator> _step;
        private readonly Action<Interpolator> _done;
        private float _elapsed;

        internal Interpolator(float start, float end, float length, Func<float, float> scale, Action<Interpolator> step, Action<Interpolator> done)
        {
            _start = start;
            _end = end;
            _length = length;
            _scale = scale;
            _step = step;
            _done = done;
            Value = start;
            Progress = 0f;
            IsActive = true;
        }

        /// <summary>True until the length has run out.</summary>
        public bool IsActive { get; private set; }

        /// <summary>The current value: start + (end - start) * scale(Progress).</summary>
        public float Value { get; private set; }

        /// <summary>The share of the length that has passed, 0 to 1.</summary>
        public float Progress { get; private set; }

        internal void Update(float elapsedTime)
        {
            if (!IsActive)
            {
                return;
            }
            _elapsed += elapsedTime;
            Progress = _length > 0f ? Math.Min(_elapsed / _length, 1f) : 1f;
            Value = _start + (_end - _start) * _scale(Progress);
            if (_step != null)
            {
                _step(this);
            }
            if (Progress >= 1f)
            {
                IsActive = false;
                if (_done != null)
                {
                    _done(this);
                }
            }
        }
    }
}
