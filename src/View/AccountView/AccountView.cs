/*
 * Builds the first menu screen from its prefab, stretches its widget to the UI root, and forwards
 * clicks on the guest and Facebook buttons as one ButtonClicked event carrying the matching
 * AccountButtonType. UpdateLocalization sets the button captions from localized messages, and
 * SetBonusCoinsAmount fills the bonus label.
 */
using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.AccountView
{
    /// <summary>
    /// First screen: play as a guest or sign in with Facebook, the latter offering a coin bonus.
    /// </summary>
    public class AccountView : InteractableView, IAccountView
    {
        [Specify]
        private UIWidget _widget;

        [Specify("GuestButton")]
        private UIButtonAdv _guestButton;

        [Specify("FacebookButton")]
        private UIButtonAdv _facebookButton;

        [Specify("FacebookButton/BonusLabel")]
        private UILabel _bonusLabel;

        public AccountView([Resource("Prefabs/View/Account", ScenePath = "UI Root/MainMenu")] TestableGameObject obj,
            IUIRootInheritor uiRoot, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            // The fields marked Specify are already set when this body runs, because it reads them
            // straight away.
            _widget.SetUnifiedAnchor(uiRoot.Transform);
            _guestButton.Clicked += () => OnButtonClicked(AccountButtonType.Guest);
            _facebookButton.Clicked += () => OnButtonClicked(AccountButtonType.Facebook);
        }

        public event Action<AccountButtonType> ButtonClicked;

        /// <summary>
        /// Coins given for signing in with Facebook; none hides the bonus.
        /// </summary>
        public void SetBonusCoinsAmount(long amount)
        {
            // An amount of zero or less hides the label, but its text is still set. For example, 0
            // leaves a hidden "+0", and 150 shows "+150".
            _bonusLabel.enabled = amount > 0;
            _bonusLabel.text = "+" + amount;
        }

        protected override void UpdateLocalization()
        {
            _guestButton.Text = LangResources.Messages.PlayAsGuest;
            _facebookButton.Text = LangResources.Messages.LoginAsFacebook;
        }

        private void OnButtonClicked(AccountButtonType buttonType)
        {
            // With no subscriber, the click is ignored.
            if (ButtonClicked != null)
            {
                ButtonClicked(buttonType);
            }
        }
    }
}
