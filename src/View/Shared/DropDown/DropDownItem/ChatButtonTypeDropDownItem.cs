/*
 * Drop-down row for chat button types with an extra notification sprite. Initialize hides the
 * sprite after the base setup, and ShowNotification turns it on or off.
 */
using Planet.Enums.View;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.DropDown.DropDownItem
{
    internal class ChatButtonTypeDropDownItem : IconDropDownItem<ChatButtonType>, IChatButtonTypeDropDownItem
    {
        [UsedImplicitly, Specify("Notification")]
        private UISprite _notification;

        public ChatButtonTypeDropDownItem([Resource("Prefabs/View/Shared/DropDown/DropDownItem")] TestableGameObject obj) : base(obj)
        {
        }

        public void ShowNotification(bool state)
        {
            _notification.enabled = state;
        }

        public override void Initialize(ITransform parent, ChatButtonType model, string name, string spriteName)
        {
            base.Initialize(parent, model, name, spriteName);
            _notification.enabled = false;
        }
    }
}
