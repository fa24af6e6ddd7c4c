/*
 * Keeps a rectangle's anchor data in three parallel four-element arrays, indexed 0 left, 1 right,
 * 2 bottom, 3 top. The constructors clone the arrays they are given, so later changes by the
 * caller do not reach this object. The copy constructor lets SetVerticalOffset change a copy while
 * the stored original anchors stay as they were. The internal accessors hand out the live arrays,
 * which SetAnchorAdvanced reads index by index in the same side order.
 */
using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// Anchors of a rectangle whose sides may follow different targets: per side (left, right,
    /// bottom, top) a target, the point at "relative" between that target's sides, and "absolute"
    /// units from there. A side with no target is not anchored.
    /// </summary>
    public class AnchorAdvanced
    {
        private readonly int[] _absolute;
        private readonly float[] _relative;
        private readonly Transform[] _targets;

        public AnchorAdvanced(AnchorAdvanced anchor)
        {
            // Only the array is new; the Transform objects themselves are shared with the source
            // anchor.
            _targets = (Transform[]) anchor._targets.Clone();
            _absolute = (int[]) anchor._absolute.Clone();
            _relative = (float[]) anchor._relative.Clone();
        }

        /// <summary>
        /// All four sides follow the same target.
        /// </summary>
        public AnchorAdvanced(Transform target, int[] absolute, float[] relative)
            : this(target, target, target, target, absolute, relative)
        {
        }

        /// <summary>
        /// Every offset starts at zero.
        /// </summary>
        public AnchorAdvanced(Transform left, Transform right, Transform bottom, Transform top, float[] relative)
            : this(left, right, bottom, top, new int[4], relative)
        {
        }

        /// <summary>
        /// Both arrays need four entries in side order; a shorter one makes the side accessors and
        /// SetAnchorAdvanced throw IndexOutOfRangeException.
        /// </summary>
        public AnchorAdvanced(Transform left, Transform right, Transform bottom, Transform top, int[] absolute, float[] relative)
        {
            _targets = new[] { left, right, bottom, top };
            _absolute = (int[]) absolute.Clone();
            _relative = (float[]) relative.Clone();
        }

        public Transform Left
        {
            get { return _targets[0]; }
            set { _targets[0] = value; }
        }

        public Transform Right
        {
            get { return _targets[1]; }
            set { _targets[1] = value; }
        }

        public Transform Bottom
        {
            get { return _targets[2]; }
            set { _targets[2] = value; }
        }

        public Transform Top
        {
            get { return _targets[3]; }
            set { _targets[3] = value; }
        }

        public int LeftAbsolute
        {
            get { return _absolute[0]; }
            set { _absolute[0] = value; }
        }

        public int RightAbsolute
        {
            get { return _absolute[1]; }
            set { _absolute[1] = value; }
        }

        public int BottomAbsolute
        {
            get { return _absolute[2]; }
            set { _absolute[2] = value; }
        }

        public int TopAbsolute
        {
            get { return _absolute[3]; }
            set { _absolute[3] = value; }
        }

        public float LeftRelative
        {
            set { _relative[0] = value; }
        }

        public float RightRelative
        {
            set { _relative[1] = value; }
        }

        /// <summary>
        /// Returns the live array rather than a copy, so writes through it change this anchor.
        /// </summary>
        internal int[] AbsoluteValues
        {
            get { return _absolute; }
        }

        internal float[] RelativeValues
        {
            get { return _relative; }
        }

        internal Transform[] Targets
        {
            get { return _targets; }
        }
    }
}
