using Planet.Tools.Extensions;
using UnityEngine;

namespace Planet.Enums
{
    /// <summary>
    /// The language the game's texts are shown in; English until another is chosen.
    /// </summary>
    public static class Language
    {
        private static volatile LanguageCode _current = LanguageCode.EN;

        public static LanguageCode CurrentLanguage()
        {
            return _current;
        }

        /// <summary>
        /// Takes an ISO 639 code such as "ru"; a language the texts are not written in leaves
        /// the current one.
        /// </summary>
        public static void SwitchLanguage(string language)
        {
            _current = Planet.Tools.Tools.EnumTryParse(language, CurrentLanguage());
        }

        /// <summary>
        /// The code of a language the texts are written in; English for any other.
        /// </summary>
        public static LanguageCode LanguageNameToCode(SystemLanguage language)
        {
            return Planet.Tools.Tools.EnumTryParse(language.ToCountryCode().First, LanguageCode.EN);
        }
    }
}
