using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// Anchors of a rectangle whose four sides follow one target: per side (left, right, bottom,
    /// top) the point at "relative" between the target's sides plus "absolute" units.
    /// </summary>
    public class AnchorAbsolute
    {
        private readonly int[] _absolute;
        private readonly float[] _relative;

        public AnchorAbsolute(AnchorAbsolute anchor)
        {
            Target = anchor.Target;
            _absolute = (int[]) anchor._absolute.Clone();
            _relative = (float[]) anchor._relative.Clone();
        }

        public AnchorAbsolute(Component target, int left, int right, int bottom, int top, float[] relative)
        {
            Target = target != null ? target.transform : null;
            _absolute = new[] { left, right, bottom, top };
            _relative = (float[]) relative.Clone();
        }

        public Transform Target { get; set; }

        /// <summary>
        /// A copy of the absolute offsets: left, right, bottom, top.
        /// </summary>
        public int[] Absolute
        {
            get { return (int[]) _absolute.Clone(); }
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

        public float BottomRelative
        {
            set { _relative[2] = value; }
        }

        public float TopRelative
        {
            set { _relative[3] = value; }
        }

        internal float[] Relative
        {
            get { return _relative; }
        }
    }
}
