/*
 * Base for views that shift their anchored widgets vertically by an offset with a direction.
 * SetOffset stores the latest offset and applies it to each widget listed by the subclass. That
 * list is requested once and then cached.
 */
using System.Collections.Generic;
using Planet.Ads;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Uniject;

namespace Planet.View
{
    public abstract class OffsettableView : InteractableView, IOffsettableView
    {
        private List<OriginalAnchor> _originalAnchors;

        protected OffsettableView(TestableGameObject obj, ILocalizationService localizationService) : base(obj, localizationService)
        {
            // Starts with an empty couple, so Offset is never null before the first SetOffset.
            Offset = new Couple<int, OffsetDirection>();
        }

        protected Couple<int, OffsetDirection> Offset { get; private set; }

        protected abstract List<OriginalAnchor> GetOriginalAnchors(OffsetDirection offsetDirection);

        public virtual void SetOffset(int offset, OffsetDirection offsetDirection)
        {
            // A None direction is ignored completely: the stored offset and all widgets are left
            // unchanged.
            if (offsetDirection == OffsetDirection.None)
            {
                return;
            }

            Offset.Set(offset, offsetDirection);

            // The anchors are fetched on first use with that call's direction and cached, so later
            // directions do not change the list. A null result is not cached, so the next call
            // asks again.
            if ((_originalAnchors = _originalAnchors ?? GetOriginalAnchors(offsetDirection)) == null)
            {
                return;
            }

            foreach (var originalAnchor in _originalAnchors)
            {
                originalAnchor.Widget.SetVerticalOffset(originalAnchor.OriginalAnchors, offset, originalAnchor.OnlyDirectionAnchor, offsetDirection);
            }
        }
    }
}
