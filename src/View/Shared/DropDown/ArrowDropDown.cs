/*
 * Extends the colored drop-down so its arrow sprite is flipped vertically while the list is open
 * and reset when it closes.
 */
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.DropDown
{
    internal class ArrowDropDown<T> : ColorDropDown<T>
    {
        [UsedImplicitly, Specify("Arrow")]
        private UISprite _arrowSprite;

        public ArrowDropDown(TestableGameObject obj)
            : base(obj)
        {
        }

        protected override void SetDropDownState(bool value)
        {
            base.SetDropDownState(value);
            _arrowSprite.flip = value ? UIBasicSprite.Flip.Vertically : UIBasicSprite.Flip.Nothing;
        }
    }
}
