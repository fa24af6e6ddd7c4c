namespace Planet.Service.Localization
{
    using System;
    using System.Collections.Generic;
    using Planet.Enums;
    using Planet.Enums.View;
    using Planet.Service.Options;
    using UnityEngine;

    /// <summary>
    /// Keeps the texts in the language the options name, switches it on request, and gives
    /// labels the font that has the language's letters.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        private const string NguiFontPath = "Fonts/MolotFont";
        private const string UnityFontPath = "Fonts/TTF/Arial";

        /// <summary>
        /// Languages whose letters the NGUI bitmap font has (Latin and Cyrillic); others are
        /// drawn with the Unity font.
        /// </summary>
        private static readonly HashSet<LanguageCode> NguiFontLanguages = new HashSet<LanguageCode>
        {
            LanguageCode.EN, LanguageCode.RU, LanguageCode.DE, LanguageCode.ES
        };

        private readonly IOptionsService _optionsService;
        private readonly List<SystemLanguage> _supportedLocalizations = new List<SystemLanguage>
        {
            SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.German, SystemLanguage.Spanish
        };

        private UnityEngine.Object _nguiFont;
        private UnityEngine.Object _unityFont;

        public LocalizationService(IOptionsService optionsService)
        {
            _optionsService = optionsService;
            LangResources.SwitchLanguage(_optionsService.Options.CurrentLanguage);
        }

        public event Action LocalizationChanged;

        public bool CurrentLocalizationSupportsNguiFont
        {
            get { return NguiFontLanguages.Contains(LangResources.CurrentLanguage); }
        }

        public UnityEngine.Object LabelFont
        {
            get
            {
                if (CurrentLocalizationSupportsNguiFont)
                {
                    return _nguiFont ?? (_nguiFont = Resources.Load<UIFont>(NguiFontPath));
                }
                return _unityFont ?? (_unityFont = Resources.Load<Font>(UnityFontPath));
            }
        }

        public FontType LabelFontType
        {
            get { return CurrentLocalizationSupportsNguiFont ? FontType.NGUI : FontType.Unity; }
        }

        public List<SystemLanguage> SupportedLocalizations
        {
            get { return _supportedLocalizations; }
        }

        /// <summary>
        /// Takes an ISO 639 code; the choice is saved in the options.
        /// </summary>
        public void ChangeLocalization(string language)
        {
            _optionsService.SetLanguage(language);
            LangResources.SwitchLanguage(language);
            Action handler = LocalizationChanged;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
