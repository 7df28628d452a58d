using UnityEngine;

namespace Game
{
    /// <summary>
    /// This class implements the ILanguage interface and is used in the game code to reference the player's
    /// Language. It utilizes the language provided by the platform but checks to see if that language
    /// is supported in the build.
    /// </summary>
    public class Language : ILanguage
    {
        private SystemLanguage[] _supportedLanguages;
        private SystemLanguage _defaultLanguage;

        public Language(SystemLanguage[] supportedLanguages, SystemLanguage defaultLanguage)
        {
            _supportedLanguages = supportedLanguages;
            _defaultLanguage = defaultLanguage;
        }

        /// <summary>
        /// True if the language appears anywhere in the list; an empty list supports nothing.
        /// </summary>
        public bool IsSupported(SystemLanguage language)
        {
            bool isSupported = false;

            foreach (SystemLanguage supportedLanguage in _supportedLanguages)
            {
                if (language == supportedLanguage)
                {
                    isSupported = true;
                }
            }

            return isSupported;
        }
        /// <summary>
        /// Uses the platform language only when it is supported; otherwise returns the default
        /// exactly as given.
        /// </summary>
        public SystemLanguage Get()
        {
            SystemLanguage language = _defaultLanguage;
            SystemLanguage platformLanguage = Application.systemLanguage;

            if (IsSupported(platformLanguage))
            {
                language = platformLanguage;
            }

            return language;
        }
    }
}
