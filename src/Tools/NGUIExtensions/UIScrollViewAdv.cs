using System;
using System.Collections;
using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// A scroll view that reports its content's moves and the moment the content's bottom comes
    /// into view, and can centre on a widget once the layout has settled.
    /// </summary>
    public class UIScrollViewAdv : UIScrollView
    {
        private bool _bottomVisible;
        private Vector3 _lastPosition;

        /// <summary>
        /// Raised when the bottom of the content comes into the visible region.
        /// </summary>
        public event Action BottomReached;

        /// <summary>
        /// Raised with the distance whenever the content has moved, except by ResetPosition.
        /// </summary>
        public event Action<Vector3> MovedRelative;

        /// <summary>
        /// Centres on the widget at the next frame, after the items have been laid out.
        /// </summary>
        public void CenterDelayed(UIWidget widget)
        {
            if (!gameObject.activeInHierarchy)
            {
                this.Center(widget);
                return;
            }
            StartCoroutine(CenterNextFrame(widget));
        }

        /// <summary>
        /// Stops scrolling and puts the content back at its start.
        /// </summary>
        public void Reset()
        {
            this.StopScroll();
            ResetPosition();
        }

        /// <summary>
        /// Puts the content at its start; this move is not reported by MovedRelative.
        /// </summary>
        public new void ResetPosition()
        {
            base.ResetPosition();
            _lastPosition = transform.localPosition;
        }

        protected virtual void OnEnable()
        {
            _lastPosition = transform.localPosition;
            _bottomVisible = false;
        }

        protected virtual void LateUpdate()
        {
            var position = transform.localPosition;
            if (position != _lastPosition)
            {
                var moved = position - _lastPosition;
                _lastPosition = position;
                var movedHandler = MovedRelative;
                if (movedHandler != null)
                    movedHandler(moved);
            }

            var bottomVisible = IsBottomVisible();
            if (bottomVisible && !_bottomVisible)
            {
                var handler = BottomReached;
                if (handler != null)
                    handler();
            }
            _bottomVisible = bottomVisible;
        }

        private IEnumerator CenterNextFrame(UIWidget widget)
        {
            yield return null;
            if (widget != null)
                this.Center(widget);
        }

        private bool IsBottomVisible()
        {
            var corners = panel.worldCorners;
            var regionBottom = transform.InverseTransformPoint(corners[0]).y;
            var content = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            return content.min.y >= regionBottom - 0.5f;
        }
    }
}
