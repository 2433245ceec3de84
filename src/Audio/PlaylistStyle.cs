namespace GP.Audio
{
    /// <summary>
    /// The kinds of music the MusicManager can play: one for the menus, two for the levels.
    /// </summary>
    public enum PlaylistStyle
    {
        /// <summary>
        /// Every value needs an entry in MusicManager's song table, or SetPlaylistStyle throws on
        /// lookup.
        /// </summary>
        Menus,
        Lighthearted_01,
        Lighthearted_02,
    }
}
