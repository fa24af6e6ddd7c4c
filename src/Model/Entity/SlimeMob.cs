/*
 * Hostile slime whose box is a cube whose edge is set by Initialize; Width and Height stay 0 until
 * Initialize runs.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Slime mob
    /// </summary>
    public class SlimeMob : HostileMob, ISlimeMob
    {
        private float _size;

        public SlimeMob(IMap map) : base(map)
        {
        }

        public override float Width { get { return _size; } }

        public override float Height { get { return _size; } }

        public override MobType Type { get { return MobType.Slime; } }

        public override string Name { get { return LangResources.Mobs.Slime; } }

        /// <summary>
        /// Initializes the SlimeMob with a size
        /// </summary>
        /// <param name="size">Size.</param>
        public void Initialize(int size)
        {
            // Size 1 maps to 0.5 and size 2 maps to 1. Every other value, including 0 and
            // negatives, maps to 2.
            switch (size)
            {
                case 1:
                    _size = 0.5f;
                    break;
                case 2:
                    _size = 1f;
                    break;
                default: 
                    _size = 2f;
                    break;
            }
            // HalfWidth is kept in step with the chosen edge; for example, size 2 gives HalfWidth
            // 0.5.
            HalfWidth = _size * 0.5f;
        }
    }
}
