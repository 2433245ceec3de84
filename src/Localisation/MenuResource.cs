/*
 * Supplies the text for the menus, buttons, leaderboards and settings screens as static read-only
 * properties, each of which picks its return value by comparing one shared static culture code
 * against fixed literals every time it is read. Nothing is cached, so assigning a new code to
 * CultureSimple changes the language of the next property read anywhere in the program. The only
 * instance member is the constructor, and all it does is write that shared code back to "en", so
 * creating an instance after a language has been chosen undoes the choice. Many properties return
 * identical text in all three branches, so for those the chosen culture makes no visible
 * difference.
 */
using System;

namespace GP.Localisation
{
    /*
     * MenuResource contains all of the menu strings to be used in multiple
     * languages.  Each property returns the value for the culture held in
     * CultureSimple ("fr", "es", anything else gives english).  If a string
     * name changes the compiler will catch any code that tries to use the
     * old name so that the program doesn't mysteriously break at runtime.
     */
public class MenuResource 
    {
    //
    //  Culture codes in use: en, fr, es
    //
    public static string CultureSimple ;

    //
    //  The constructor sets the default culture.
    //  By default it is english (en).
    //
    public MenuResource()
    {
        // Although this is an instance constructor, it writes a static field, so every new
        // MenuResource() resets the language back to "en" for every reader of this class, not just
        // for the new object. Until an instance is created the field holds null, and the getters'
        // switches send null to their default branch, so English text comes back either way.
        // Assign the language after any construction, never before, or the assignment is silently
        // overwritten.
        CultureSimple = "en";
    }

	/// <summary>
	///   Localised string of name "AboutMenu_ForAndroid".
	/// </summary>
	public static string AboutMenu_ForAndroid
{
            // Each getter computes its result on every read instead of storing it, so a language
            // change takes effect the next time a property is read; text that a screen read and
            // kept earlier stays in the old language until that screen reads the property again.
            get {
                // Copying the shared field into a local means one read decides the branch, even if
                // some other part of the program assigns a new code while this getter runs; every
                // getter in this class repeats the same pattern.
                string CultureChosen = MenuResource.CultureSimple;
                // A C# switch on a string compares by exact ordinal equality, so "FR", "fr-FR" or
                // " fr" match neither case and fall through to English; only the bare lowercase
                // two-letter codes select French or Spanish.
                switch (CultureChosen)
                {
                    case "fr":
                        return "Pour Android";
                    
                    case "es":
                        return "Para Android";
                    
                    // The default branch covers "en", null, the empty string and any code not
                    // listed above, so for example a stored "de" makes this property return "For
                    // Android".
                    default:
                        return "For Android";
                }
            }
        }

	/// <summary>
	///   Localised string of name "AboutMenu_ForWindowsPhone".
	/// </summary>
	public static string AboutMenu_ForWindowsPhone
{
            // All three branches return the same literal, so this property's result never depends
            // on the culture; giving French or Spanish users different text means editing only
            // that language's branch, because English readers and any unmatched code rely on the
            // default.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "For Kidzpace (Windows 7)";
                    
                    case "es":
                        return "For Kidzpace (Windows 7)";
                    
                    default:
                        return "For Kidzpace (Windows 7)";
                }
            }
        }

	/// <summary>
	///   Localised string of name "AboutMenu_MenuOption".
	/// </summary>
	public static string AboutMenu_MenuOption
{
            // AboutMenu_MenuOption and AboutMenu_Title return the same text for each language but
            // hold separate literals, so changing one leaves the other as it was; if the menu
            // entry and the screen title must match, edit both.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "A Propos";
                    
                    case "es":
                        return "Acerca de";
                    
                    default:
                        return "About";
                }
            }
        }

	/// <summary>
	///   Localised string of name "AboutMenu_Support01".
	/// </summary>
	public static string AboutMenu_Support01
{
            // The support text is split across two properties, this label and AboutMenu_Support02,
            // so the label can vary by language while the contact text stays the same; a caller
            // that shows both reads each property on its own.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "support couriel ";
                    
                    case "es":
                        return "Para soporte por correo electronico:";
                    
                    default:
                        return "For support email:";
                }
            }
        }

	/// <summary>
	///   Localised string of name "AboutMenu_Support02".
	/// </summary>
	public static string AboutMenu_Support02
{
            // Every branch returns the same literal, so the contact text does not vary with the
            // culture, and a change to it has to be made in all three branches to stay consistent.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "support@gamestudio.example";
                    
                    case "es":
                        return "support@gamestudio.example";
                    
                    default:
                        return "support@gamestudio.example";
                }
            }
        }

	/// <summary>
	///   Localised string of name "AboutMenu_Title".
	/// </summary>
	public static string AboutMenu_Title
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "A Propos";
                    
                    case "es":
                        return "Acerca de";
                    
                    default:
                        return "About";
                }
            }
        }

	/// <summary>
	///   Localised string of name "AboutMenu_Version".
	/// </summary>
	public static string AboutMenu_Version
{
            // Every branch returns the same word with no trailing space or colon, so a caller that
            // appends a version number directly after it gets no separator unless it adds one
            // itself.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Version";
                    
                    case "es":
                        return "Version";
                    
                    default:
                        return "Version";
                }
            }
        }

	/// <summary>
	///   Localised string of name "AchievementsMenu_Title".
	/// </summary>
	public static string AchievementsMenu_Title
{
            // Returns the same text per language as MainMenu_Achievements, but through its own
            // literals, so the main-menu entry and this screen title can drift apart if only one
            // property is edited.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Realisations";
                    
                    case "es":
                        return "Logros";
                    
                    default:
                        return "Achievements";
                }
            }
        }

	/// <summary>
	///   Localised string of name "Button_Back".
	/// </summary>
	public static string Button_Back
{
            // Button labels from here down to Button_Yes are short words or symbols whose length
            // changes with the language, for example "Back" has four letters and "Retour" six, so
            // any button sized to fit its text changes size when the culture changes.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Retour";
                    
                    case "es":
                        return "Atras";
                    
                    default:
                        return "Back";
                }
            }
        }

	/// <summary>
	///   Localised string of name "Button_Cancel".
	/// </summary>
	public static string Button_Cancel
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Canceller";
                    
                    case "es":
                        return "Cancelar";
                    
                    default:
                        return "Cancel";
                }
            }
        }

	/// <summary>
	///   Localised string of name "Button_Minus".
	/// </summary>
	public static string Button_Minus
{
            // The same symbol is returned in every branch, so the result never depends on the
            // culture; the switch still reads the shared field on each call like the other
            // getters.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "-";
                    
                    case "es":
                        return "-";
                    
                    default:
                        return "-";
                }
            }
        }

	/// <summary>
	///   Localised string of name "Button_No".
	/// </summary>
	public static string Button_No
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Non";
                    
                    case "es":
                        return "No";
                    
                    default:
                        return "No";
                }
            }
        }

	/// <summary>
	///   Localised string of name "Button_OK".
	/// </summary>
	public static string Button_OK
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "OK";
                    
                    case "es":
                        // For "es" this returns "Okay", four characters, while "fr" and the
                        // default both return "OK", two characters, so the label width differs
                        // between Spanish and the other languages.
                        return "Okay";
                    
                    default:
                        return "OK";
                }
            }
        }

	/// <summary>
	///   Localised string of name "Button_Plus".
	/// </summary>
	public static string Button_Plus
{
            // Like Button_Minus, this returns one symbol in all three branches; the two properties
            // are independent and read the culture separately on each call.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "+";
                    
                    case "es":
                        return "+";
                    
                    default:
                        return "+";
                }
            }
        }

	/// <summary>
	///   Localised string of name "Button_Skip".
	/// </summary>
	public static string Button_Skip
{
            // Returns the same text per language as PauseMenuResource.MenuOption_Skip, but each
            // class reads its own CultureSimple field, so the two labels come out in different
            // languages if only one of the fields has been set.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Passer";
                    
                    case "es":
                        return "Omitir";
                    
                    default:
                        return "Skip";
                }
            }
        }

	/// <summary>
	///   Localised string of name "Button_Yes".
	/// </summary>
	public static string Button_Yes
{
            // Button_Yes and Button_No are separate properties with no shared state; for "es"
            // Button_No returns the same text as its default branch, so a Spanish screen and an
            // English screen show an identical "No".
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Oui";
                    
                    case "es":
                        return "Si";
                    
                    default:
                        return "Yes";
                }
            }
        }

	/// <summary>
	///   Localised string of name "CheatsMenu_MenuOptionDebug".
	/// </summary>
	public static string CheatsMenu_MenuOptionDebug
{
            // Both cheat-menu labels, this one and CheatsMenu_MenuOptionGameplay, return one
            // English literal in all three branches, so the culture never changes what these
            // entries show.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Cheats for Debug";
                    
                    case "es":
                        return "Cheats for Debug";
                    
                    default:
                        return "Cheats for Debug";
                }
            }
        }

	/// <summary>
	///   Localised string of name "CheatsMenu_MenuOptionGameplay".
	/// </summary>
	public static string CheatsMenu_MenuOptionGameplay
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Cheats for Gameplay";
                    
                    case "es":
                        return "Cheats for Gameplay";
                    
                    default:
                        return "Cheats for Gameplay";
                }
            }
        }

	/// <summary>
	///   Localised string of name "CutsceneMenu_MenuOption".
	/// </summary>
	public static string CutsceneMenu_MenuOption
{
            // The cutscene menu option and the cutscene screen title each return one English
            // literal in every branch, so neither is affected by the chosen culture.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "View Cutscenes";
                    
                    case "es":
                        return "View Cutscenes";
                    
                    default:
                        return "View Cutscenes";
                }
            }
        }

	/// <summary>
	///   Localised string of name "CutsceneMenu_Title".
	/// </summary>
	public static string CutsceneMenu_Title
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Cutscenes";
                    
                    case "es":
                        return "Cutscenes";
                    
                    default:
                        return "Cutscenes";
                }
            }
        }

	/// <summary>
	///   Localised string of name "HelpAndOptionsMenu_ChangeSettings".
	/// </summary>
	public static string HelpAndOptionsMenu_ChangeSettings
{
            // Returns the same text per language as SettingsMenu_MenuOption through separate
            // literals, so changing the wording in one place does not change the other property's
            // result.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Modifier les Parametres";
                    
                    case "es":
                        return "Cambiar ajustes";
                    
                    default:
                        return "Change Settings";
                }
            }
        }

	/// <summary>
	///   Localised string of name "HelpAndOptionsMenu_RestorePurchase".
	/// </summary>
	public static string HelpAndOptionsMenu_RestorePurchase
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        // In a regular C# string literal the escape \' produces a plain
                        // apostrophe, so this text is identical to one written with an unescaped
                        // apostrophe; the same escape appears in other literals in this file.
                        return "Restaurer l\'achat";
                    
                    case "es":
                        return "Restaurar compra";
                    
                    default:
                        return "Restore Purchase";
                }
            }
        }

	/// <summary>
	///   Localised string of name "HelpAndOptionsMenu_Title".
	/// </summary>
	public static string HelpAndOptionsMenu_Title
{
            // French and the default branch return the same word, so only a Spanish code changes
            // this title; the Spanish branch is the single branch that alters the result.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Options";
                    
                    case "es":
                        return "Opciones";
                    
                    default:
                        return "Options";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LanguageMenu_Language".
	/// </summary>
	public static string LanguageMenu_Language
{
            // The three language-menu properties, this one, LanguageMenu_MenuOption and
            // LanguageMenu_Title, return English text in every branch, so the language screen
            // reads the same whichever culture is currently set.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Language:";
                    
                    case "es":
                        return "Language:";
                    
                    default:
                        return "Language:";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LanguageMenu_MenuOption".
	/// </summary>
	public static string LanguageMenu_MenuOption
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Change Language";
                    
                    case "es":
                        return "Change Language";
                    
                    default:
                        return "Change Language";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LanguageMenu_Title".
	/// </summary>
	public static string LanguageMenu_Title
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Language";
                    
                    case "es":
                        return "Language";
                    
                    default:
                        return "Language";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_GoldBoardEmpty".
	/// </summary>
	public static string LeaderboardsMenu_GoldBoardEmpty
{
            // The three board-empty properties and the three properties for a player with no
            // score, gold chests or wipeouts return one English sentence in every branch, so these
            // leaderboard messages are the same for every culture.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Board is empty. Get the first gold chest!";
                    
                    case "es":
                        return "Board is empty. Get the first gold chest!";
                    
                    default:
                        return "Board is empty. Get the first gold chest!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_HaventScoredYet".
	/// </summary>
	public static string LeaderboardsMenu_HaventScoredYet
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "You haven\'t scored yet!";
                    
                    case "es":
                        return "You haven\'t scored yet!";
                    
                    default:
                        return "You haven\'t scored yet!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_NoGoldYet".
	/// </summary>
	public static string LeaderboardsMenu_NoGoldYet
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "You have no gold chests yet!";
                    
                    case "es":
                        return "You have no gold chests yet!";
                    
                    default:
                        return "You have no gold chests yet!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_NoWipeoutsYet".
	/// </summary>
	public static string LeaderboardsMenu_NoWipeoutsYet
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "You have no wipeouts yet!";
                    
                    case "es":
                        return "You have no wipeouts yet!";
                    
                    default:
                        return "You have no wipeouts yet!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_Rank".
	/// </summary>
	public static string LeaderboardsMenu_Rank
{
            // The value ends with a colon and a space, so a number can be appended directly, for
            // example "Rank: " joined with 5 gives "Rank: 5"; the text is the same in every
            // branch.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Rank: ";
                    
                    case "es":
                        return "Rank: ";
                    
                    default:
                        return "Rank: ";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_ScoreBoardEmpty".
	/// </summary>
	public static string LeaderboardsMenu_ScoreBoardEmpty
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Board is empty. Be the first to score!";
                    
                    case "es":
                        return "Board is empty. Be the first to score!";
                    
                    default:
                        return "Board is empty. Be the first to score!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_Title".
	/// </summary>
	public static string LeaderboardsMenu_Title
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Leaderboard";
                    
                    case "es":
                        return "Leaderboard";
                    
                    default:
                        return "Leaderboard";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_Title_Gold".
	/// </summary>
	public static string LeaderboardsMenu_Title_Gold
{
            // The three leaderboard titles, for gold chests, high score and wipeouts, each return
            // one English literal in every branch, so the culture does not change them.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Most Gold Chests";
                    
                    case "es":
                        return "Most Gold Chests";
                    
                    default:
                        return "Most Gold Chests";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_Title_HighScore".
	/// </summary>
	public static string LeaderboardsMenu_Title_HighScore
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Best Total Score";
                    
                    case "es":
                        return "Best Total Score";
                    
                    default:
                        return "Best Total Score";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_Title_Wipeout".
	/// </summary>
	public static string LeaderboardsMenu_Title_Wipeout
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Most Wipeouts";
                    
                    case "es":
                        return "Most Wipeouts";
                    
                    default:
                        return "Most Wipeouts";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_TotalGold".
	/// </summary>
	public static string LeaderboardsMenu_TotalGold
{
            // Ends with a colon and a space so a count can be appended directly, for example
            // joining 7 gives "Total Gold Chests: 7"; LeaderboardsMenu_TotalWipeouts is built the
            // same way and is also the same in every branch.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Total Gold Chests: ";
                    
                    case "es":
                        return "Total Gold Chests: ";
                    
                    default:
                        return "Total Gold Chests: ";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_TotalScore".
	/// </summary>
	public static string LeaderboardsMenu_TotalScore
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Score Total";
                    
                    case "es":
                        return "Puntaje total:";
                    
                    default:
                        return "Total Score: ";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_TotalWipeouts".
	/// </summary>
	public static string LeaderboardsMenu_TotalWipeouts
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Total Wipeouts: ";
                    
                    case "es":
                        return "Total Wipeouts: ";
                    
                    default:
                        return "Total Wipeouts: ";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_UnkownErrorBoardType".
	/// </summary>
	public static string LeaderboardsMenu_UnkownErrorBoardType
{
            // The property name is spelled as it stands, and callers must use that exact spelling;
            // its text is one English sentence in every branch.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Unknown Error: LeaderboardType";
                    
                    case "es":
                        return "Unknown Error: LeaderboardType";
                    
                    default:
                        return "Unknown Error: LeaderboardType";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_WipeoutBoardEmpty".
	/// </summary>
	public static string LeaderboardsMenu_WipeoutBoardEmpty
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Board is empty. Get the first wipeout!";
                    
                    case "es":
                        return "Board is empty. Get the first wipeout!";
                    
                    default:
                        return "Board is empty. Get the first wipeout!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LeaderboardsMenu_X_OF_Y".
	/// </summary>
	public static string LeaderboardsMenu_X_OF_Y
{
            // The text has a space on both sides, so it can be placed between two numbers with no
            // extra separators, for example "3", this value and "10" joined give "3 of 10"; every
            // branch returns the same literal.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return " of ";
                    
                    case "es":
                        return " of ";
                    
                    default:
                        return " of ";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LevelsMenu_Golds".
	/// </summary>
	public static string LevelsMenu_Golds
{
            // Every branch begins with a space, so appending this value to preceding text leaves a
            // gap between them; the three branches end differently, the default with a trailing
            // space and the other two with a colon.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return " Or:";
                    
                    case "es":
                        return " Oros:";
                    
                    default:
                        return " Golds: ";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LevelsMenu_Title".
	/// </summary>
	public static string LevelsMenu_Title
{
            // Each of the three languages gets its own title text here, so this is one of the
            // properties whose result actually changes with the culture.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Sites Gerbil";
                    
                    case "es":
                        return "Sitios de Gerbil";
                    
                    default:
                        return "Gerbil Sites";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LevelsMenu_TotalScore".
	/// </summary>
	public static string LevelsMenu_TotalScore
{
            // This property and LeaderboardsMenu_TotalScore return the same Spanish text but hold
            // separate literals for each language, so a wording change has to be made in each
            // property that should show it.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Score Total:";
                    
                    case "es":
                        return "Puntaje total:";
                    
                    default:
                        return "Total Score:";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LevelsMenu_TrialMode".
	/// </summary>
	public static string LevelsMenu_TrialMode
{
            // Returns a full phrase in each language, with lengths that differ noticeably between
            // branches, so any layout that holds this text must fit the longest of the three.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Jouer en mode d\'essai";
                    
                    case "es":
                        return "Jugando en modo de prueba";
                    
                    default:
                        return "Playing in trial mode";
                }
            }
        }

	/// <summary>
	///   Localised string of name "LevelsMenu_Wipeouts".
	/// </summary>
	public static string LevelsMenu_Wipeouts
{
            // Spaces on both sides let it sit between a preceding value and an appended count, for
            // example joining 4 after it gives " Wipeouts: 4"; the text is the same in every
            // branch.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return " Wipeouts: ";
                    
                    case "es":
                        return " Wipeouts: ";
                    
                    default:
                        return " Wipeouts: ";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MainMenu_Achievements".
	/// </summary>
	public static string MainMenu_Achievements
{
            // Returns the same text per language as AchievementsMenu_Title but through separate
            // literals, so the two properties stay equal only while both are edited together.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Realisations";
                    
                    case "es":
                        return "Logros";
                    
                    default:
                        return "Achievements";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MainMenu_Buy".
	/// </summary>
	public static string MainMenu_Buy
{
            // Each branch holds a different phrase, so the length of this main-menu entry changes
            // with the culture, from the shorter default to the longer Spanish and French texts.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Debloquer le jeu complet";
                    
                    case "es":
                        return "Compra el juego completo";
                    
                    default:
                        return "Unlock Full Game";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MainMenu_GameTitle".
	/// </summary>
	public static string MainMenu_GameTitle
{
            // Every branch returns the same title literal, so the culture never changes what this
            // property gives.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Gerbil Physics";
                    
                    case "es":
                        return "Gerbil Physics";
                    
                    default:
                        return "Gerbil Physics";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MainMenu_HelpAndOptions".
	/// </summary>
	public static string MainMenu_HelpAndOptions
{
            // Each language gets its own text for this main-menu entry, so this is one of the
            // properties whose result follows the culture.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Aide et options";
                    
                    case "es":
                        return "Ayuda y opciones";
                    
                    default:
                        return "Help and Options";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MainMenu_Leaderboards".
	/// </summary>
	public static string MainMenu_Leaderboards
{
            // Returns one English word in every branch, so the leaderboard entry on the main menu
            // reads the same in all cultures.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Leaderboards";
                    
                    case "es":
                        return "Leaderboards";
                    
                    default:
                        return "Leaderboards";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MainMenu_Play".
	/// </summary>
	public static string MainMenu_Play
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Jouer";
                    
                    case "es":
                        return "Jugar";
                    
                    default:
                        return "Play";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_Effects".
	/// </summary>
	public static string SettingsMenu_Effects
{
            // The effects label is translated per language, but SettingsMenu_Music further down
            // returns one English word in every branch, so those two neighbouring labels differ in
            // whether the culture affects them.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Effets";
                    
                    case "es":
                        return "Efectos";
                    
                    default:
                        return "Effects";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_MenuOption".
	/// </summary>
	public static string SettingsMenu_MenuOption
{
            // Returns the same text per language as HelpAndOptionsMenu_ChangeSettings; the two are
            // independent properties, so editing one leaves the other unchanged.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Modifier les Parametres";
                    
                    case "es":
                        return "Cambiar ajustes";
                    
                    default:
                        return "Change Settings";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_MessageBox_RestoreDefaults".
	/// </summary>
	public static string SettingsMenu_MessageBox_RestoreDefaults
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        // Inside a regular C# literal, \\n produces a backslash followed by the
                        // letter n, two characters rather than a newline, and the tilde markers
                        // are part of the text as well; how the text is split into lines and how
                        // the markers are handled depends entirely on the code that draws this
                        // string. All three branches return the same literal.
                        return "~1Restore Default Settings~\\nDo you want to restore default\\nvalues for the settings here?";
                    
                    case "es":
                        return "~1Restore Default Settings~\\nDo you want to restore default\\nvalues for the settings here?";
                    
                    default:
                        return "~1Restore Default Settings~\\nDo you want to restore default\\nvalues for the settings here?";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_MessageBox_RestoreDefaultsDone".
	/// </summary>
	public static string SettingsMenu_MessageBox_RestoreDefaultsDone
{
            // Uses the same tilde and backslash-n layout as
            // SettingsMenu_MessageBox_RestoreDefaults, so any change to how one of these strings
            // is formatted should be matched in the other for a consistent message box.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "~1Restore Default Settings~\\nAll settings are already\\nat their default values.";
                    
                    case "es":
                        return "~1Restore Default Settings~\\nAll settings are already\\nat their default values.";
                    
                    default:
                        return "~1Restore Default Settings~\\nAll settings are already\\nat their default values.";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_Music".
	/// </summary>
	public static string SettingsMenu_Music
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Music";
                    
                    case "es":
                        return "Music";
                    
                    default:
                        return "Music";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_RestoreDefault".
	/// </summary>
	public static string SettingsMenu_RestoreDefault
{
            // SettingsMenu_RestoreDefault and SettingsMenu_RestoreDefaults are two separate
            // properties whose names and texts differ only by a final "s", so callers must pick
            // the exact name they need; both return one English literal in every branch.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Restore Default";
                    
                    case "es":
                        return "Restore Default";
                    
                    default:
                        return "Restore Default";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_RestoreDefaults".
	/// </summary>
	public static string SettingsMenu_RestoreDefaults
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Restore Defaults";
                    
                    case "es":
                        return "Restore Defaults";
                    
                    default:
                        return "Restore Defaults";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_Title".
	/// </summary>
	public static string SettingsMenu_Title
{
            // Each language gets its own title here, and the Spanish text is several letters
            // longer than the other two, so a title area sized for English must still fit it.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Parametres";
                    
                    case "es":
                        return "Configuraciones";
                    
                    default:
                        return "Settings";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_TutorialSetting".
	/// </summary>
	public static string SettingsMenu_TutorialSetting
{
            // Each branch ends with a colon, so this label reads as a prompt before one of the
            // four tutorial setting values that follow.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Voir les didacticiels:";
                    
                    case "es":
                        return "Ver tutoriales:";
                    
                    default:
                        return "View Tutorials:";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_TutorialSettingAlways".
	/// </summary>
	public static string SettingsMenu_TutorialSettingAlways
{
            // The four tutorial setting values, Always, Never, Once Only and Unknown, are separate
            // properties, each translated for French and Spanish and falling back to English for
            // any other code.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Toujours";
                    
                    case "es":
                        return "Siempre";
                    
                    default:
                        return "Always";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_TutorialSettingNever".
	/// </summary>
	public static string SettingsMenu_TutorialSettingNever
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Jamais";
                    
                    case "es":
                        return "Nunca";
                    
                    default:
                        return "Never";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_TutorialSettingOnceOnly".
	/// </summary>
	public static string SettingsMenu_TutorialSettingOnceOnly
{
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Une seule fois";
                    
                    case "es":
                        return "Sola una vez";
                    
                    default:
                        return "Once Only";
                }
            }
        }

	/// <summary>
	///   Localised string of name "SettingsMenu_TutorialSettingUnknown".
	/// </summary>
	public static string SettingsMenu_TutorialSettingUnknown
{
            // Like the other three tutorial values, this one reads the culture on every call, so a
            // screen that shows the current setting must read the property again to pick up a
            // language change.
            get {
                string CultureChosen = MenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Inconnu";
                    
                    case "es":
                        return "Desconocido";
                    
                    default:
                        return "Unknown";
                }
            }
        }
    }
}
