namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// A widget together with the anchors it had when this was made, so that offsets are always
    /// measured from those and never add up.
    /// </summary>
    public class OriginalAnchor
    {
        public OriginalAnchor(UIRect widget, bool onlyDirectionAnchor = false)
        {
            Widget = widget;
            OriginalAnchors = widget.GetAnchorsAdvanced();
            OnlyDirectionAnchor = onlyDirectionAnchor;
        }

        public UIRect Widget { get; private set; }

        public AnchorAdvanced OriginalAnchors { get; private set; }

        /// <summary>
        /// When set, an offset moves only the side that faces it (the widget shrinks) instead of
        /// moving the whole widget.
        /// </summary>
        public bool OnlyDirectionAnchor { get; private set; }
    }
}
