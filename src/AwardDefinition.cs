/*
 * Plain data record pairing an award name and achievement name with an AwardLogic and a
 * per-session awarded flag.
 */
using System.Diagnostics;

namespace GP
{
    [DebuggerDisplay("{AchievementName} {HasBeenAwardedThisSession}")]
    public sealed class AwardDefinition
    {
        public string AwardName;
        public string AchievementName;
        public AwardLogic AwardLogic;
        public bool HasBeenAwardedThisSession;
    }
}
