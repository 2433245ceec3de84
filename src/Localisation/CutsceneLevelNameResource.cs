using System.Resources;

namespace GP.Localisation
{
	/// <summary>
	/// Level names shown in cutscenes. This game plays no cutscenes, so there are no texts: only the culture that the
	/// LocalisationManager sets on every resource.
	/// </summary>
	public class CutsceneLevelNameResource
	{
		static public string CultureSimple;

		/// <summary>
		/// Constructing an instance resets the shared culture to en, overriding whatever
		/// ChangeLanguage set.
		/// </summary>
		public CutsceneLevelNameResource()
		{
			CultureSimple = "en";
		}
	}
}
