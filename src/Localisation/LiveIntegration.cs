/*
 * Supplies text for connection errors, guide buttons, title-update prompts, in-app purchase
 * results, trial-mode and upsell message boxes. Each static property switches on this class's own
 * static CultureSimple field, returning a "fr" or "es" literal and English otherwise. Several
 * properties return the same English sentence in all three branches, so only some messages change
 * with culture. The field is separate from LevelNameResource's, and constructing an instance
 * resets it to "en", so the culture must be assigned after any construction.
 */
using System.Resources;

namespace GP.Localisation
{
	public class LiveIntegrationResource
	{
		/// <summary>
		/// Independent of LevelNameResource.CultureSimple, so setting one does not change the
		/// other. Exact, case-sensitive matching applies: only "fr" and "es" select their branches,
		/// and null or any other value selects English.
		/// </summary>
		static public string CultureSimple;

		/// <summary>
		/// Resets the shared static field on every construction, discarding any culture chosen
		/// earlier for this class.
		/// </summary>
		public LiveIntegrationResource()
		{
			CultureSimple = "en";
		}

        /// <summary>
        /// All three branches return the same English sentence, so French and Spanish users see
        /// English for this message.
        /// </summary>
        static public string CannotConnect
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Unable to connect to Xbox LIVE at this time. Please check your connection.";
                    case "es":
                        return "Unable to connect to Xbox LIVE at this time. Please check your connection.";
                    default:
                        return "Unable to connect to Xbox LIVE at this time. Please check your connection.";
                }
            }
        }


        /// <summary>
        /// Only "fr" changes the label to "Non"; "es" and the default both return "No".
        /// </summary>
        static public string Guide_ButtonNo
        {
            get
            {
                switch (CultureSimple)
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
        /// Returns "OK" for every culture.
        /// </summary>
        static public string Guide_ButtonOK
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "OK";
                    case "es":
                        return "OK";
                    default:
                        return "OK";
                }
            }
        }


        /// <summary>
        /// Each button label is read on its own, so each read uses CultureSimple as it is at that
        /// moment. Changing the field between reading Yes and No could mix languages within one
        /// prompt. "es" yields "Si", "fr" "Oui", and anything else "Yes".
        /// </summary>
        static public string Guide_ButtonYes
        {
            get
            {
                switch (CultureSimple)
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
        /// The same English text is returned for every culture, including the double space between
        /// sentences.
        /// </summary>
        static public string Guide_TUDeclineMessage
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "No access to Xbox LIVE.  This means Leaderboards cannot be displayed or updated.";
                    case "es":
                        return "No access to Xbox LIVE.  This means Leaderboards cannot be displayed or updated.";
                    default:
                        return "No access to Xbox LIVE.  This means Leaderboards cannot be displayed or updated.";
                }
            }
        }


        /// <summary>
        /// Culture-independent: every branch returns the English title.
        /// </summary>
        static public string Guide_TUDeclineTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Title Update Was Declined";
                    case "es":
                        return "Title Update Was Declined";
                    default:
                        return "Title Update Was Declined";
                }
            }
        }


        /// <summary>
        /// The escaped backslash makes the literal contain a backslash followed by "n", not a line
        /// break. Whether those two characters become a new line depends on whoever displays the
        /// text. The same literal is returned for all cultures.
        /// </summary>
        static public string Guide_TUOfferMessage
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "An update is available!  This update is required to connect to Xbox LIVE.\\nUpdate now?";
                    case "es":
                        return "An update is available!  This update is required to connect to Xbox LIVE.\\nUpdate now?";
                    default:
                        return "An update is available!  This update is required to connect to Xbox LIVE.\\nUpdate now?";
                }
            }
        }


        /// <summary>
        /// Same English title in every branch.
        /// </summary>
        static public string Guide_TUOfferTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Title Update Available";
                    case "es":
                        return "Title Update Available";
                    default:
                        return "Title Update Available";
                }
            }
        }


        /// <summary>
        /// Unlike CannotConnect, this connection message is translated for both "fr" and "es".
        /// </summary>
        static public string IAP_CannotConnect
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Impossible de se connecter au Play Store, reessayez plus tard.";
                    case "es":
                        return "No te puedes conectar a Play Store, intentalo mas tarde.";
                    default:
                        return "Cannot connect to Play Store, try later.";
                }
            }
        }


        /// <summary>
        /// The leading "~1" and trailing "~" are part of each literal in all three cultures. This
        /// class passes them through unchanged and leaves their handling to the caller.
        /// </summary>
        static public string IAP_Msgbox_PurchaseFailedTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "~1Non achete~";
                    case "es":
                        return "~1No comprado~";
                    default:
                        return "~1Not Purchased~";
                }
            }
        }


        /// <summary>
        /// Carries the same tilde markers as the failure title, in each culture.
        /// </summary>
        static public string IAP_Msgbox_PurchaseOkTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "~1Achete~";
                    case "es":
                        return "~1Comprado~";
                    default:
                        return "~1Purchased~";
                }
            }
        }


        /// <summary>
        /// The markers wrap the text in every branch, just as in the purchase titles above.
        /// </summary>
        static public string IAP_Msgbox_RestoreFailedTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "~1Non restaure~";
                    case "es":
                        return "~1No restaurado~";
                    default:
                        return "~1Not Restored~";
                }
            }
        }


        /// <summary>
        /// "fr" gives "~1Achat restaure~", "es" gives "~1Compra restaurada~", and the default gives
        /// the English text, all with the same markers.
        /// </summary>
        static public string IAP_Msgbox_RestoreOkTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "~1Achat restaure~";
                    case "es":
                        return "~1Compra restaurada~";
                    default:
                        return "~1Purchase Restored~";
                }
            }
        }


        /// <summary>
        /// Translated in all three cultures; each text asks the user to try again later.
        /// </summary>
        static public string IAP_NullSetup
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Impossible de demarrer le processus d'achat, reessayez plus tard.";
                    case "es":
                        return "No se pudo iniciar el proceso de compra, intentalo mas tarde.";
                    default:
                        return "Could not start Purchase process, try later.";
                }
            }
        }


        /// <summary>
        /// A short label translated per culture, with no tilde markers, unlike the IAP message box
        /// titles.
        /// </summary>
        static public string IAP_PurchaseError
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Erreur d'achat";
                    case "es":
                        return "Error en la compra";
                    default:
                        return "Purchase Error";
                }
            }
        }


        /// <summary>
        /// Each branch returns a full sentence ending in a period, unlike the short title
        /// properties.
        /// </summary>
        static public string IAP_PurchaseOk
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "L'achat a reussi.";
                    case "es":
                        return "La compra se realizo correctamente.";
                    default:
                        return "Purchase was successful.";
                }
            }
        }


        /// <summary>
        /// Returned for "fr", "es" and the default as three distinct translated sentences.
        /// </summary>
        static public string IAP_Restore_No_Purchases_Found
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Aucun achat trouve.";
                    case "es":
                        return "No se encontraron compras.";
                    default:
                        return "No purchases found.";
                }
            }
        }


        /// <summary>
        /// The same English sentence for every culture.
        /// </summary>
        static public string MessageBox_CannotBuyGame
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Please make sure you are connected to Xbox LIVE and try again later.";
                    case "es":
                        return "Please make sure you are connected to Xbox LIVE and try again later.";
                    default:
                        return "Please make sure you are connected to Xbox LIVE and try again later.";
                }
            }
        }


        /// <summary>
        /// Only the default text carries the "~1" and "~" markers; the "fr" and "es" texts are
        /// returned without them. Any caller that processes the markers must also handle text that
        /// lacks them.
        /// </summary>
        static public string MessageBox_CannotBuyGameTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Impossible d'acheter le jeu";
                    case "es":
                        return "No se puede comprar el juego";
                    default:
                        return "~1Cannot buy game~";
                }
            }
        }


        /// <summary>
        /// Same pattern as MessageBox_CannotBuyGameTitle: the markers appear only in the default
        /// branch.
        /// </summary>
        static public string MessageBox_EndOfTrialModeTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Fin du mode de d'essai!";
                    case "es":
                        return "Fin del modo de prueba!";
                    default:
                        return "~1End of Trial Mode!~";
                }
            }
        }


        /// <summary>
        /// Use the property name exactly as written ("TriaMode") when referencing it. It does not
        /// match the "TrialMode" spelling of its title property, so a search for one name will not
        /// find the other.
        /// </summary>
        static public string MessageBox_EndOfTriaMode
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Pour demolir chaque site genial, vous devez acheter le jeu. Voulez-vous le faire maintenant?";
                    case "es":
                        return "Para demoler todos los sitios increibles necesitas comprar el juego. Te gustaria hacerlo ahora?";
                    default:
                        return "To demolish every awesome site you need to buy the game. Would you like to do this now?";
                }
            }
        }


        /// <summary>
        /// Identical English text in all branches, so culture has no effect here.
        /// </summary>
        static public string MessageBox_SimulatePurchase
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Do you want to simulate the game being purchased?";
                    case "es":
                        return "Do you want to simulate the game being purchased?";
                    default:
                        return "Do you want to simulate the game being purchased?";
                }
            }
        }


        /// <summary>
        /// Returns the same marked English title for every culture.
        /// </summary>
        static public string MessageBox_SimulatePurchaseTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "~1Simulate Purchase~";
                    case "es":
                        return "~1Simulate Purchase~";
                    default:
                        return "~1Simulate Purchase~";
                }
            }
        }


        /// <summary>
        /// Translated for both cultures; each text ends in a question asking whether to unlock the
        /// full game.
        /// </summary>
        static public string MessageBox_UpsellAchievement
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Lorsque vous l'achetez, vous pourrez le conserver, ainsi que de nombreux autres sites a detruire.  Debloquer le jeu complet?";
                    case "es":
                        return "Cuando lo compres, podras conservarlo, ademas de cargar mas sitios para destruir.  Desbloquear el juego completo?";
                    default:
                        return "When you buy you'll get to keep it, plus loads more sites to smash up.  Unlock the full game?";
                }
            }
        }


        /// <summary>
        /// Each culture's text ends with a colon, so callers can append further text directly after
        /// it.
        /// </summary>
        static public string MessageBox_UpsellAchievementTitle
        {
            get
            {
                switch (CultureSimple)
                {
                    case "fr":
                        return "Realisation trouvee:";
                    case "es":
                        return "Logro encontrado:";
                    default:
                        return "Achievement found:";
                }
            }
        }
    }
}
