/*
 * Supplies tutorial hint texts in English, French or Spanish, using the same per-read switch on a
 * static CultureSimple field. Unknown or null cultures fall back to English. Many hints come in
 * numbered runs where one sentence carries on from one entry into the next, marked by a trailing
 * and a leading ellipsis. Such runs read correctly only when shown in number order. Several hints
 * describe game rules and controls in prose, so those texts must be kept in step with the
 * behaviour they describe.
 */
namespace GP.Localisation
{
  public class TutorialResource
  {
    /// <summary>
    /// Independent of CultureSimple on the other resource classes, so setting the score overlay
    /// culture leaves tutorial text unchanged.
    /// </summary>
    public static string CultureSimple;

    /// <summary>
    /// Each construction resets the shared culture to "en" for all tutorial readers.
    /// </summary>
    public TutorialResource()
    {
      CultureSimple = "en";
    }

    /// <summary>
    /// Both this entry and IronDefence_01 state the goal of getting Gerbils below the yellow line.
    /// If that goal or the line colour changes, both must be edited in all three languages.
    /// </summary>
    public static string Bomb_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Essayez de mettre tous les 'Gerbils' sous la ligne jaune. Tapper pour placer des bombes!";
          case "es":
            return "Intenta poner a todos los Gerbils debajo de la linea amarilla. Toque para colocar bombas!";
          default:
            return "Try to get all us Gerbils below the yellow line. Tap to place bombs!";
        }
      }
    }

    public static string Bomb_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "not used";
          case "es":
            return "not used";
          default:
            return "not used";
        }
      }
    }

    public static string Bomb_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "not used";
          case "es":
            return "not used";
          default:
            return "not used";
        }
      }
    }

    /// <summary>
    /// Ends with an ellipsis that BombUndo_02 continues, so the two entries form one sentence and
    /// must be shown as a pair in this order. BombUndo_03 stands on its own.
    /// </summary>
    public static string BombUndo_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Premiere astuce! Si vous placez une bombe au mauvais endroit...";
          case "es":
            return "Excelente! Si colocas una bomba en el lugar equivocado...";
          default:
            return "Top Tip! If you place a bomb in the wrong place...";
        }
      }
    }

    /// <summary>
    /// Names the undo control in each language ("Annuler Bombe", "Deshacer bomba", "Bomb Undo"). If
    /// the button's label changes, these strings need to match it.
    /// </summary>
    public static string BombUndo_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "...vous pouvez appuyer sur le bouton Annuler Bombe pour la recuperer.";
          case "es":
            return "...puedes presionar el boton Deshacer bomba para recuperarla.";
          default:
            return "...you can press the Bomb Undo button to recover it.";
        }
      }
    }

    /// <summary>
    /// States that the undo button appears at the top right. Moving the button on screen makes this
    /// text inaccurate in every culture.
    /// </summary>
    public static string BombUndo_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Lorsque vous larguez une bombe, faites attention au bouton qui apparait en haut a droite!";
          case "es":
            return "Cuando sueltes una bomba, mira el boton que aparece en la esquina superior derecha!";
          default:
            return "When you drop a Bomb, watch for the button appearing at the top right!";
        }
      }
    }

    /// <summary>
    /// Opens a three-part run: Combo_02 ends with an ellipsis that Combo_03 picks up, so _02 and
    /// _03 must be shown consecutively.
    /// </summary>
    public static string Combo_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Il y a une astuce pour obtenir des scores impressionnants!";
          case "es":
            return "Hay un truco para obtener puntajes asombrosos!";
          default:
            return "There is a trick to getting awesome high scores!";
        }
      }
    }

    public static string Combo_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Chaque gerbille en dessous de la ligne ajoute a votre multiplicateur combo...";
          case "es":
            return "Cada jerbo debajo de la linea se suma a tu multiplicador de combos...";
          default:
            return "Each gerbil below the line adds to your combo multiplier...";
        }
      }
    }

    /// <summary>
    /// Describes the combo rule that the multiplier resets on the next use of a demolition tool.
    /// The text only states the rule and enforces nothing, so a gameplay change to the reset must
    /// be mirrored here.
    /// </summary>
    public static string Combo_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "...mais le combo multiplicateur se reinitialise la prochaine fois que vous utiliserez un outil de demolition.";
          case "es":
            return "...pero el multiplicador de combos se restablece la proxima vez que usas una herramienta de demolicion.";
          default:
            return "...but the combo multiplier resets next time you use a demolition tool.";
        }
      }
    }

    /// <summary>
    /// The single-quoted 'harmlessly' appears in all three cultures. Single quotes need no escaping
    /// in a C# string literal.
    /// </summary>
    public static string Disint_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Le Desintegrateur desintegrera 'sans danger' les Gerbils.";
          case "es":
            return "El desintegrador desintegrara 'inofensivamente' a los Gerbils.";
          default:
            return "The Disintegrator will 'harmlessly' disintegrate Gerbils.";
        }
      }
    }

    public static string Disint_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "not used";
          case "es":
            return "not used";
          default:
            return "not used";
        }
      }
    }

    public static string Exploder_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Utilisez cette petite bombe pour de minuscules explosions.";
          case "es":
            return "Usa esta pequena bomba para pequenas explosiones.";
          default:
            return "Use this small bomb for tiny explosions.";
        }
      }
    }

    public static string Exploder_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "not used";
          case "es":
            return "not used";
          default:
            return "not used";
        }
      }
    }

    /// <summary>
    /// Flora_01 to Flora_03 form a short three-sentence story, where _02 and _03 refer back to the
    /// fruits named here. Shown out of order, the pronouns lose their subject.
    /// </summary>
    public static string Flora_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Le melon d'eau et la citrouille sont delicieux!";
          case "es":
            return "La sandia y la calabaza son deliciosas!";
          default:
            return "Watermelon and Pumpkin are delicious!";
        }
      }
    }

    public static string Flora_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Mais le roi des crapauds a ete mechant.";
          case "es":
            return "Pero el rey de los sapos ha sido travieso.";
          default:
            return "But the King of Toads has been naughty.";
        }
      }
    }

    public static string Flora_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Il les a rendus explosifs a notre contact!";
          case "es":
            return "Los ha hecho explosivos a nuestro toque!";
          default:
            return "He has made them explosive to our touch!";
        }
      }
    }

    public static string Ice_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Conformement a la tradition du jeu video, la glace est souvent glissante!";
          case "es":
            return "De acuerdo con la tradicion de los videojuegos, el hielo a menudo es resbaladizo!";
          default:
            return "In keeping with video game tradition, ice is often slippery!";
        }
      }
    }

    /// <summary>
    /// Iron_01 to Iron_03 are spoken in the first person by the gerbil itself. Iron_03's claim that
    /// more than one bomb may be needed describes the game's physics and is not checked here.
    /// </summary>
    public static string Iron_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Salut! Je suis une gerbille de fer.";
          case "es":
            return "Hola! Soy un jerbo de hierro.";
          default:
            return "Hi! I am an Iron Gerbil.";
        }
      }
    }

    public static string Iron_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Emprisonnee par le roi des crapauds, je suis lourde!";
          case "es":
            return "Encarcelado por el rey de los sapos, soy pesado!";
          default:
            return "Imprisoned by the King of Toads, I am heavy!";
        }
      }
    }

    public static string Iron_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Vous pourriez avoir besoin de plus d'une bombe pour me deplacer!";
          case "es":
            return "Es posible que necesites mas que una bomba para moverme!";
          default:
            return "You might need more than a bomb to move me!";
        }
      }
    }

    /// <summary>
    /// Starts a three-part run: IronDefence_02 ends with an ellipsis and IronDefence_03 begins with
    /// one, so those two form one sentence.
    /// </summary>
    public static string IronDefence_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "N'oubliez pas que l'objectif est toujours de nous faire passer des gerbilles sous la ligne jaune.";
          case "es":
            return "Recuerda que el objetivo siempre es llegar a los jerbos por debajo de la linea amarilla.";
          default:
            return "Remember the goal is always to get us Gerbils below the yellow line.";
        }
      }
    }

    public static string IronDefence_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Ici, il faut gagner du temps...";
          case "es":
            return "Aqui, debes comprar algo de tiempo...";
          default:
            return "Here, you must buy some time...";
        }
      }
    }

    /// <summary>
    /// Refers to the right hand side of the level, so the text only fits a layout where the Gerbils
    /// are freed on that side.
    /// </summary>
    public static string IronDefence_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "...puis liberez-nous sur le cote droit.";
          case "es":
            return "...despues liberanos en el lado derecho.";
          default:
            return "...then free us on the right hand side.";
        }
      }
    }

    /// <summary>
    /// Nose_01 and Nose_02 are a pair. Nose_02 tells the player the tutorial speaker will stop
    /// talking, which fits only if it is the last regular hint of that speaker.
    /// </summary>
    public static string Nose_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Vous etes-vous deja demande ce qui est arrive au nez du Sphinx?";
          case "es":
            return "Alguna vez te has preguntado que paso con la nariz de la esfinge?";
          default:
            return "Have you ever wondered what happened to the Sphinx's nose?";
        }
      }
    }

    /// <summary>
    /// The emoticon sits in a different place in each culture ("maintenant :-)!", "jugar! :-)",
    /// ":-) !"), so a consumer parsing or replacing it cannot rely on one position.
    /// </summary>
    public static string Nose_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Et ne t'inquiete pas. Je me tais maintenant et je te laisse jouer :-)!";
          case "es":
            return "Y no te preocupes. Me callare ahora y te dejare jugar! :-)";
          default:
            return "And don't worry. I'll shut up now and let you just play :-) !";
        }
      }
    }

    /// <summary>
    /// Penguin_01 introduces the fact that Penguin_02 states, so the second is incomplete without
    /// the first.
    /// </summary>
    public static string Penguin_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Voici un fait peu connu sur les Penguins.";
          case "es":
            return "Aqui hay un hecho sobre los pinguinos poco conocido.";
          default:
            return "Here is a little known Penguin Fact.";
        }
      }
    }

    public static string Penguin_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Les pingouins explosent au contact des blocs de Gerbille!";
          case "es":
            return "Los pinguinos detonan al entrar en contacto con bloques de jerbos!";
          default:
            return "Penguins detonate on contact with Gerbil blocks!";
        }
      }
    }

    public static string Pickup_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Les gerbilles en mouvement peuvent ramasser des choses utiles dans l'air.";
          case "es":
            return "Al mover los jerbos puedes recoger cosas Utiles en el aire.";
          default:
            return "Moving Gerbils can pick up useful things in the air.";
        }
      }
    }

    /// <summary>
    /// Describes weapon selection by tapping when more than one weapon is held. Changing that
    /// control means updating this text in all three languages.
    /// </summary>
    public static string Pickup_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Lorsque vous avez plus d'une arme, appuyez sur pour selectionner celle que vous souhaitez.";
          case "es":
            return "Cuando tengas mas de un arma, toca para seleccionar la que quieras.";
          default:
            return "When you have more than one weapon, tap to select the one you want.";
        }
      }
    }

    public static string Pipe_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Ce ne sont pas seulement les plombiers qui peuvent utiliser des tuyaux verts!";
          case "es":
            return "No solo los plomeros pueden usar tuberias verdes!";
          default:
            return "It's not just plumbers that can use green pipes!";
        }
      }
    }

    public static string Pipe_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Les gerbilles qui penetrent dans les tuyaux peuvent eprouver quelque chose de special.";
          case "es":
            return "Los jerbos que se meten a las tuberias pueden experimentar algo especial.";
          default:
            return "Gerbils that go inside pipes can experience something special.";
        }
      }
    }

    /// <summary>
    /// Each culture's text keeps two spaces after the exclamation mark. The getter returns the
    /// string exactly as written, so a renderer that preserves whitespace will show the gap.
    /// </summary>
    public static string RedAlarm_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Salut!  Je suis une gerbille d'alarme rouge.";
          case "es":
            return "Hola!  Soy un jerbo alarma roja.";
          default:
            return "Hi there!  I am a Red Alarm Gerbil.";
        }
      }
    }

    public static string RedAlarm_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Si quelque chose me frappe, vous echouerez!";
          case "es":
            return "Si algo me golpea, fracasaras!";
          default:
            return "If anything hits me, you will fail!";
        }
      }
    }

    public static string Skip_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Si vous trouvez un site vraiment difficile, vous pouvez le laisser pour plus tard.";
          case "es":
            return "Si encuentras un sitio realmente dificil, puedes dejarlo para mas tarde.";
          default:
            return "If you find a site really tough, you can leave it for later.";
        }
      }
    }

    /// <summary>
    /// Names the Back button, the Pause menu and the Skip Site option in each language ("Ignorer le
    /// site", "Omitir sitio"). Renaming that menu entry means editing these strings.
    /// </summary>
    public static string Skip_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Appuyez sur Retour pour afficher le menu Pause et choisissez Ignorer le site.";
          case "es":
            return "Presiona Atras para que aparezca el menU Pausa y elige Omitir sitio.";
          default:
            return "Press Back to bring up Pause menu and choose Skip Site.";
        }
      }
    }

    /// <summary>
    /// Opens a four-part run from a different speaker: Wipeout_03 ends with an ellipsis that
    /// Wipeout_04 continues, so that pair must stay consecutive.
    /// </summary>
    public static string Wipeout_01
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Gerbille amicale s'est peut-etre tue, mais en tant qu'assistant Gerbille, j'ai des choses a dire!";
          case "es":
            return "El gerbil amistoso puede haberse callado, pero como jerbo hechicero tengo cosas que decir!";
          default:
            return "Friendly Gerbil may have shut up, but as the Gerbil Wizard I've got stuff to say!";
        }
      }
    }

    public static string Wipeout_02
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Vous avez peut-etre vu ces etoiles bleues que vous pouvez obtenir sur certains sites.";
          case "es":
            return "Tal vez hayas visto esas estrellas azules que puedes recibir en algunos sitios.";
          default:
            return "You may have seen those Blue Stars you can be awarded on some sites.";
        }
      }
    }

    public static string Wipeout_03
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "Vous obtenez ces etoiles Wipeout pour utiliser un seul outil de demolition...";
          case "es":
            return "Puedes conseguir estas estrellas de destruccion por usar solo una herramienta de demolicion...";
          default:
            return "You get these Wipeout Stars for using only one demolition tool...";
        }
      }
    }

    /// <summary>
    /// Together with Wipeout_03, states the award rule: only one demolition tool is used, or every
    /// tool is used within three seconds of the first. The three seconds are written into the text
    /// of each culture, so a change to the rule needs three edits.
    /// </summary>
    public static string Wipeout_04
    {
      get
      {
        switch (CultureSimple)
        {
          case "fr":
            return "...ou en utilisant tous les outils dont vous avez besoin dans les trois secondes suivant l'utilisation du premier.";
          case "es":
            return "...o usando todas las herramientas necesarias a los tres segundos de usar la primera.";
          default:
            return "...or using all the tools you need within three seconds of using the first.";
        }
      }
    }
  }
}
