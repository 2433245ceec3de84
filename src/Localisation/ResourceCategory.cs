namespace GP.Localisation
{
  /// <summary>
  /// Where LocalisationHelper looks a text up. The level names are kept in LevelNameResource under their names with
  /// spaces made underscores; GameplayLevelNames (what the LevelRepository asks for) is that same category.
  /// </summary>
  public enum ResourceCategory
  {
    LevelNameResx,
    /// <summary>
    /// An alias with the same value, so a switch can list only one of the two names.
    /// </summary>
    GameplayLevelNames = LevelNameResx,
  }
}
