namespace GP
{
    /// <summary>
    /// Working copy information that SubWCRev writes into this file before a build; this tree is
    /// built outside Subversion, so there is no revision and no local modification to report.
    /// </summary>
    static class TortoiseSVN
    {
        /// <summary>
        /// Constants, so their values are compiled into every place that reads them.
        /// </summary>
        public const bool LocalModifications = false;
        public const string Revision = "0";
    }
}
