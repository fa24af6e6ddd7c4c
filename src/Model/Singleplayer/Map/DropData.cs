/*
 * Describes one dropped item id and how many of it to drop. The count is either a fixed value, an
 * inclusive min–max range, or a count chosen by weights added through Add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Tools;

namespace Planet.Model.Singleplayer.Map
{
    public class DropData
    {
        /// <summary>
        /// One static Random is shared by all instances.
        /// </summary>
        private static Random _random = new Random();
        private readonly int[] _countRange;

        private List<KeyValuePair<int, float>> _weightCount;

        public DropData()
        {
            _countRange = new int[1];
        }

        public DropData(short id, params int[] count)
        {
            Id = id;
            _countRange = count;
        }

        public short Id { get; private set; }

        /// <summary>
        /// Weights only take effect when the instance was built with no count. Add returns this, so
        /// calls can be chained.
        /// </summary>
        public DropData Add(int count, float weight)
        {
            if (_weightCount == null)
            {
                _weightCount = new List<KeyValuePair<int, float>>();
            }

            _weightCount.Add(new KeyValuePair<int, float>(count, weight));
            return this;
        }

        /// <summary>
        /// The rules apply in order. With no counts, a weighted pick is made if weights exist,
        /// otherwise the result is 1. With one count, that value is returned. Otherwise a value
        /// between the first two counts is drawn.
        /// </summary>
        public int GetRandomCount()
        {
            if (_countRange == null || _countRange.Length == 0)
            {
                if (_weightCount != null)
                {
                    int index = Tools.Tools.GetIndexByWeight(_weightCount.Select(k => k.Value).ToArray());
                    return _weightCount[index].Key;
                }

                return 1;
            }
            if (_countRange.Length == 1)
            {
                return _countRange[0];
            }
            // The +1 makes the upper bound inclusive, so counts (3, 7) give 3 to 7. Any counts
            // after the second are ignored.
            return _random.Next(_countRange[0], _countRange[1] + 1);
        }
    }
}
