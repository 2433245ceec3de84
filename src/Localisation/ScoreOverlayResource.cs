/*
 * Supplies score-overlay texts in English, French or Spanish through static read-only properties.
 * Each getter switches on the shared static CultureSimple at the moment it is read. "fr" and "es"
 * select their own strings, and any other value, including null, falls through to English. Because
 * the field is read on every call, changing CultureSimple takes effect on the next read with
 * nothing to rebuild. Creating an instance sets the culture back to "en".
 */
namespace GP.Localisation
{
  public class ScoreOverlayResource
  {
    /// <summary>
    /// Read by every getter of this class only. It is separate from the fields of the same name on
    /// the other resource classes, so each one must be set on its own. Matching is exact and
    /// case-sensitive: "FR" or "fr-FR" gives English. Until it is assigned it is null, and a string
    /// switch sends null to the default branch.
    /// </summary>
    public static string CultureSimple;

    /// <summary>
    /// This assigns a static field from an instance constructor, so each new ScoreOverlayResource
    /// switches every reader back to "en" and overwrites any culture chosen earlier. Set
    /// CultureSimple after constructing, not before.
    /// </summary>
    public ScoreOverlayResource()
    {
      CultureSimple = "en";
    }

    /// <summary>
    /// French and English share the word "Bronze", so only "es" yields different text here.
    /// </summary>
    public static string ChestColor_Bronze
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Bronze";
          case "es":
            return "Bronce";
          default:
            return "Bronze";
        }
      }
    }

    public static string ChestColor_Gold
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Or";
          case "es":
            return "Oro";
          default:
            return "Gold";
        }
      }
    }

    public static string ChestColor_Silver
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Argent";
          case "es":
            return "Plata";
          default:
            return "Silver";
        }
      }
    }

    /// <summary>
    /// Like every text in this class, the French and Spanish strings are plain ASCII, with accents
    /// and inverted punctuation left out. A translator adding accented text changes that pattern.
    /// </summary>
    public static string GetFullGame
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Essayez la version complete sur telephones Android et Windows!";
          case "es":
            return "Prueba el juego completo en Android y Windows Phone!";
          default:
            return "Try full game on Android and Windows Phone!";
        }
      }
    }

    /// <summary>
    /// The :X: and :Y: markers are returned literally, because no getter here substitutes anything.
    /// Any replacement with actual values happens outside this class.
    /// </summary>
    public static string GetXMoreForMedalY_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Si Proche! :X: total des points pour :Y:!";
          case "es":
            return "Tan cerca! :X: puntos totales para :Y:!";
          default:
            return "So Close! :X: total points for :Y:!";
        }
      }
    }

    /// <summary>
    /// Every variant from _01 to _07 keeps both markers in each of the three cultures, so one
    /// replacement routine works for whichever variant is picked.
    /// </summary>
    public static string GetXMoreForMedalY_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Quasiment, obtenez :X: total des points pour :Y:!";
          case "es":
            return "Casi, obtenga :X: puntos totales para :Y:!";
          default:
            return "Almost, get :X: total points for :Y:!";
        }
      }
    }

    public static string GetXMoreForMedalY_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Vous avez juste besoin de :X: total des points pour :Y:!";
          case "es":
            return "Solo necesitas :X: puntos totales para :Y:";
          default:
            return "You just need :X: total points for :Y:!";
        }
      }
    }

    public static string GetXMoreForMedalY_04
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Seulement :X: total des points pour :Y:!";
          case "es":
            return "Solo :X: puntos totales para :Y:!";
          default:
            return "Only :X: total points for :Y:!";
        }
      }
    }

    public static string GetXMoreForMedalY_05
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return ":X:  total des points gagne:Y:!";
          case "es":
            return ":X: el total de puntos gana :Y:!";
          default:
            return ":X: total points wins :Y:!";
        }
      }
    }

    /// <summary>
    /// Here :Y: comes before :X: in every culture, so replacement must find each marker by its name
    /// and not by its position in the text.
    /// </summary>
    public static string GetXMoreForMedalY_06
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Pour :Y: obtenez :X: total des points!";
          case "es":
            return "Para :Y: obtener :X: puntos totales!";
          default:
            return "For :Y: get :X: total points!";
        }
      }
    }

    public static string GetXMoreForMedalY_07
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Essayez :X: total de points pour gagner :Y:!";
          case "es":
            return "Intente :X: puntos totales para ganar :Y:!";
          default:
            return "Try :X: total points to win :Y:!";
        }
      }
    }

    /// <summary>
    /// The French texts in this class put Wipeout in single quotes wherever the word appears, while
    /// English leaves it bare. Spanish also leaves it bare, except in two strings that translate it
    /// as Eliminacion or Borrar. A single quote needs no escaping inside a C# string literal.
    /// </summary>
    public static string GoldAndWipeout_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "'Wipeout' & Or = Gerbil Wizard";
          case "es":
            return "Wipeout & Gold = Gerbil Wizard!";
          default:
            return "Wipeout & Gold = Gerbil Wizard!";
        }
      }
    }

    public static string GoldAndWipeout_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "'Wipeout'  & Or! Niveau complete!";
          case "es":
            return "Wipeout y Gold! Nivel completado!";
          default:
            return "Wipeout and Gold! Level complete!";
        }
      }
    }

    public static string GoldAndWipeout_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Victoire! 'Wipeout' et Or realises!";
          case "es":
            return "Ganar! Eliminacion y oro logrados";
          default:
            return "Win! Wipeout and Gold achieved!";
        }
      }
    }

    public static string GoldAndWipeout_04
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Magnifique! 'Wipeout' et Or completes";
          case "es":
            return "Tu Molas! Oro completo y Wipeout!";
          default:
            return "You Rock! Completed Gold and Wipeout!";
        }
      }
    }

    public static string GoldAndWipeout_05
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Profitez du 'Wipeout' et la bonte de l'Or";
          case "es":
            return "Disfruta del Wipeout & Gold Goodness!";
          default:
            return "Bask in the Wipeout & Gold Goodness!";
        }
      }
    }

    /// <summary>
    /// Unlike the other GoldAndWipeout entries, this one mentions neither gold nor Wipeout in any
    /// culture, so it still reads correctly if shown for any high score.
    /// </summary>
    public static string GoldAndWipeout_06
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Qui a obtenu un score impressionnant? Tu l'as fait!";
          case "es":
            return "Quien obtuvo un puntaje increible? Lo hiciste!";
          default:
            return "Who got an awesome score? You did!";
        }
      }
    }

    /// <summary>
    /// GoldGoForWipeout_01 through _08 are alternative lines for the same situation. Nothing in
    /// this class chooses among them, so picking a number is up to the caller.
    /// </summary>
    public static string GoldGoForWipeout_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Vous avez de l'or! Essayez un 'Wipeout'!";
          case "es":
            return "Tienes oro! Intenta un Wipeout!";
          default:
            return "You got Gold! Try for a Wipeout!";
        }
      }
    }

    public static string GoldGoForWipeout_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Bon travail! Maintenant pour gagner un 'Wipeout'!";
          case "es":
            return "Gran trabajo! Ahora para ganar un Wipeout!";
          default:
            return "Great Job! Now to earn a Wipeout!";
        }
      }
    }

    public static string GoldGoForWipeout_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Excellent! Essayez d'obtenir un 'Wipeout'!";
          case "es":
            return "Excelente! Intenta obtener un Wipeout!";
          default:
            return "Excellent! Try getting a Wipeout!";
        }
      }
    }

    public static string GoldGoForWipeout_04
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Formidable! Vous voulez obtenir le 'Wipeout'?";
          case "es":
            return "Maravilloso! Quieres obtener el Wipeout?";
          default:
            return "Wonderful! Want to get the Wipeout?";
        }
      }
    }

    public static string GoldGoForWipeout_05
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Vous souhaitez egalement essayer le 'Wipeout'?";
          case "es":
            return "Te gustaria probar el Wipeout tambien?";
          default:
            return "Care to try for the Wipeout as well?";
        }
      }
    }

    public static string GoldGoForWipeout_06
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Presque la! Essayez le 'Wipeout'!";
          case "es":
            return "Casi ahi! Prueba el Wipeout!";
          default:
            return "Almost there! Try for the Wipeout!";
        }
      }
    }

    public static string GoldGoForWipeout_07
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Or = Qualifie. 'Wipeout' = Maitre!";
          case "es":
            return "Oro = experto. Wipeout = Maestro!";
          default:
            return "Gold = Skilled. Wipeout = Master!";
        }
      }
    }

    /// <summary>
    /// The Spanish text translates Wipeout as "Borrar" instead of keeping the term used in the
    /// other Spanish strings of this group.
    /// </summary>
    public static string GoldGoForWipeout_08
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Doit... Obtenir... 'Wipeout'...";
          case "es":
            return "Debo... Conseguir... Borrar...";
          default:
            return "Must... Get... Wipeout...";
        }
      }
    }

    /// <summary>
    /// This group has only two variants, against seven or eight in the others, so any index picked
    /// for it must lie in the range 1 to 2.
    /// </summary>
    public static string JustGoldNoWipeout_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Qui a obtenu de l'Or? Tu l'as fait!";
          case "es":
            return "Quien consiguio el oro? Lo hiciste!";
          default:
            return "Who got Gold? You did!";
        }
      }
    }

    public static string JustGoldNoWipeout_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Yay! Or!";
          case "es":
            return "Hurra! Oro!";
          default:
            return "Yay! Gold!";
        }
      }
    }
  }
}
