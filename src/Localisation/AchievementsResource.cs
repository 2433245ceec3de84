/*
 * Supplies the achievement texts as static read-only properties, with a _Name and a _Description
 * for each achievement, plus two format strings. Every getter returns a fixed English string and
 * none reads CultureSimple, so the texts stay the same whatever culture is set.
 */
using System.Resources;

namespace GP.Localisation
{
	public class AchievementsResource
	{
		/// <summary>
		/// This field is static, so every instance shares it. The only value this class assigns is
		/// "en", and it is written again each time an instance is constructed.
		/// </summary>
		static public string CultureSimple;

		/// <summary>
		/// Constructing an instance only resets the shared CultureSimple. The texts are static and
		/// can be read without any instance.
		/// </summary>
		public AchievementsResource()
		{
			CultureSimple = "en";
		}

		static public string SiteCleared_Name
		{
			get { return "Site Cleared"; }
		}

		static public string SiteCleared_Description
		{
			get { return "Complete a level."; }
		}

		static public string OneShotWonder_Name
		{
			get { return "One Shot Wonder"; }
		}

		static public string OneShotWonder_Description
		{
			get { return "Complete a level using a single weapon."; }
		}

		static public string QuickDemolition_Name
		{
			get { return "Quick Demolition"; }
		}

		static public string QuickDemolition_Description
		{
			get { return "Complete a level in 10 seconds or less."; }
		}

		static public string BombsAway_Name
		{
			get { return "Bombs Away"; }
		}

		static public string BombsAway_Description
		{
			get { return "Place a bomb."; }
		}

		static public string NowYouSeeIt_Name
		{
			get { return "Now You See It"; }
		}

		static public string NowYouSeeIt_Description
		{
			get { return "Use the disintegrator."; }
		}

		static public string BigBang_Name
		{
			get { return "Big Bang"; }
		}

		static public string BigBang_Description
		{
			get { return "Use an exploder."; }
		}

		static public string Oops_Name
		{
			get { return "Oops!"; }
		}

		static public string Oops_Description
		{
			get { return "Pop a red gerbil."; }
		}

		static public string RedAlert_Name
		{
			get { return "Red Alert"; }
		}

		static public string RedAlert_Description
		{
			get { return "Disintegrate a red gerbil."; }
		}

		static public string PenguinPanic_Name
		{
			get { return "Penguin Panic"; }
		}

		static public string PenguinPanic_Description
		{
			get { return "Blow up a penguin."; }
		}

		static public string FindersKeepers_Name
		{
			get { return "Finders Keepers"; }
		}

		static public string FindersKeepers_Description
		{
			get { return "Collect a pickup."; }
		}

		static public string GreedyGerbil_Name
		{
			get { return "Greedy Gerbil"; }
		}

		static public string GreedyGerbil_Description
		{
			get { return "Let one gerbil collect 2 pickups in a level."; }
		}

		static public string SpinCycle_Name
		{
			get { return "Spin Cycle"; }
		}

		static public string SpinCycle_Description
		{
			get { return "Spin a gerbil round 3 times."; }
		}

		static public string SpeedDemon_Name
		{
			get { return "Speed Demon"; }
		}

		static public string SpeedDemon_Description
		{
			get { return "Send a gerbil flying really fast."; }
		}

		static public string FrequentFlyer_Name
		{
			get { return "Frequent Flyer"; }
		}

		static public string FrequentFlyer_Description
		{
			get { return "Keep a gerbil flying for 3 seconds."; }
		}

		/// <summary>
		/// This is a composite format string with four placeholders, {0} to {3}, for string.Format.
		/// A caller passing fewer than four arguments gets a FormatException.
		/// </summary>
		static public string Summary
		{
			get { return "Unlocked {0}/{1}   (G) {2}/{3}"; }
		}

		/// <summary>
		/// One placeholder, {0}, takes the achievement's name. For example, formatting with
		/// SiteCleared_Name gives "Achievement unlocked: Site Cleared".
		/// </summary>
		static public string Toast_AchievementUnlocked
		{
			get { return "Achievement unlocked: {0}"; }
		}
	}
}
