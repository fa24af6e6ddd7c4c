using System.Collections;
using Planet.Ads;
using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// Helpers over NGUI: anchors set or read in one go, sizes as vectors, screen rectangles of
    /// widgets, unit conversions, scrolling and input focus.
    /// </summary>
    public static class NGUIExtensions
    {
        /// <summary>
        /// Relative anchor values (left, right, bottom, top) by the target sides they follow: 0 is
        /// the target's left or bottom side, 1 its right or top side.
        /// </summary>
        public static class AnchorRelative
        {
            public static readonly float[] BottomLeft = { 0, 0, 0, 0 };
            public static readonly float[] BottomRight = { 1, 1, 0, 0 };
            public static readonly float[] LeftBottomTop = { 0, 0, 0, 1 };
            public static readonly float[] LeftRightBottom = { 0, 1, 0, 0 };
            public static readonly float[] LeftRightTop = { 0, 1, 1, 1 };
            public static readonly float[] LeftRightTopBottom = { 0, 1, 0, 1 };
            public static readonly float[] TopLeft = { 0, 0, 1, 1 };
            public static readonly float[] TopRight = { 1, 1, 1, 1 };
        }

        /// <summary>
        /// The rectangle's anchors as one target (its left side's, else the first side that has
        /// one) with each side's offsets.
        /// </summary>
        public static AnchorAbsolute GetAnchorsAbsolute(this UIRect rect)
        {
            var sides = Sides(rect);
            Transform target = null;
            foreach (var side in sides)
            {
                if (side.target != null)
                {
                    target = side.target;
                    break;
                }
            }
            return new AnchorAbsolute(target, sides[0].absolute, sides[1].absolute, sides[2].absolute, sides[3].absolute,
                new[] { sides[0].relative, sides[1].relative, sides[2].relative, sides[3].relative });
        }

        public static AnchorAdvanced GetAnchorsAdvanced(this UIRect rect)
        {
            var sides = Sides(rect);
            return new AnchorAdvanced(sides[0].target, sides[1].target, sides[2].target, sides[3].target,
                new[] { sides[0].absolute, sides[1].absolute, sides[2].absolute, sides[3].absolute },
                new[] { sides[0].relative, sides[1].relative, sides[2].relative, sides[3].relative });
        }

        /// <summary>
        /// Sets every side's target, relative and absolute value; NGUI moves the rectangle to them
        /// at its next anchor update.
        /// </summary>
        public static void SetAnchorAdvanced(this UIRect rect, AnchorAdvanced anchor)
        {
            var sides = Sides(rect);
            for (var i = 0; i < sides.Length; i++)
            {
                sides[i].target = anchor.Targets[i];
                sides[i].relative = anchor.RelativeValues[i];
                sides[i].absolute = anchor.AbsoluteValues[i];
            }
            rect.ResetAnchors();
        }

        /// <summary>
        /// All four sides follow the target with no offset; the relative values stay as they are.
        /// </summary>
        public static void SetUnifiedAnchor(this UIRect rect, Transform target)
        {
            SetUnifiedAnchor(rect, target, new int[4]);
        }

        public static void SetUnifiedAnchor(this UIRect rect, AnchorAdvanced anchor)
        {
            SetAnchorAdvanced(rect, anchor);
        }

        public static void SetUnifiedAnchor(this UIRect rect, AnchorAbsolute anchor)
        {
            SetUnifiedAnchor(rect, anchor.Target, anchor.Absolute, anchor.Relative);
        }

        /// <summary>
        /// All four sides follow the target with the given offsets; the relative values stay as
        /// they are.
        /// </summary>
        public static void SetUnifiedAnchor(this UIRect rect, Transform target, int left, int right, int bottom, int top)
        {
            SetUnifiedAnchor(rect, target, new[] { left, right, bottom, top });
        }

        /// <summary>
        /// All four sides follow the target with the offsets (left, right, bottom, top); the
        /// relative values stay as they are.
        /// </summary>
        public static void SetUnifiedAnchor(this UIRect rect, Transform target, int[] absolute)
        {
            var sides = Sides(rect);
            SetUnifiedAnchor(rect, target, absolute,
                new[] { sides[0].relative, sides[1].relative, sides[2].relative, sides[3].relative });
        }

        public static void SetUnifiedAnchor(this UIRect rect, Transform target, int[] absolute,
            float left, float right, float bottom, float top)
        {
            SetUnifiedAnchor(rect, target, absolute, new[] { left, right, bottom, top });
        }

        /// <summary>
        /// All four sides follow the target, with the offsets and relative values given in the
        /// order left, right, bottom, top.
        /// </summary>
        public static void SetUnifiedAnchor(this UIRect rect, Transform target, int[] absolute, float[] relative)
        {
            SetAnchorAdvanced(rect, new AnchorAdvanced(target, absolute, relative));
        }

        /// <summary>
        /// Applies the original anchors moved away from a banner of the given height: from the
        /// bottom edge up, from the top edge down. With onlyDirectionAnchor only the side facing the
        /// banner moves, so the rectangle shrinks instead of moving. Always measured from the
        /// original anchors, so repeated calls do not add up.
        /// </summary>
        public static void SetVerticalOffset(this UIRect rect, AnchorAdvanced originalAnchors, int offset,
            bool onlyDirectionAnchor = false, OffsetDirection offsetDirection = OffsetDirection.Bottom)
        {
            var anchor = new AnchorAdvanced(originalAnchors);
            switch (offsetDirection)
            {
                case OffsetDirection.Top:
                    anchor.TopAbsolute -= offset;
                    if (!onlyDirectionAnchor)
                        anchor.BottomAbsolute -= offset;
                    break;
                case OffsetDirection.Bottom:
                    anchor.BottomAbsolute += offset;
                    if (!onlyDirectionAnchor)
                        anchor.TopAbsolute += offset;
                    break;
            }
            SetAnchorAdvanced(rect, anchor);
        }

        /// <summary>
        /// Re-anchors the rectangle one frame later, once the layout it follows has been updated.
        /// </summary>
        public static void ResetAndUpdateAnchorsDelayed(this UIRect rect)
        {
            if (!rect.gameObject.activeInHierarchy)
            {
                rect.ResetAndUpdateAnchors();
                return;
            }
            rect.StartCoroutine(ResetAndUpdateAnchorsNextFrame(rect));
        }

        /// <summary>
        /// The widget's size; with withLocalScale, times its own local scale.
        /// </summary>
        public static Vector2 GetVector2Scale(this UIWidget widget, bool withLocalScale = false)
        {
            var size = new Vector2(widget.width, widget.height);
            if (!withLocalScale)
                return size;
            var scale = widget.cachedTransform.localScale;
            return new Vector2(size.x * scale.x, size.y * scale.y);
        }

        /// <summary>
        /// The widget's size with the margins its anchors keep to the target sides next to them
        /// (left and bottom sides on relative 0, right and top sides on relative 1).
        /// </summary>
        public static Vector2 GetVector2WithAnchorsScale(this UIWidget widget)
        {
            var size = new Vector2(widget.width, widget.height);
            size.x += Margin(widget.leftAnchor, 0f) + Margin(widget.rightAnchor, 1f);
            size.y += Margin(widget.bottomAnchor, 0f) + Margin(widget.topAnchor, 1f);
            return size;
        }

        public static void SetVector2Scale(this UIWidget widget, Vector2 size)
        {
            SetVector2Scale(widget, size.x, size.y);
        }

        /// <summary>
        /// Makes the widget a square of the given side.
        /// </summary>
        public static void SetVector2Scale(this UIWidget widget, float size)
        {
            SetVector2Scale(widget, size, size);
        }

        public static void SetVector2Scale(this UIWidget widget, float width, float height)
        {
            widget.width = Mathf.RoundToInt(width);
            widget.height = Mathf.RoundToInt(height);
        }

        /// <summary>
        /// The screen rectangle (in pixels) that the widget's corners cover, seen through the
        /// camera that draws it.
        /// </summary>
        public static Rect GetRect(this UIWidget widget)
        {
            var camera = widget.anchorCamera;
            var corners = widget.worldCorners;
            var min = camera.WorldToScreenPoint(corners[0]);
            var max = min;
            foreach (var corner in corners)
            {
                var point = camera.WorldToScreenPoint(corner);
                min = Vector3.Min(min, point);
                max = Vector3.Max(max, point);
            }
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }

        /// <summary>
        /// The screen rectangle (in pixels) of the widget drawn at the given scale: its size times
        /// the scale, around the screen point where its centre is shown. A widget that no camera
        /// draws covers nothing.
        /// </summary>
        public static Rect GetWidgetRect(this UIWidget widget, float scale = 1f)
        {
            var camera = widget.anchorCamera;
            if (camera == null)
                return new Rect();
            var corners = widget.worldCorners;
            var center = camera.WorldToScreenPoint((corners[0] + corners[2]) * 0.5f);
            var width = ToScreenPixels(widget.width * scale);
            var height = ToScreenPixels(widget.height * scale);
            return new Rect(center.x - width * 0.5f, center.y - height * 0.5f, width, height);
        }

        /// <summary>
        /// NGUI units (of the UI root) to screen pixels.
        /// </summary>
        public static float ToScreenPixels(this float value)
        {
            return value * PixelsPerUnit();
        }

        /// <summary>
        /// Screen pixels to NGUI units (of the UI root).
        /// </summary>
        public static float ToNGUIPixels(this float value)
        {
            return value / PixelsPerUnit();
        }

        /// <summary>
        /// Moves the content so that the widget's centre is in the middle of the visible region,
        /// along the axes the scroll view can move in. The content may end up past its bounds.
        /// </summary>
        public static void Center(this UIScrollView scrollView, UIWidget widget)
        {
            var transform = scrollView.transform;
            var region = scrollView.panel.worldCorners;
            var regionCenter = transform.InverseTransformPoint((region[0] + region[2]) * 0.5f);
            var corners = widget.worldCorners;
            var widgetCenter = transform.InverseTransformPoint((corners[0] + corners[2]) * 0.5f);
            var offset = regionCenter - widgetCenter;
            offset.z = 0f;
            if (!scrollView.canMoveHorizontally)
                offset.x = 0f;
            if (!scrollView.canMoveVertically)
                offset.y = 0f;
            scrollView.MoveRelative(offset);
        }

        /// <summary>
        /// Stops any movement left: the momentum of a drag and a spring under way.
        /// </summary>
        public static void StopScroll(this UIScrollView scrollView)
        {
            scrollView.currentMomentum = Vector3.zero;
            var spring = scrollView.GetComponent<SpringPanel>();
            if (spring != null)
                spring.enabled = false;
        }

        /// <summary>
        /// Gives the input the focus (which brings up the keyboard), or takes it away.
        /// </summary>
        public static void Select(this UIInput input, bool selected = true)
        {
            input.isSelected = selected;
        }

        private static float Margin(UIRect.AnchorPoint anchor, float nearSide)
        {
            return anchor.target != null && anchor.relative == nearSide ? Mathf.Abs(anchor.absolute) : 0f;
        }

        /// <summary>
        /// How many screen pixels one unit of the UI root covers, as the root's camera draws it;
        /// 1 while there is no root or camera.
        /// </summary>
        private static float PixelsPerUnit()
        {
            var root = Object.FindObjectOfType<UIRoot>();
            if (root == null)
                return 1f;
            var camera = root.GetComponentInChildren<Camera>() ?? Camera.main;
            if (camera == null)
                return 1f;
            var origin = camera.WorldToScreenPoint(root.transform.TransformPoint(Vector3.zero));
            var unit = camera.WorldToScreenPoint(root.transform.TransformPoint(Vector3.up));
            var pixels = Mathf.Abs(unit.y - origin.y);
            return pixels > 0f ? pixels : 1f;
        }

        private static IEnumerator ResetAndUpdateAnchorsNextFrame(UIRect rect)
        {
            yield return null;
            if (rect != null)
                rect.ResetAndUpdateAnchors();
        }

        private static UIRect.AnchorPoint[] Sides(UIRect rect)
        {
            return new[] { rect.leftAnchor, rect.rightAnchor, rect.bottomAnchor, rect.topAnchor };
        }
    }
}
