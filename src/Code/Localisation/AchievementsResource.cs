using System.Resources;

namespace GP.Localisation
{
	public class AchievementsResource
	{
		static public string CultureSimple;

		public AchievementsResource()
		{
			CultureSimple = "en";
		}

		static public string SiteCleared_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Site Cleared";
					case "es":
						return "Site Cleared";
					default:
						return "Site Cleared";
				}
			}
		}

		static public string SiteCleared_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Complete a level.";
					case "es":
						return "Complete a level.";
					default:
						return "Complete a level.";
				}
			}
		}

		static public string OneShotWonder_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "One Shot Wonder";
					case "es":
						return "One Shot Wonder";
					default:
						return "One Shot Wonder";
				}
			}
		}

		static public string OneShotWonder_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Complete a level using a single weapon.";
					case "es":
						return "Complete a level using a single weapon.";
					default:
						return "Complete a level using a single weapon.";
				}
			}
		}

		static public string QuickDemolition_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Quick Demolition";
					case "es":
						return "Quick Demolition";
					default:
						return "Quick Demolition";
				}
			}
		}

		static public string QuickDemolition_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Complete a level in 10 seconds or less.";
					case "es":
						return "Complete a level in 10 seconds or less.";
					default:
						return "Complete a level in 10 seconds or less.";
				}
			}
		}

		static public string BombsAway_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Bombs Away";
					case "es":
						return "Bombs Away";
					default:
						return "Bombs Away";
				}
			}
		}

		static public string BombsAway_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Place a bomb.";
					case "es":
						return "Place a bomb.";
					default:
						return "Place a bomb.";
				}
			}
		}

		static public string NowYouSeeIt_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Now You See It";
					case "es":
						return "Now You See It";
					default:
						return "Now You See It";
				}
			}
		}

		static public string NowYouSeeIt_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Use the disintegrator.";
					case "es":
						return "Use the disintegrator.";
					default:
						return "Use the disintegrator.";
				}
			}
		}

		static public string BigBang_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Big Bang";
					case "es":
						return "Big Bang";
					default:
						return "Big Bang";
				}
			}
		}

		static public string BigBang_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Use an exploder.";
					case "es":
						return "Use an exploder.";
					default:
						return "Use an exploder.";
				}
			}
		}

		static public string Oops_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Oops!";
					case "es":
						return "Oops!";
					default:
						return "Oops!";
				}
			}
		}

		static public string Oops_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Pop a red gerbil.";
					case "es":
						return "Pop a red gerbil.";
					default:
						return "Pop a red gerbil.";
				}
			}
		}

		static public string RedAlert_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Red Alert";
					case "es":
						return "Red Alert";
					default:
						return "Red Alert";
				}
			}
		}

		static public string RedAlert_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Disintegrate a red gerbil.";
					case "es":
						return "Disintegrate a red gerbil.";
					default:
						return "Disintegrate a red gerbil.";
				}
			}
		}

		static public string PenguinPanic_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Penguin Panic";
					case "es":
						return "Penguin Panic";
					default:
						return "Penguin Panic";
				}
			}
		}

		static public string PenguinPanic_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Blow up a penguin.";
					case "es":
						return "Blow up a penguin.";
					default:
						return "Blow up a penguin.";
				}
			}
		}

		static public string FindersKeepers_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Finders Keepers";
					case "es":
						return "Finders Keepers";
					default:
						return "Finders Keepers";
				}
			}
		}

		static public string FindersKeepers_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Collect a pickup.";
					case "es":
						return "Collect a pickup.";
					default:
						return "Collect a pickup.";
				}
			}
		}

		static public string GreedyGerbil_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Greedy Gerbil";
					case "es":
						return "Greedy Gerbil";
					default:
						return "Greedy Gerbil";
				}
			}
		}

		static public string GreedyGerbil_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Let one gerbil collect 2 pickups in a level.";
					case "es":
						return "Let one gerbil collect 2 pickups in a level.";
					default:
						return "Let one gerbil collect 2 pickups in a level.";
				}
			}
		}

		static public string SpinCycle_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Spin Cycle";
					case "es":
						return "Spin Cycle";
					default:
						return "Spin Cycle";
				}
			}
		}

		static public string SpinCycle_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Spin a gerbil round 3 times.";
					case "es":
						return "Spin a gerbil round 3 times.";
					default:
						return "Spin a gerbil round 3 times.";
				}
			}
		}

		static public string SpeedDemon_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Speed Demon";
					case "es":
						return "Speed Demon";
					default:
						return "Speed Demon";
				}
			}
		}

		static public string SpeedDemon_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Send a gerbil flying really fast.";
					case "es":
						return "Send a gerbil flying really fast.";
					default:
						return "Send a gerbil flying really fast.";
				}
			}
		}

		static public string FrequentFlyer_Name
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Frequent Flyer";
					case "es":
						return "Frequent Flyer";
					default:
						return "Frequent Flyer";
				}
			}
		}

		static public string FrequentFlyer_Description
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Keep a gerbil flying for 3 seconds.";
					case "es":
						return "Keep a gerbil flying for 3 seconds.";
					default:
						return "Keep a gerbil flying for 3 seconds.";
				}
			}
		}

		static public string Summary
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Unlocked {0}/{1}   (G) {2}/{3}";
					case "es":
						return "Unlocked {0}/{1}   (G) {2}/{3}";
					default:
						return "Unlocked {0}/{1}   (G) {2}/{3}";
				}
			}
		}

		static public string Toast_AchievementUnlocked
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Achievement unlocked: {0}";
					case "es":
						return "Achievement unlocked: {0}";
					default:
						return "Achievement unlocked: {0}";
				}
			}
		}
	}
}
