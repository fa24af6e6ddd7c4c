namespace Planet.Service.Localization
{
    using System;
    using System.Collections.Generic;
    using Planet.Enums.View;
    using UnityEngine;

    /// <summary>
    /// Switches the language, raising LocalizationChanged, and gives the label font to use.
    /// </summary>
    public interface ILocalizationService
    {
        event Action LocalizationChanged;

        /// <summary>
        /// This property used to get the information about whether to use NGUI label or Unity label for the current localization font.
        /// </summary>
        /// <returns>True - if the current localization uses NguiFont, false - if GameObject</returns>
        bool CurrentLocalizationSupportsNguiFont { get; }

        /// <summary>
        /// Gets a common Label Font
        /// </summary>
        UnityEngine.Object LabelFont { get; }

        /// <summary>
        /// Gets a current Label font type
        /// </summary>
        FontType LabelFontType { get; }

        /// <summary>
        /// List of Supported Localizations. 
        /// </summary>
        List<SystemLanguage> SupportedLocalizations { get; }

        /// <summary>
        /// Change current localization
        /// </summary>
        /// <param name="language">Language name</param>
        void ChangeLocalization(string language);
    }
}
