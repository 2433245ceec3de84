#pragma warning disable 1591

namespace GP.Localisation {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class CutsceneSubtitleResource {
        public static string CultureSimple;
        public CutsceneSubtitleResource() {
            CultureSimple="en";
        }
                

        
        /// <summary>
        ///   Looks up a localized string similar to In the kingdom of Gerbils....
        /// </summary>
        public static string IntroPanel01_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "In the Kingdom of Gerbils...";
                    case "fr" : return "In the Kingdom of Gerbils...";
                    case "es" : return "In the Kingdom of Gerbils...";
                    default : return "In the Kingdom of Gerbils...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...every Gerbil is cute, furry and free..
        /// </summary>
        public static string IntroPanel01_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...every Gerbil is cute, furry and free.";
                    case "fr" : return "...every Gerbil is cute, furry and free.";
                    case "es" : return "...every Gerbil is cute, furry and free.";
                    default : return "...every Gerbil is cute, furry and free.";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to But the King of Toads doesn&apos;t enjoy Gerbil freedom....
        /// </summary>
        public static string IntroPanel02_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "But the King of Toads doesn't enjoy Gerbil freedom...";
                    case "fr" : return "But the King of Toads doesn't enjoy Gerbil freedom...";
                    case "es" : return "But the King of Toads doesn't enjoy Gerbil freedom...";
                    default : return "But the King of Toads doesn't enjoy Gerbil freedom...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...and he isn&apos;t too fond of &apos;cute&apos;..
        /// </summary>
        public static string IntroPanel02_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...and he isn't too fond of 'cute'.";
                    case "fr" : return "...and he isn't too fond of 'cute'.";
                    case "es" : return "...and he isn't too fond of 'cute'.";
                    default : return "...and he isn't too fond of 'cute'.";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to So the King of Toads sent an army of flying penguins....
        /// </summary>
        public static string IntroPanel03_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "So the King of Toads sent his army of flying penguins...";
                    case "fr" : return "So the King of Toads sent his army of flying penguins...";
                    case "es" : return "So the King of Toads sent his army of flying penguins...";
                    default : return "So the King of Toads sent his army of flying penguins...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...to capture all the Gerbils,.
        /// </summary>
        public static string IntroPanel03_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...to capture all the Gerbils...";
                    case "fr" : return "...to capture all the Gerbils...";
                    case "es" : return "...to capture all the Gerbils...";
                    default : return "...to capture all the Gerbils...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...and imprison them in indestructible blocks!.
        /// </summary>
        public static string IntroPanel03_Text03 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...and imprison them in indestructible blocks!";
                    case "fr" : return "...and imprison them in indestructible blocks!";
                    case "es" : return "...and imprison them in indestructible blocks!";
                    default : return "...and imprison them in indestructible blocks!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to And with these Gerbil prisons....
        /// </summary>
        public static string IntroPanel04_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "And with these Gerbil blocks...";
                    case "fr" : return "And with these Gerbil blocks...";
                    case "es" : return "And with these Gerbil blocks...";
                    default : return "And with these Gerbil blocks...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...the King of Toads builds monuments of captured Gerbils!.
        /// </summary>
        public static string IntroPanel04_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...the King of Toads builds monuments of captured Gerbils!";
                    case "fr" : return "...the King of Toads builds monuments of captured Gerbils!";
                    case "es" : return "...the King of Toads builds monuments of captured Gerbils!";
                    default : return "...the King of Toads builds monuments of captured Gerbils!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As apprentice to the Great Gerbil Wizard....
        /// </summary>
        public static string IntroPanel05_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "As apprentice to the Great Gerbil Wizard...";
                    case "fr" : return "As apprentice to the Great Gerbil Wizard...";
                    case "es" : return "As apprentice to the Great Gerbil Wizard...";
                    default : return "As apprentice to the Great Gerbil Wizard...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...you must use magical Demolition,.
        /// </summary>
        public static string IntroPanel05_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...you must use magical Demolition...";
                    case "fr" : return "...you must use magical Demolition...";
                    case "es" : return "...you must use magical Demolition...";
                    default : return "...you must use magical Demolition...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...to bring down the captured Gerbil blocks,.
        /// </summary>
        public static string IntroPanel05_Text03 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...to bring down the captured Gerbil blocks...";
                    case "fr" : return "...to bring down the captured Gerbil blocks...";
                    case "es" : return "...to bring down the captured Gerbil blocks...";
                    default : return "...to bring down the captured Gerbil blocks...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...and set the Gerbil Kingdom free!.
        /// </summary>
        public static string IntroPanel05_Text04 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...and set the Gerbil Kingdom free!";
                    case "fr" : return "...and set the Gerbil Kingdom free!";
                    case "es" : return "...and set the Gerbil Kingdom free!";
                    default : return "...and set the Gerbil Kingdom free!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;Tap to continue&quot;.
        /// </summary>
        public static string IntroPanel05_Text05 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Tap to Continue";
                    case "fr" : return "Tap to Continue";
                    case "es" : return "Tap to Continue";
                    default : return "Tap to Continue";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You&apos;ve zapped and blasted and saved the Gerbils....
        /// </summary>
        public static string OutroFinalPanel01_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "You've zapped and blasted and saved the Gerbils...";
                    case "fr" : return "You've zapped and blasted and saved the Gerbils...";
                    case "es" : return "You've zapped and blasted and saved the Gerbils...";
                    default : return "You've zapped and blasted and saved the Gerbils...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...and given the Toad King a thrashing he won&apos;t forget..
        /// </summary>
        public static string OutroFinalPanel01_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...and given the Toad King a thrashing he won\'t forget.";
                    case "fr" : return "...and given the Toad King a thrashing he won\'t forget.";
                    case "es" : return "...and given the Toad King a thrashing he won\'t forget.";
                    default : return "...and given the Toad King a thrashing he won\'t forget.";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The gerbils are now free to go online....
        /// </summary>
        public static string OutroFinalPanel02_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "The gerbils are now free to go online...";
                    case "fr" : return "The gerbils are now free to go online...";
                    case "es" : return "The gerbils are now free to go online...";
                    default : return "The gerbils are now free to go online...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...they can be found at www.squeakworks.example.
        /// </summary>
        public static string OutroFinalPanel02_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...they can be found at www.squeakworks.example ";
                    case "fr" : return "...they can be found at www.squeakworks.example ";
                    case "es" : return "...they can be found at www.squeakworks.example ";
                    default : return "...they can be found at www.squeakworks.example ";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On the website you&apos;ll find forums....
        /// </summary>
        public static string OutroFinalPanel03_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "On the website you\'ll find forums...";
                    case "fr" : return "On the website you\'ll find forums...";
                    case "es" : return "On the website you\'ll find forums...";
                    default : return "On the website you\'ll find forums...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...where you can guide others to be as good as you....
        /// </summary>
        public static string OutroFinalPanel03_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...where you can guide others to be as good as you...";
                    case "fr" : return "...where you can guide others to be as good as you...";
                    case "es" : return "...where you can guide others to be as good as you...";
                    default : return "...where you can guide others to be as good as you...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...a True Gerbil Wizard.
        /// </summary>
        public static string OutroFinalPanel03_Text03 {
            get {
                switch (CultureSimple) {
                    case "en" : return "...a True Gerbil Wizard!";
                    case "fr" : return "...a True Gerbil Wizard!";
                    case "es" : return "...a True Gerbil Wizard!";
                    default : return "...a True Gerbil Wizard!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Now that so many Gerbils are free....
        /// </summary>
        public static string OutroPanel01_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Now that so many Gerbils are free...";
                    case "fr" : return "Now that so many Gerbils are free...";
                    case "es" : return "Now that so many Gerbils are free...";
                    default : return "Now that so many Gerbils are free...";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It&apos;s time for a well deserved feast!.
        /// </summary>
        public static string OutroPanel01_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "It\'s time for a well deserved feast!";
                    case "fr" : return "It\'s time for a well deserved feast!";
                    case "es" : return "It\'s time for a well deserved feast!";
                    default : return "It\'s time for a well deserved feast!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to But why are there Gerbils searching around?.
        /// </summary>
        public static string OutroPanel02_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "But why are there Gerbils searching around?";
                    case "fr" : return "But why are there Gerbils searching around?";
                    case "es" : return "But why are there Gerbils searching around?";
                    default : return "But why are there Gerbils searching around?";
                }
            }
        }

        /// <summary>
        /// Looks up a localized string similar to You are completely awesome!.
        /// </summary>
        public static string OutroPanel02_Text01b
        {
            get
            {
                switch (CultureSimple)
                {
                    case "en": return "You are completely awesome!";
                    case "fr": return "You are completely awesome!";
                    case "es": return "You are completely awesome!";
                    default: return "You are completely awesome!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Did you find ways to earn all the Wipeout Stars?.
        /// </summary>
        public static string OutroPanel02_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Did you find ways to earn all the Wipeout Stars?";
                    case "fr" : return "Did you find ways to earn all the Wipeout Stars?";
                    case "es" : return "Did you find ways to earn all the Wipeout Stars?";
                    default : return "Did you find ways to earn all the Wipeout Stars?";
                }
            }
        }

        /// <summary>
        /// Looks up a localized string similar to You helped the Gerbils find all the Wipeout Stars!.
        /// </summary>
        public static string OutroPanel02_Text02b
        {
            get
            {
                switch (CultureSimple)
                {
                    case "en": return "You helped the Gerbils find all the Wipeout Stars!";
                    case "fr": return "You helped the Gerbils find all the Wipeout Stars!";
                    case "es": return "You helped the Gerbils find all the Wipeout Stars!";
                    default: return "You helped the Gerbils find all the Wipeout Stars!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Will the Gerbil Kingdom stay free?.
        /// </summary>
        public static string OutroPanel03_Text01 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Will the Gerbil Kingdom stay free?";
                    case "fr" : return "Will the Gerbil Kingdom stay free?";
                    case "es" : return "Will the Gerbil Kingdom stay free?";
                    default : return "Will the Gerbil Kingdom stay free?";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not with the King of Toads on the prowl!.
        /// </summary>
        public static string OutroPanel03_Text02 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Not with the King of Toads on the prowl!";
                    case "fr" : return "Not with the King of Toads on the prowl!";
                    case "es" : return "Not with the King of Toads on the prowl!";
                    default : return "Not with the King of Toads on the prowl!";
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;Tap for more Gerbil demolition!&quot;.
        /// </summary>
        public static string OutroPanel03_Text03 {
            get {
                switch (CultureSimple) {
                    case "en" : return "Tap for more Gerbil demolition!";
                    case "fr" : return "Tap for more Gerbil demolition!";
                    case "es" : return "Tap for more Gerbil demolition!";
                    default : return "Tap for more Gerbil demolition!";
                }
            }
        }
    }
}
#pragma warning restore 1591
