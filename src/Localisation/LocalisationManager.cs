/*
 * Tracks the game's current language as a two-letter culture code, held in a static property so
 * any code can read it without an instance. LoadContent picks a starting code from the device
 * culture and lets a saved override from storage replace it. It then calls ChangeLanguage, which
 * pushes the code to each resource class and saves it back. Storage goes through the
 * ScreenManager's StorageManager, so a ScreenManager must be set, by the constructor or by
 * Initialize, before LoadContent runs.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;

using GP.Storage;

using GP.Localisation;


namespace GP.Localisation
{
    public sealed class LocalisationManager: IDisposable
    {
        ScreenManager _screenManager;
        ContentManager _content;

        LanguageOptionsData _languageOptionsData;

        // this is a simple method - which won't scale well.
        // The better idea is to split each into a smaller resource per language - each screen then only loads what it needs.
        public const string CultureNameUSA = "en";
        public const string CultureNameGermany = "de";
        public const string CultureNameRussia = "ru";
        public const string CultureNameBrazil = "pt";
        public const string CultureNameFrance = "fr";
        public const string CultureNameSpain = "es";
        /// <summary>
        /// Static and shared by every instance; each new instance resets it to "en", which stays
        /// the fallback until LoadContent runs.
        /// </summary>
        public static string CultureSimple { get; private set; }

        public LocalisationManager(ScreenManager screenManager)
        {
            Logging.WriteLine("LOG: LocalisationManager Constructor");

            _screenManager = screenManager;

            // default fallback
            CultureSimple = CultureNameUSA;
        }

        public void Initialize()
        {
            Logging.WriteLine("LOG: LocalisationManager.Initialize");

            _screenManager = ((ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager)));

        }

        /// <summary>
        /// Returns true only when the file exists and loads without throwing. On any failure
        /// _languageOptionsData stays a fresh default object, so a later save still has an object
        /// to write into.
        /// </summary>
        bool LoadLanguageOptionsData ()
        {
            _languageOptionsData = new LanguageOptionsData();

            if (_screenManager.StorageManager.FileExists(_languageOptionsData.GetType()) == true)
            {
                try
                {
                    _languageOptionsData = ((LanguageOptionsData)_screenManager.StorageManager.Load(_languageOptionsData.GetType()));

                    return true;
                }
                catch (Exception e)
                {
                    Logging.WriteLine("LOG: WARNING: LocalisationManager.LoadLanguageOptionsData failed although file exists:", e.Message);

                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The current code is copied into the options object before saving. A failed save is only
        /// logged, so the language still changes in memory.
        /// </summary>
        void SaveLanguageOptionData ()
        {
            _languageOptionsData.CultureInfoNameOverride = CultureSimple;

            try
            {
                _screenManager.StorageManager.Save(_languageOptionsData);
                
            }
            catch (Exception e)
            {
                Logging.WriteLine("LOG: WARNING: LocalisationManager.SaveLanguageOptionData failed:", e.Message);
            }
        }

        /// <summary>
        /// Only en, es and fr have their own names; de, ru, pt and any other code show "English".
        /// </summary>
        public string GetCurrentCultureSimpleDescription ()
        {
            string cultureNameDescription = "English";

            switch (CultureSimple)
            {
                case CultureNameUSA: cultureNameDescription = "English"; break; 
                case CultureNameSpain: cultureNameDescription = "Espanol"; break; 
                case CultureNameFrance: cultureNameDescription = "Francais"; break; 

                default: cultureNameDescription = "English"; break; 
            }

            return cultureNameDescription;
        }

        public string GetCurrentCultureSimple()
        {
            return CultureSimple;
        }

        /// <summary>
        /// Keeps the first two characters of the thread culture name, e.g. "de-DE" gives "de"; a
        /// name shorter than two characters gives "en".
        /// </summary>
        public string GetDefaultCultureSimpleName()
        {
            string defaultCultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            if (defaultCultureName == null || defaultCultureName.Length < 2)
            {
                return CultureNameUSA;
            }
            defaultCultureName = defaultCultureName.Substring(0, 2);

            return defaultCultureName;
        }

        /// <summary>
        /// The new code is not checked against the constants: whatever string arrives is stored,
        /// given to each resource class, then saved. Saving reads CultureSimple, so it must come
        /// after the assignment.
        /// </summary>
        public void ChangeLanguage(string newCultureSimple)
        {
            CultureSimple = newCultureSimple;

            AchievementsResource.CultureSimple = CultureSimple;
            CutsceneLevelNameResource.CultureSimple = CultureSimple;
            CutsceneSubtitleResource.CultureSimple = CultureSimple;
            GameplayScreenResource.CultureSimple = CultureSimple;
            LevelNameResource.CultureSimple = CultureSimple;
            LiveIntegrationResource.CultureSimple = CultureSimple;
            MenuResource.CultureSimple = CultureSimple;
            PauseMenuResource.CultureSimple = CultureSimple;
            ScoreOverlayResource.CultureSimple = CultureSimple;
            TutorialResource.CultureSimple = CultureSimple;
            UpsellMessageBoxResource.CultureSimple = CultureSimple;

            SaveLanguageOptionData();
        }


        public void LoadContent()
        {
            // determine starting language from the device
            try
            {
                CultureSimple = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                // "iv" is the two-letter name of the invariant culture, so the device language is
                // read from the default Java locale instead. Only fr and es are kept; any other
                // language becomes en.
                if (CultureSimple == "iv")
                {
                    Java.Util.Locale deviceAsJavaLocale = Java.Util.Locale.Default;

                    if (deviceAsJavaLocale.Language == CultureNameFrance)
                    {
                        CultureSimple = CultureNameFrance;
                    } 
                    else if (deviceAsJavaLocale.Language == CultureNameSpain)
                    {
                        CultureSimple = CultureNameSpain;
                    }
                    else
                    {
                        CultureSimple = CultureNameUSA;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during the device lookup leaves English.
                CultureSimple = CultureNameUSA;
            }

            // A saved choice wins over the device language.
            if (LoadLanguageOptionsData())
            {
                CultureSimple = _languageOptionsData.CultureInfoNameOverride;
            }

            // ChangeLanguage also saves, so the options file is written on every start, even when
            // nothing changed.
            ChangeLanguage(CultureSimple);
        }



        /// <summary>
        /// Nothing is deferred for localisation; Update, Draw and Dispose are likewise empty.
        /// </summary>
        public void LoadContentDeferred()
        {

        }

        public void Update(float elapsedTime)
        {
        }

        public void Draw(float elapsedTime)
        {
        }

        public void Dispose()
        {

        }
    }
}
