/*
 * Supplies the pause-menu option labels and the confirmation message-box texts, choosing each one
 * by comparing a culture code held in this class's own static field against fixed literals. That
 * field is separate from MenuResource.CultureSimple, so setting the language for one class does
 * not change the other. Each getter reads the field afresh, so a language change takes effect on
 * the next read, and constructing an instance writes "en" back into the field for every caller.
 */
namespace GP.Localisation
{
    /*
     * PauseMenuResource contains all of the pause menu strings to be used in
     * multiple languages.  Each property returns the value for the culture
     * held in CultureSimple ("fr", "es", anything else gives english).  If a
     * string name changes the compiler will catch any code that tries to use
     * the old name so that the program doesn't mysteriously break at runtime.
     */
public class PauseMenuResource 
    {
        /// <summary>
        /// Starts as null until an instance is constructed or a value is assigned; null, "en" and
        /// any unmatched code all give English, and only exact lowercase "fr" or "es" select
        /// another language.
        /// </summary>
        public static string CultureSimple ;

        public PauseMenuResource()
        {
            // This instance constructor writes the shared static field, so each new
            // PauseMenuResource() undoes any language chosen earlier for this class; assign the
            // code after any construction.
            CultureSimple = "en";
        }

	/// <summary>
	///   Localised string of name "MenuOption_Quit".
	/// </summary>
	public static string MenuOption_Quit
{
            get {
                // Reading the field once into a local lets a single value decide the branch even
                // if the code is reassigned during the call; every getter in this class follows
                // the same pattern.
                string CultureChosen = PauseMenuResource.CultureSimple;
                // The string switch matches by exact ordinal comparison, so "FR" or "fr-FR" fall
                // through to the English default branch.
                switch (CultureChosen)
                {
                    case "fr":
                        return "Quitter";
                    
                    case "es":
                        return "Dejar";
                    
                    default:
                        return "Quit";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MenuOption_Restart".
	/// </summary>
	public static string MenuOption_Restart
{
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Redemarrer";
                    
                    case "es":
                        return "Reiniciar";
                    
                    default:
                        return "Restart";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MenuOption_Resume".
	/// </summary>
	public static string MenuOption_Resume
{
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Continuer";
                    
                    case "es":
                        return "Curriculum";
                    
                    default:
                        return "Resume";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MenuOption_Skip".
	/// </summary>
	public static string MenuOption_Skip
{
            // Returns the same text per language as MenuResource.Button_Skip, but reads this
            // class's own culture field, so the two can differ if only one field has been set.
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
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
	///   Localised string of name "MenuOption_TestZeta".
	/// </summary>
	public static string MenuOption_TestZeta
{
            // Returns one English sentence in every branch, so the culture never changes this
            // option's text.
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Testing the Zeta Resource Editor";
                    
                    case "es":
                        return "Testing the Zeta Resource Editor";
                    
                    default:
                        return "Testing the Zeta Resource Editor";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MessageBox_Quit".
	/// </summary>
	public static string MessageBox_Quit
{
            // The quit, restart and skip messages return the same sentence in every branch and the
            // same sentence as each other, but they are separate properties, so each can be
            // changed on its own without affecting the rest.
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "You will lose your progress on this site!";
                    
                    case "es":
                        return "You will lose your progress on this site!";
                    
                    default:
                        return "You will lose your progress on this site!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MessageBox_QuitTitle".
	/// </summary>
	public static string MessageBox_QuitTitle
{
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        // The tilde markers are part of the returned text and reach whatever draws
                        // the message box as they are; every branch returns the same literal.
                        return "~1Please Confirm Quit~";
                    
                    case "es":
                        return "~1Please Confirm Quit~";
                    
                    default:
                        return "~1Please Confirm Quit~";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MessageBox_Restart".
	/// </summary>
	public static string MessageBox_Restart
{
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "You will lose your progress on this site!";
                    
                    case "es":
                        return "You will lose your progress on this site!";
                    
                    default:
                        return "You will lose your progress on this site!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MessageBox_RestartTitle".
	/// </summary>
	public static string MessageBox_RestartTitle
{
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "~1Please Confirm Restart~";
                    
                    case "es":
                        return "~1Please Confirm Restart~";
                    
                    default:
                        return "~1Please Confirm Restart~";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MessageBox_Skip".
	/// </summary>
	public static string MessageBox_Skip
{
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "You will lose your progress on this site!";
                    
                    case "es":
                        return "You will lose your progress on this site!";
                    
                    default:
                        return "You will lose your progress on this site!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MessageBox_SkipCutscene".
	/// </summary>
	public static string MessageBox_SkipCutscene
{
            // Like the other confirmation texts, this message and its title are the same in every
            // branch, so the cutscene confirmation reads the same whatever culture is set.
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "You will miss the mildly amusing story!";
                    
                    case "es":
                        return "You will miss the mildly amusing story!";
                    
                    default:
                        return "You will miss the mildly amusing story!";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MessageBox_SkipCutsceneTitle".
	/// </summary>
	public static string MessageBox_SkipCutsceneTitle
{
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "~1Please Confirm~";
                    
                    case "es":
                        return "~1Please Confirm~";
                    
                    default:
                        return "~1Please Confirm~";
                }
            }
        }

	/// <summary>
	///   Localised string of name "MessageBox_SkipTitle".
	/// </summary>
	public static string MessageBox_SkipTitle
{
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "~1Please Confirm Skip~";
                    
                    case "es":
                        return "~1Please Confirm Skip~";
                    
                    default:
                        return "~1Please Confirm Skip~";
                }
            }
        }

	/// <summary>
	///   Localised string of name "Title".
	/// </summary>
	public static string Title
{
            // Each language gets its own word here, so the pause screen title is one of the few
            // texts in this class that follows the culture.
            get {
                string CultureChosen = PauseMenuResource.CultureSimple;
                switch (CultureChosen)
                {
                    case "fr":
                        return "Pause";
                    
                    case "es":
                        return "Pausado";
                    
                    default:
                        return "Paused";
                }
            }
        }
    }
}
