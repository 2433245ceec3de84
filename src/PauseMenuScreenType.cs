namespace GP
{
    /// <summary>
    /// What the PauseMenuScreen pauses: a level of gameplay (with targets and the Retry / Level select / Next buttons)
    /// or a cutscene (title and Resume only).
    /// </summary>
    public enum PauseMenuScreenType
    {
        GameplayScreen,
        CutsceneScreen,
    }
}
