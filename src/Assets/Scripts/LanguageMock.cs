using UnityEngine;

namespace Game
{
    /// <summary>
    /// Implements the ILanguage interface and is useful for unit testing
    /// due to the fact that it returns whatever language is passed to the
    /// constructor at the time of Get() functions.
    /// </summary>
    public class LanguageMock : ILanguage
    {
        public LanguageMock(SystemLanguage language)
        {
            _language = language;
        }

        /// <summary>
        /// Always returns the constructor's language, ignoring the platform setting.
        /// </summary>
        public SystemLanguage Get()
        {
            return _language;
        }

        private SystemLanguage _language;
    }
}
