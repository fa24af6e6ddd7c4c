using System.Collections.Generic;
using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// A table that lays its children out again by itself whenever a child is added, removed,
    /// moved in the order, shown or hidden, so callers only switch rows on and off.
    /// </summary>
    public class UITablePositioned : UITable
    {
        private readonly List<Transform> _laidOut = new List<Transform>();

        public override void Reposition()
        {
            base.Reposition();
            _laidOut.Clear();
            _laidOut.AddRange(ActiveChildren());
        }

        protected override void Update()
        {
            if (!repositionNow && LayoutChanged())
                repositionNow = true;
            base.Update();
        }

        /// <summary>
        /// True when the table must be laid out again.
        /// </summary>
        protected virtual bool LayoutChanged()
        {
            var children = ActiveChildren();
            if (children.Count != _laidOut.Count)
                return true;
            for (var i = 0; i < children.Count; i++)
            {
                if (children[i] != _laidOut[i])
                    return true;
            }
            return false;
        }

        private List<Transform> ActiveChildren()
        {
            var children = new List<Transform>();
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.gameObject.activeSelf)
                    children.Add(child);
            }
            return children;
        }
    }
}
