namespace GP
{
    /// <summary>
    /// Analytics events. There is no analytics service here: each event is written to the log's Flurry group.
    /// </summary>
    public static class FlurryEvents
    {
        /// <summary>
        /// A level starts being played (its timed event begins).
        /// </summary>
        public static void Level_TimerStart(int levelNumber, string paramName, string paramValue)
        {
            // Nothing leaves the device; the parameters only appear in this log line.
            Logging.WriteLineGrouped("Flurry: Level {0} timer start, {1}, {2}", Logging.FlurryGroup, levelNumber, paramName, paramValue);
        }

        /// <summary>
        /// The level being played ends (its timed event ends) with an outcome.
        /// </summary>
        public static void Handle_Level_TimerEnd(string eventName, string outcome, string wipeoutReason = null, string gamePlayFeatures = null)
        {
            // Placeholders {0} to {3} take the four event arguments. The group argument is not one
            // of them.
            Logging.WriteLineGrouped("Flurry: {0} timer end, {1}, {2}, {3}", Logging.FlurryGroup, eventName, outcome, wipeoutReason, gamePlayFeatures);
        }

        /// <summary>
        /// An event with one parameter (menu choices).
        /// </summary>
        public static void ParamEvent(string eventName, string paramName, string paramValue)
        {
            Logging.WriteLineGrouped("Flurry: {0}, {1}, {2}", Logging.FlurryGroup, eventName, paramName, paramValue);
        }
    }
}
