#pragma warning disable 1591

namespace GP.Localisation {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class GameplayScreenResource {
        public static string CultureSimple;
        public GameplayScreenResource() {
            CultureSimple="en";
        }
                

        
        /// <summary>
        ///   Looks up a localized string similar to Selectionner.
        /// </summary>
        public static string ButtonLevelSelect {
            get {
                switch (CultureSimple) {
                    case "en" : return "Select";
                    case "fr" : return "Selectionner";
                    case "es" : return "Seleccione";
                    default : return "Select";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suivant.
        /// </summary>
        public static string ButtonNext {
            get {
                switch (CultureSimple) {
                    case "en" : return "Next";
                    case "fr" : return "Suivant";
                    case "es" : return "Proximo";
                    default : return "Next";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;Essayer de nouveau&quot;.
        /// </summary>
        public static string ButtonRetry {
            get {
                switch (CultureSimple) {
                    case "en" : return "Retry";
                    case "fr" : return "Essayer de nouveau";
                    case "es" : return "Procesar de nuevo";
                    default : return "Retry";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passer.
        /// </summary>
        public static string ButtonSkip {
            get {
                switch (CultureSimple) {
                    case "en" : return "Skip";
                    case "fr" : return "Passer";
                    case "es" : return "Omitir";
                    default : return "Skip";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impressionnant!.
        /// </summary>
        public static string ComboHigh_LowerText01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Awesome!";
                    case "fr" : return "Impressionnant!";
                    case "es" : return "Increible!";
                    default : return "Awesome!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excellent!.
        /// </summary>
        public static string ComboHigh_LowerText02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Great!";
                    case "fr" : return "Excellent!";
                    case "es" : return "Excelente!";
                    default : return "Great!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Combo Genial!.
        /// </summary>
        public static string ComboHigh_UpperText01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Awesome Combo!";
                    case "fr" : return "Combo Genial!";
                    case "es" : return "Combo impresionante!";
                    default : return "Awesome Combo!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Combos Eleves.
        /// </summary>
        public static string ComboHigh_UpperText02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "High Combos!";
                    case "fr" : return "Combos Eleves";
                    case "es" : return "High Combos!";
                    default : return "High Combos!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beau Combo.
        /// </summary>
        public static string ComboMedium_UpperText01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Nice Combo";
                    case "fr" : return "Beau Combo";
                    case "es" : return "Lindo combo";
                    default : return "Nice Combo";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excellent Combo.
        /// </summary>
        public static string ComboMedium_UpperText02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Great Combo";
                    case "fr" : return "Excellent Combo";
                    case "es" : return "Gran combo";
                    default : return "Great Combo";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site.
        /// </summary>
        public static string DemolitionSite {
            get {
                switch (CultureSimple) {
                    case "en" : return "Site";
                    case "fr" : return "Site";
                    case "es" : return "Sitio";
                    default : return "Site";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perdant :-(.
        /// </summary>
        public static string LetterBlocks_Failure_01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Loser :-(";
                    case "fr" : return "Perdant :-(";
                    case "es" : return "Perdedor :-(";
                    default : return "Loser :-(";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Echec :o(.
        /// </summary>
        public static string LetterBlocks_Failure_02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Failed :o(";
                    case "fr" : return "Echec :o(";
                    case "es" : return "Fallido :o(";
                    default : return "Failed :o(";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Echec abject.
        /// </summary>
        public static string LetterBlocks_Failure_03 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Abject Failure";
                    case "fr" : return "Echec abject";
                    case "es" : return "Falla abyecta";
                    default : return "Abject Failure";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Genial!.
        /// </summary>
        public static string LetterBlocks_Success_01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Awesome :-)";
                    case "fr" : return "Genial!";
                    case "es" : return "Increible :-)";
                    default : return "Awesome :-)";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Felicitation.
        /// </summary>
        public static string LetterBlocks_Success_02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Well done!";
                    case "fr" : return "Felicitation";
                    case "es" : return "Bien hecho!";
                    default : return "Well done!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yippee :-).
        /// </summary>
        public static string LetterBlocks_Success_03 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Yippee :-)";
                    case "fr" : return "Yippee :-)";
                    case "es" : return "Yippee :-)";
                    default : return "Yippee :-)";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magnifique!.
        /// </summary>
        public static string LetterBlocks_Success_04 {
            get {
                switch (CultureSimple) {
                    case "en" : return "You rock!";
                    case "fr" : return "Magnifique!";
                    case "es" : return "Tu Molas!";
                    default : return "You rock!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gerbil Wizard.
        /// </summary>
        public static string LetterBlocks_Success_05 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Gerbil Wizard";
                    case "fr" : return "Gerbil Wizard";
                    case "es" : return "Gerbil Wizard";
                    default : return "Gerbil Wizard";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to COLLATERAL DAMAGE.
        /// </summary>
        public static string LevelOver_CollateralDamage {
            get {
                switch (CultureSimple) {
                    case "en" : return "COLLATERAL DAMAGE";
                    case "fr" : return "DOMMAGE COLLATERAL";
                    case "es" : return "DANOS COLATERALES";
                    default : return "COLLATERAL DAMAGE";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DEMOLITION TERMINEE.
        /// </summary>
        public static string LevelOver_DemolitionComplete {
            get {
                switch (CultureSimple) {
                    case "en" : return "DEMOLITION COMPLETE";
                    case "fr" : return "DEMOLITION TERMINEE";
                    case "es" : return "DEMOLICION COMPLETA";
                    default : return "DEMOLITION COMPLETE";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DEMOLITION MANQUEE.
        /// </summary>
        public static string LevelOver_DemolitionFailed {
            get {
                switch (CultureSimple) {
                    case "en" : return "DEMOLITION FAILED";
                    case "fr" : return "DEMOLITION MANQUEE";
                    case "es" : return "LA DEMOLICION FALLO";
                    default : return "DEMOLITION FAILED";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DEMOLITION INCOMPLETE.
        /// </summary>
        public static string LevelOver_DemolitionIncomplete {
            get {
                switch (CultureSimple) {
                    case "en" : return "DEMOLITION INCOMPLETE";
                    case "fr" : return "DEMOLITION INCOMPLETE";
                    case "es" : return "DEMOLICION INCOMPLETA";
                    default : return "DEMOLITION INCOMPLETE";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WIPEOUT.
        /// </summary>
        public static string LevelOver_Wipeout {
            get {
                switch (CultureSimple) {
                    case "en" : return "WIPEOUT";
                    case "fr" : return "WIPEOUT";
                    case "es" : return "LIMPIAR";
                    default : return "WIPEOUT";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to faire quelque chose de cool.
        /// </summary>
        public static string LevelOver_WipeoutCool {
            get {
                switch (CultureSimple) {
                    case "en" : return "for doing something cool";
                    case "fr" : return "faire quelque chose de cool";
                    case "es" : return "por hacer algo genial";
                    default : return "for doing something cool";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to utiliser des articles une seule fois.
        /// </summary>
        public static string LevelOver_WipeoutOneGo {
            get {
                switch (CultureSimple) {
                    case "en" : return "for using items in one go";
                    case "fr" : return "utiliser des articles une seule fois";
                    case "es" : return "para usar articulos de una vez";
                    default : return "for using items in one go";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to pour utiliser un seul article.
        /// </summary>
        public static string LevelOver_WipeoutOneItem {
            get {
                switch (CultureSimple) {
                    case "en" : return "for using only one item";
                    case "fr" : return "pour utiliser un seul article";
                    case "es" : return "por usar solo un articulo";
                    default : return "for using only one item";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to pour terminer un site difficile.
        /// </summary>
        public static string LevelOver_WipeoutTough {
            get {
                switch (CultureSimple) {
                    case "en" : return "for completing tough site";
                    case "fr" : return "pour terminer un site difficile";
                    case "es" : return "para completar el sitio dificil";
                    default : return "for completing tough site";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vous etes un Gerbil Wizard. Nous vous saluons et esperons que vous avez aime jouer!.
        /// </summary>
        public static string MessageBox_GameComplete {
            get {
                switch (CultureSimple) {
                    case "en" : return "You are a ~8Gerbil Wizard~. You will now be returned to the level selection screen.";
                    case "fr" : return "Vous etes un Gerbil Wizard. Nous vous saluons et esperons que vous avez aime jouer!";
                    case "es" : return "Eres un mago de jerbo. Saludamos y esperamos que hayas disfrutado jugando!";
                    default : return "You are a ~8Gerbil Wizard~. You will now be returned to the level selection screen.";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tous les sites sont termines!.
        /// </summary>
        public static string MessageBox_GameCompleteTitle {
            get {
                switch (CultureSimple) {
                    case "en" : return "~1All Gerbil Sites Completed!~";
                    case "fr" : return "Tous les sites sont termines!";
                    case "es" : return "Todos los sitios completados!";
                    default : return "~1All Gerbil Sites Completed!~";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le prochain site Gerbil est verrouille. Terminez plusieurs niveaux anterieurs pour le deverrouiller..
        /// </summary>
        public static string MessageBox_PanelLocked {
            get {
                switch (CultureSimple) {
                    case "en" : return "The next Gerbil Site is ~1locked~. Complete more prior levels to unlock it.";
                    case "fr" : return "Le prochain site Gerbil est verrouille. Terminez plusieurs niveaux anterieurs pour le deverrouiller.";
                    case "es" : return "El siguiente sitio de jerbos esta bloqueado. Completa mas niveles anteriores para desbloquearlo.";
                    default : return "The next Gerbil Site is ~1locked~. Complete more prior levels to unlock it.";
                }
            }
        }
    }
}
#pragma warning restore 1591
