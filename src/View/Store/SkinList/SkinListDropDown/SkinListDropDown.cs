/*
 * Icon drop-down of exchange store items: Update shows the given item's sprite and name in the
 * header. When the drop-down state is set, the base applies it first, and then the arrow sprite
 * flips vertically for true and returns to normal for false.
 */
using Planet.Enums;
using Planet.Model.Store;
using Planet.View.Shared.DropDown;

using Uniject;
using Uniject.Impl;

namespace Planet.View.Store.SkinList.SkinListDropDown
{
    internal class SkinListDropDown : IconDropDown<IExchangeStoreItem>
    {
        [Specify("Arrow")]
        private UISprite _arrowSprite;

        public SkinListDropDown(TestableGameObject obj) : base(obj) { }

        public void Update(IExchangeStoreItem model)
        {
            Update(model,model.Sprite,model.Name);
        }

        protected override void SetDropDownState(bool value)
        {
            base.SetDropDownState(value);

            _arrowSprite.flip = value ? UIBasicSprite.Flip.Vertically : UIBasicSprite.Flip.Nothing;
        }
    }
}
