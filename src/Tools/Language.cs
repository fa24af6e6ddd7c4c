using Planet.Enums;

namespace Planet.Tools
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
            _current = Tools.EnumTryParse(language, CurrentLanguage());
        }
    }
}
