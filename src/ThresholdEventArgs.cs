/*
 * Carries the three flags that Threshold sets when it raises EventOnLevelPassed.
 */
using System;

namespace GP
{
    public class ThresholdEventArgs : EventArgs
    {
        public bool IsCool { get; set; }
        public bool IsSingle { get; set; }
        public bool IsFast { get; set; }
    }
}
