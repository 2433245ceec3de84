/*
 * Looks up a localized string by reflection: the part of the key after its first dot names a
 * static property on the resource type, and that property's value is returned. A null key gives
 * null, and an unmatched name gives null after a logged warning.
 */
namespace GP.Localisation
{
  using System;
  using System.Reflection;

  internal class LocalisationHelper
  {
    public static readonly string LevelNameFileName = "LevelNameResource";

    /// <summary>Gets the translated text.</summary>
    /// <param name="resourceCategory">The resource category.</param>
    /// <param name="textKeyAsString">The text key as string.</param>
    /// <returns>see summary.</returns>
    public static string GetTranslatedText(ResourceCategory resourceCategory, string textKeyAsString)
    {
      if (textKeyAsString == null)
      {
        return null;
      }
      Type resourceType;
      if (resourceCategory == ResourceCategory.LevelNameResx)
      {
        resourceType = typeof (LevelNameResource);
        // For LevelNameResx, spaces become underscores, so "Levels.Site 1" becomes "Levels.Site_1"
        // and resolves to the property Site_1.
        textKeyAsString = textKeyAsString.Replace(' ', '_');
      }
      else
      {
       resourceType = typeof(LevelNameResource);
      }

      // Only the second segment is used, so "a.b.c" looks up "b". A key with no dot splits into
      // one element, and index 1 then throws IndexOutOfRangeException instead of returning null.
      PropertyInfo property = resourceType.GetProperty(textKeyAsString.Split('.')[1]);
      if (property == null)
      {
        Logging.WriteLine("WARNING: SubtitleSystem.GetTranslatedText textKey: {0} not found in resource file: {1}", textKeyAsString, resourceCategory);
        return null;
      }

      Object translatedObject = property.GetValue(null, null);

      return (string)translatedObject;
    }
  }
}
