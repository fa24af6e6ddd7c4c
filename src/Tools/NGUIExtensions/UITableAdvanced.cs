using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// A positioned table that also lays its children out again when its padding or its number
    /// of columns is changed.
    /// </summary>
    public class UITableAdvanced : UITablePositioned
    {
        private int _laidOutColumns;
        private Vector2 _laidOutPadding;

        public override void Reposition()
        {
            base.Reposition();
            _laidOutColumns = columns;
            _laidOutPadding = padding;
        }

        protected override bool LayoutChanged()
        {
            return padding != _laidOutPadding || columns != _laidOutColumns || base.LayoutChanged();
        }
    }
}
