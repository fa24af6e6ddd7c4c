/*
 * Scrollable clipped panel that holds the craft recipe rows and keeps its scroll bar beside them.
 * Scale sets the clip region size and stretches both scroll bar widgets to its height. Center
 * moves the clip region, aligns the item container and places the scroll bar from the current
 * Scale. Initialize therefore sets Scale before Center and then positions the whole list next to
 * the craft button. ResetDraggablePanel returns the scroll view to its start.
 */
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.Tools.NGUIExtensions;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.CraftWindow.Components
{
    public class CraftRecipesList : TestableComponent
    {
        /// <summary>
        /// The same "Items" object supplies the transform, the clipping panel and the scroll view.
        /// </summary>
        [Specify("Items")] private Transform _items;
        [Specify("Items")] private UIPanel _panel;

        [Specify("ScrollBar")] private UIScrollBar _scrollBar;
        [Specify("Items")] private UIScrollView _uiScrollView;

        public CraftRecipesList(TestableGameObject obj) : base(obj)
        {
        }

        public Vector2 Center
        {
            get
            {
                return new Vector2(_panel.baseClipRegion.x,
                    _panel.baseClipRegion.y);
            }
            set
            {
                _panel.baseClipRegion = new Vector4(value.x,
                    value.y, _panel.baseClipRegion.z, _panel.baseClipRegion.w);
                // Reads the height of the first child's sprite, so at least one item with a
                // UISprite must already be under Items, or this throws.
                var halfItemHeight = _items.GetChild(0).GetComponent<UISprite>().height*0.5f;

                // Items are moved to y = -center.y - halfItemHeight, which offsets the container
                // by the clip region's centre and half a row.
                _items.localPosition = new Vector3(_items.transform.localPosition.x,
                    -value.y - halfItemHeight);

                // The scroll bar sits BigMargin plus the clip width to the right of the items. Its
                // y is -center.y, because the half-row height is added back.
                _scrollBar.cachedTransform.localPosition = new Vector2(_items.localPosition.x
                                                                       +Tools.Tools.BigMargin + Scale.X,
                    _items.transform.localPosition.y + halfItemHeight);
            }
        }

        public ITransform Items
        {
            // Each call wraps the items object in a new UnityTransform.
            get { return new UnityTransform(_items.gameObject); }
        }

        public Vector2i Scale
        {
            get
            {
                return new Vector2i((int) _panel.baseClipRegion.z, (int) _panel.baseClipRegion.w);
            }
            set
            {
                // Vector2i stores the height in Z, which becomes the clip region's w component.
                _panel.baseClipRegion = new Vector4(_panel.baseClipRegion.x,
                    _panel.baseClipRegion.y, value.X, value.Z);
                _scrollBar.backgroundWidget.SetVector2Scale(new Vector2(_scrollBar.backgroundWidget.width, value.Z));
                _scrollBar.foregroundWidget.SetVector2Scale(new Vector2(_scrollBar.foregroundWidget.width, value.Z));
            }
        }

        public Vector2 ScrollBarScale
        {
            get { return _scrollBar.foregroundWidget.GetVector2Scale(false); }
        }

        public UIScrollView UIScrollView
        {
            get { return _uiScrollView; }
        }


        public void Initialize(Vector2i freeSpaceForList, Vector3 craftButtonTopRightCorner)
        {
            // Scale must be set before Center, because Center's scroll bar x and this centre both
            // read Scale. For a 200x400 space the centre becomes (100, -200), so the clip region's
            // top-left is at the panel origin.
            Scale = freeSpaceForList;
            Center = new Vector2(Scale.X*0.5f, -Scale.Z*0.5f);
            // The list is placed SmallMargin right of the craft button's corner and lowered by
            // half its height, so its top lines up with that corner.
            this.SetLocalPosition(new Vector2(craftButtonTopRightCorner.x + Tools.Tools.SmallMargin,
                craftButtonTopRightCorner.y - Scale.Z*0.5f));
        }

        public void ResetDraggablePanel()
        {
            // The position is reset first, then any remaining scroll momentum is stopped.
            _uiScrollView.ResetPosition();
            _uiScrollView.StopScroll();
        }
    }
}
