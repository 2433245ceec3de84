/*
 * Supplies upsell message-box texts in English, French or Spanish, using the same per-read switch
 * on a static CultureSimple field. Entries come in pairs per performance number: Message01 is a
 * capitalised headline split into lines, and Message02 is a follow-up line.
 */
namespace GP.Localisation
{
  public class UpsellMessageBoxResource
  {
    /// <summary>
    /// Separate from the other classes' culture fields, so it must be set here as well. A null
    /// value yields English.
    /// </summary>
    public static string CultureSimple;

    public UpsellMessageBoxResource()
    {
      CultureSimple = "en";
    }

    /// <summary>
    /// "\\n" in source is an escaped backslash, so the returned text holds a literal backslash
    /// followed by n, not a newline. Turning those into line breaks is left to whatever displays
    /// it. The spaces after each marker are kept, so they act as indentation.
    /// </summary>
    public static string Performance01_Message01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "LES\\n ECRASER\\n TOUS!";
          case "es":
            return "DESTRUYELOS\\n A TODOS!";
          default:
            return "SMASH\\n THEM\\n  ALL!";
        }
      }
    }

    public static string Performance01_Message02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "VOUS SAVEZ QUE VOUS LE VALEZ";
          case "es":
            return "SABES QUE LO VALES";
          default:
            return "YOU KNOW YOU'RE WORTH IT";
        }
      }
    }

    /// <summary>
    /// The site count 84 is written into all three cultures, so changing the number of sites means
    /// editing each string.
    /// </summary>
    public static string Performance02_Message01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "84 SITES\\n IMPRESSIONNANTS!";
          case "es":
            return "84 SITIOS\\n ASOMBROSOS!";
          default:
            return "84 AWESOME\\n     SITES!";
        }
      }
    }

    public static string Performance02_Message02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "EST-CE CETTE FOURRURE BRULANTE QUE JE SENTE?";
          case "es":
            return "HUELE A PIEL QUEMADA?";
          default:
            return "IS THAT BURNING FUR I SMELL?";
        }
      }
    }

    /// <summary>
    /// The number of "\\n" markers differs by culture: French and Spanish have two and English has
    /// three. The headline therefore takes a different number of lines per language.
    /// </summary>
    public static string Performance03_Message01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "AUCUNE GERBILLE N'EST\\n SURE JUSQU'A CE\\n QUE VOUS ACHETEZ!";
          case "es":
            return "NINGUN JERBO ES\\n SEGURO HASTA\\n QUE LO COMPRAS!";
          default:
            return "NO GERBIL\\n IS SAFE\\n  UNTIL\\nYOU BUY!";
        }
      }
    }

    public static string Performance03_Message02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "La gerbille a des eternuements...";
          case "es":
            return "El jerbo tiene estornudos...";
          default:
            return "Gerbil has sneezes...";
        }
      }
    }
  }
}
