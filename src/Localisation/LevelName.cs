/*
 * Maps a culture code to the display name of each level, with one static read-only property per
 * level. Every getter switches on the shared static CultureSimple field. It returns a fixed
 * literal for "fr" or "es" and falls back to the English text for any other value. Because the
 * field is static, one assignment changes the language of every property at once, and constructing
 * an instance resets it to "en". Adding a culture means adding a case to every property, because
 * nothing else is consulted.
 */
using System.Resources;

namespace GP.Localisation
{
	public class LevelNameResource
	{
		/// <summary>
		/// Read by every property of this class only; LiveIntegrationResource has its own field of
		/// the same name, so the two must be set separately. Matching is exact and case-sensitive,
		/// so only the lowercase codes "fr" and "es" select a translation, while "FR", "fr-FR" or
		/// an empty string take the default branch. If the field is never assigned it is null, and
		/// a C# switch on a null string with no null case also goes to default, giving English.
		/// </summary>
		static public string CultureSimple;

		/// <summary>
		/// Each construction overwrites the static field with "en", so creating an instance after
		/// choosing a culture reverts every property in this class to English. Set CultureSimple
		/// after any instance is created. The properties are static and can be read without ever
		/// constructing an instance.
		/// </summary>
		public LevelNameResource()
		{
			CultureSimple = "en";
		}

		/// <summary>
		/// All three branches return the same literal, so the result never depends on
		/// CultureSimple.
		/// </summary>
		static public string A00_README
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "DO NOT TRANSLATE - See comment";
					case "es":
						return "DO NOT TRANSLATE - See comment";
					default:
					return "DO NOT TRANSLATE - See comment";
				}
			}
		}

		/// <summary>
		/// With CultureSimple set to "es" the second case matches and "Avalancha" is returned. With
		/// "de" neither case matches, so the default "Avalanche" is returned, which here is also
		/// the French text.
		/// </summary>
		static public string Avalanche
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Avalanche";
					case "es":
						return "Avalancha";
					default:
					return "Avalanche";
				}
			}
		}

		/// <summary>
		/// Same three-way pattern as every level property: "fr" gives "Mauvais voisins", "es" gives
		/// "Vecinos malos", and any other value gives the English name.
		/// </summary>
		static public string Bad_Neighbors
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Mauvais voisins";
					case "es":
						return "Vecinos malos";
					default:
					return "Bad Neighbors";
				}
			}
		}

		/// <summary>
		/// The results are string literals, so repeated reads return the same text, and no read can
		/// throw whatever CultureSimple holds.
		/// </summary>
		static public string Ball_Drop
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Chute de balle";
					case "es":
						return "Caida de pelota";
					default:
					return "Ball Drop";
				}
			}
		}

		static public string Be_Decisive
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Soyez decisif";
					case "es":
						return "Se decisivo";
					default:
					return "Be Decisive";
				}
			}
		}

		static public string Big_Figure
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Grande figure";
					case "es":
						return "Figura grande";
					default:
					return "Big Figure";
				}
			}
		}

		static public string Big_Job
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Grosse job";
					case "es":
						return "Gran trabajo";
					default:
					return "Big Job";
				}
			}
		}

		/// <summary>
		/// Each culture's string is written out in full, so the translation need not follow the
		/// English word for word; "fr" here returns "Exploiter la voie".
		/// </summary>
		static public string Blast_The_Path
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Exploiter la voie";
					case "es":
						return "Haz explotar el camino";
					default:
					return "Blast The Path";
				}
			}
		}

		static public string Bounce
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Rebondir";
					case "es":
						return "Rebote";
					default:
					return "Bounce";
				}
			}
		}

		/// <summary>
		/// Identical text in every branch, so this name reads the same in all three cultures.
		/// </summary>
		static public string Bravo
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Bravo";
					case "es":
						return "Bravo";
					default:
					return "Bravo";
				}
			}
		}

		static public string Bulldoze
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Demolir";
					case "es":
						return "Excavacion";
					default:
					return "Bulldoze";
				}
			}
		}

		/// <summary>
		/// Only "es" differs here; "fr" returns the English text unchanged.
		/// </summary>
		static public string Castle_Blue_Skull
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Castle Blue Skull";
					case "es":
						return "Craneo azul de castillo";
					default:
					return "Castle Blue Skull";
				}
			}
		}

		/// <summary>
		/// Every branch returns "Cheops", so culture has no effect on this name.
		/// </summary>
		static public string Cheops
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Cheops";
					case "es":
						return "Cheops";
					default:
					return "Cheops";
				}
			}
		}

		static public string Collateral
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Collateral";
					case "es":
						return "Colateral";
					default:
					return "Collateral";
				}
			}
		}

		static public string Danger_Moat
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Fosse Dangereux";
					case "es":
						return "Foso de peligro";
					default:
					return "Danger Moat";
				}
			}
		}

		static public string Desert_Path
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Chemin du desert";
					case "es":
						return "Camino del desierto";
					default:
					return "Desert Path";
				}
			}
		}

		/// <summary>
		/// All cultures return the same English words.
		/// </summary>
		static public string Drop_Uh_Deuce
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Drop Uh Deuce";
					case "es":
						return "Drop Uh Deuce";
					default:
					return "Drop Uh Deuce";
				}
			}
		}

		static public string Eiffel_Gerbils
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Gerbilles Eiffel";
					case "es":
						return "Eiffel de jerbos";
					default:
					return "Eiffel Gerbils";
				}
			}
		}

		/// <summary>
		/// The text is returned exactly as written. The French result begins with a lowercase
		/// letter and reaches the caller that way, because no capitalisation is applied in this
		/// class.
		/// </summary>
		static public string Falling_Star
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "etoile filante";
					case "es":
						return "Estrella fugaz";
					default:
					return "Falling Star";
				}
			}
		}

		static public string Feed_Me
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Nourris moi";
					case "es":
						return "Alimentame";
					default:
					return "Feed Me";
				}
			}
		}

		static public string Flush_Pipes
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Tuyaux de rincage";
					case "es":
						return "Tuberias de descarga";
					default:
					return "Flush Pipes";
				}
			}
		}

		static public string Forest_Fruit
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Fruit de la foret";
					case "es":
						return "Frutos del bosque";
					default:
					return "Forest Fruit";
				}
			}
		}

		static public string Fruit_of_the_Boom
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Fruit de l'essor";
					case "es":
						return "Fruto del boom";
					default:
					return "Fruit of the Boom";
				}
			}
		}

		/// <summary>
		/// Same literal in every branch, so the switch only decides which identical string is
		/// returned.
		/// </summary>
		static public string Gerbillus_Gerbillus
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Gerbillus Gerbillus";
					case "es":
						return "Gerbillus Gerbillus";
					default:
					return "Gerbillus Gerbillus";
				}
			}
		}

		static public string Giga_Iron_Gerbil
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Gerbille Giga fer";
					case "es":
						return "Jerbo de hierro gigante";
					default:
					return "Giga Iron Gerbil";
				}
			}
		}

		static public string Here_Comes_The_Rain
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "La Pluie Arrive";
					case "es":
						return "Aqui viene la lluvia";
					default:
					return "Here Comes The Rain";
				}
			}
		}

		static public string Hinge
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Charniere";
					case "es":
						return "Bisagra";
					default:
					return "Hinge";
				}
			}
		}

		static public string Hungry_Hungry
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Affaime affaime";
					case "es":
						return "Hambriento hambriento";
					default:
					return "Hungry Hungry";
				}
			}
		}

		static public string Impunity
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Impunite";
					case "es":
						return "Impunidad";
					default:
					return "Impunity";
				}
			}
		}

		/// <summary>
		/// The round number is part of the literal and not a parameter, so any other round needs a
		/// property of its own. The separator also differs per culture: " - " for English and
		/// French, ": " for Spanish.
		/// </summary>
		static public string Iron_Defence_Round_1
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Defense de fer - Tour 1";
					case "es":
						return "Defensa de hierro: ronda 1";
					default:
					return "Iron Defence - Round 1";
				}
			}
		}

		static public string Iron_Fortress
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Forteresse de fer";
					case "es":
						return "Fortaleza de hierro";
					default:
					return "Iron Fortress";
				}
			}
		}

		/// <summary>
		/// Property names cannot contain an apostrophe, so the name here has no apostrophe while
		/// the English text reads "Jack Frost's House". A display string therefore cannot be turned
		/// into a property name just by swapping spaces for underscores.
		/// </summary>
		static public string Jack_Frosts_House
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Maison de Jack Frost";
					case "es":
						return "La casa de Jack Frost";
					default:
					return "Jack Frost's House";
				}
			}
		}

		/// <summary>
		/// Follows the same naming rule as Jack_Frosts_House: the apostrophe appears only in the
		/// returned English text.
		/// </summary>
		static public string Jack_Frosts_Palace
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Palais de Jack Frost";
					case "es":
						return "Palacio de Jack Frost";
					default:
					return "Jack Frost's Palace";
				}
			}
		}

		static public string Jack_Frosts_Tower
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "La Tour de Jack Frost";
					case "es":
						return "Torre de Jack Frost";
					default:
					return "Jack Frost's Tower";
				}
			}
		}

		/// <summary>
		/// Same apostrophe rule: the property name has no apostrophe, but the default branch
		/// returns "Lincoln's Hat".
		/// </summary>
		static public string Lincolns_Hat
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Chapeau de Lincoln";
					case "es":
						return "Sombrero de Lincoln";
					default:
					return "Lincoln's Hat";
				}
			}
		}

		static public string Linkage
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Lien";
					case "es":
						return "Vinculo";
					default:
					return "Linkage";
				}
			}
		}

		static public string Lost_at_Sea
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Perdu en Mer";
					case "es":
						return "Perdido en el mar";
					default:
					return "Lost at Sea";
				}
			}
		}

		static public string Newtons_Gerbil
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Gerbille de Newton";
					case "es":
						return "Jerbo de Newton";
					default:
					return "Newton's Gerbil";
				}
			}
		}

		static public string No_Foundation
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Pas de fondation";
					case "es":
						return "Sin cimientos";
					default:
					return "No Foundation";
				}
			}
		}

		/// <summary>
		/// French keeps the English abbreviation, while Spanish returns a full phrase, so lengths
		/// vary by culture and callers laying out text should not assume the English width.
		/// </summary>
		static public string OMG
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "OMG";
					case "es":
						return "Dios mio";
					default:
					return "OMG";
				}
			}
		}

		static public string One_Eyed_William
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Cyclope William";
					case "es":
						return "Ciclope William";
					default:
					return "One Eyed William";
				}
			}
		}

		static public string One_Left_Behind
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Un laisse pour compte";
					case "es":
						return "Uno dejado atras";
					default:
					return "One Left Behind";
				}
			}
		}

		/// <summary>
		/// Returns "Pachinko" for every culture value, including null.
		/// </summary>
		static public string Pachinko
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Pachinko";
					case "es":
						return "Pachinko";
					default:
					return "Pachinko";
				}
			}
		}

		/// <summary>
		/// Only the Spanish text reorders the words; the French text keeps the English word
		/// "Highrise".
		/// </summary>
		static public string Penguin_Highrise
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Pingouin Highrise";
					case "es":
						return "Rascacielos de pinguinos";
					default:
					return "Penguin Highrise";
				}
			}
		}

		static public string Penguin_Over_Thames
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Pingouin sur la Tamise";
					case "es":
						return "Pinguino sobre el Tamesis";
					default:
					return "Penguin Over Thames";
				}
			}
		}

		static public string Pistons
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Pistons";
					case "es":
						return "Pistones";
					default:
					return "Pistons";
				}
			}
		}

		static public string Rather_Be_A_Hammer
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Soyez plutot un marteau";
					case "es":
						return "Prefiero ser un martillo";
					default:
					return "Rather Be A Hammer";
				}
			}
		}

		static public string Rattle
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Hochet";
					case "es":
						return "Sonajero";
					default:
					return "Rattle";
				}
			}
		}

		static public string Remodeling
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Renovation";
					case "es":
						return "Remodelacion";
					default:
					return "Remodeling";
				}
			}
		}

		static public string Retro_Gerbils
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Gerbilles retro";
					case "es":
						return "Jerbos retro";
					default:
					return "Retro Gerbils";
				}
			}
		}

		static public string Return_of_Willy
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Le retour de Willy";
					case "es":
						return "El regreso de Willy";
					default:
					return "Return of Willy";
				}
			}
		}

		static public string Sea_Saw
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Bascule";
					case "es":
						return "Balancin";
					default:
					return "Sea Saw";
				}
			}
		}

		/// <summary>
		/// Every branch returns "Sherwood".
		/// </summary>
		static public string Sherwood
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Sherwood";
					case "es":
						return "Sherwood";
					default:
					return "Sherwood";
				}
			}
		}

		/// <summary>
		/// As with Falling_Star, the French result begins with a lowercase letter and is passed on
		/// unchanged.
		/// </summary>
		static public string Shrapnel
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "eclats";
					case "es":
						return "Metralla";
					default:
					return "Shrapnel";
				}
			}
		}

		static public string Sink
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Evier";
					case "es":
						return "Lavabo";
					default:
					return "Sink";
				}
			}
		}

		static public string Slide
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Faire glisser";
					case "es":
						return "Tobogan";
					default:
					return "Slide";
				}
			}
		}

		static public string Smashing
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "ecraser";
					case "es":
						return "Destrozo";
					default:
					return "Smashing";
				}
			}
		}

		static public string Smoke_Rescue
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Sauvetage de fumee";
					case "es":
						return "Rescate de humo";
					default:
					return "Smoke Rescue";
				}
			}
		}

		/// <summary>
		/// Unlike Sphinx_Tomb just below, this name is the same in all cultures. Sharing a word in
		/// their names does not mean two properties translate alike.
		/// </summary>
		static public string Sphinx
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Sphinx";
					case "es":
						return "Sphinx";
					default:
					return "Sphinx";
				}
			}
		}

		static public string Sphinx_Tomb
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Tombe du Sphinx";
					case "es":
						return "Tumba de esfinge";
					default:
					return "Sphinx Tomb";
				}
			}
		}

		static public string Spooky
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Effrayant";
					case "es":
						return "Escalofriante";
					default:
					return "Spooky";
				}
			}
		}

		static public string Teeter
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Vaciller";
					case "es":
						return "Tambaleo";
					default:
					return "Teeter";
				}
			}
		}

		static public string Temple_of_Doom
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Temple maudit";
					case "es":
						return "Templo de la perdicion";
					default:
					return "Temple of Doom";
				}
			}
		}

		static public string Temple_of_Mild_Peril
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Temple du peril leger";
					case "es":
						return "Templo de peligro leve";
					default:
					return "Temple of Mild Peril";
				}
			}
		}

		/// <summary>
		/// Every branch returns "Tension", so the culture value is irrelevant here.
		/// </summary>
		static public string Tension
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Tension";
					case "es":
						return "Tension";
					default:
					return "Tension";
				}
			}
		}

		static public string Tiki_God
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Dieu Tiki";
					case "es":
						return "Dios Tiki";
					default:
					return "Tiki God";
				}
			}
		}

		/// <summary>
		/// A one-word name, and each culture has its own word: "fr" gives "Tour" and "es" gives
		/// "Torre".
		/// </summary>
		static public string Tower
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Tour";
					case "es":
						return "Torre";
					default:
					return "Tower";
				}
			}
		}

		static public string Truffle_Shuffle
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Melange de truffes";
					case "es":
						return "Mezcla de trufas";
					default:
					return "Truffle Shuffle";
				}
			}
		}

		static public string Two_Lumps
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Deux Bosses";
					case "es":
						return "Dos terrones";
					default:
					return "Two Lumps";
				}
			}
		}

		static public string Two_Seasons
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Deux saisons";
					case "es":
						return "Dos estaciones";
					default:
					return "Two Seasons";
				}
			}
		}

		static public string Unlikely
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Peu probable";
					case "es":
						return "Improbable";
					default:
					return "Unlikely";
				}
			}
		}

		static public string Well_Well_Well
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Puits Puits Puits";
					case "es":
						return "Pozo Pozo Pozo ";
					default:
					return "Well Well Well";
				}
			}
		}

		static public string Willys_Bridge
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Pont de Willy";
					case "es":
						return "Puente de Willy";
					default:
					return "Willy's Bridge";
				}
			}
		}

		/// <summary>
		/// Last level property. A new level needs its own property with the same switch on
		/// CultureSimple and a default branch, so that unknown cultures still get English.
		/// </summary>
		static public string Zap_Them_All
		{
			get
			{
				switch (CultureSimple)
				{
					case "fr":
						return "Zappes-les tous";
					case "es":
						return "Debilitalos a todos";
					default:
					return "Zap Them All";
				}
			}
		}
   }
}
