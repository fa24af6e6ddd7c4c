/*
 * Purchase dialog for a skin that shows its price, its name and a player icon preview drawn with
 * the skin texture. The constructor pushes the window back along z and subscribes to the per-frame
 * Update event. While the window is shown and the left mouse button is held, the preview rotates
 * with horizontal mouse movement.
 */
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Store;
using Planet.Service.Localization;
using Planet.View.Shared.PlayerIcon;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;

using Uniject;
using Uniject.Impl;

using UnityEngine;

namespace Planet.View.Store.BuyStoreItemWindow
{
    internal sealed class BuySkinItemWindowView : DialogWindowView, IBuySkinItemWindowView
    {
        [Specify]
        protected override UISprite Background { get; set; }

        [Specify("InnerBackground/PlayerIcon", CreateIfMissing = true)]
        private PlayerIcon _playerIcon;

        [Specify("InnerBackground/PriceLabel")]
        private UILabel _priceLabel;

        public BuySkinItemWindowView([Resource("Prefabs/View/Store/SkinList/BuySkinItemWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj, IUIRootInheritor inheritor, IUnityEventService eventService, ILocalizationService localizationService) : base(obj, inheritor,localizationService) 
        {
            Position = Vector3.back*200;
            eventService.Update += EventServiceOnUpdate;
        }

        public void Show(IExchangeStoreItem purchaseStoreItem, Texture skinTexture)
        {
            _priceLabel.text = purchaseStoreItem.PriceString;
            // Passes the item name as the title, no message, and the localized Buy and Close
            // labels for the buttons.
            SetParameters(purchaseStoreItem.Name,null,LangResources.Store.Buy,LangResources.Windows.Close);
            _playerIcon.Initialize(skinTexture);
        }

        private void EventServiceOnUpdate()
        {
            if (IsShown == false)
                return;

            // Rotation per frame is Mouse X × -1000 × deltaTime, so a drag turns the icon against
            // the mouse sign; for example, Mouse X 0.1 at 0.02 s gives -2.
            if (Input.GetMouseButton(0))
                _playerIcon.Rotate(Input.GetAxis("Mouse X")*RotationSpeed*Time.deltaTime);
        }

        private const float RotationSpeed = -1000f;
    }
}
