namespace GP
{
    /// <summary>
    /// What a WaypointController does at the last waypoint: go on to the first one, or go back along the path.
    /// </summary>
    public enum WaypointEndBehaviour
    {
        /// <summary>
        /// Reverse comes first, so a field left unset means Reverse.
        /// </summary>
        Reverse,
        Wrap
    }
}
