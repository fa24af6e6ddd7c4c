/*
 * Does the same as the long-range partitioner for int bounds. Slices of rangeSize are cut from
 * [start, end), and each slice is claimed through a counter shared by every enumerator created in
 * the same GetOrderablePartitions call. Each slice is keyed by its index.
 */
using System.Collections.Generic;
using System.Threading;

namespace System.Collections.Concurrent.Partitioners
{
	internal class UserRangePartitioner : OrderablePartitioner<Tuple<int, int>>
	{
		private readonly int start;
		private readonly int end;
		private readonly int rangeSize;
		public UserRangePartitioner(int start, int end, int rangeSize)
			: base(true, true, true)
		{
			this.start = start;
			this.end = end;
			this.rangeSize = rangeSize;
		}

		public override IList<IEnumerator<KeyValuePair<long, Tuple<int, int>>>> GetOrderablePartitions(int partitionCount)
		{
			if (partitionCount <= 0)
				throw new ArgumentOutOfRangeException("partitionCount");

			var currentIndex = 0;
			// The lambda captures currentIndex, so every enumerator in this list draws from one
			// sequence 0, 1, 2 and no two of them get the same slice.
			Func<int> nextIndexGetter = () => Interlocked.Increment(ref currentIndex) - 1;

			var list = new IEnumerator<KeyValuePair<long, Tuple<int, int>>>[partitionCount];
			for (var idx = 0; idx < partitionCount; idx++)
				list[idx] = GetEnumerator(nextIndexGetter);

			return list;
		}

		private IEnumerator<KeyValuePair<long, Tuple<int, int>>> GetEnumerator(Func<int> getNextIndex)
		{
			while (true)
			{
				var index = getNextIndex();

				var sliceStart = (index * rangeSize) + start;
				// Indices only grow, so an enumerator stops at its first slice that starts at or
				// past end. With start 0, end 7 and size 3, index 2 yields (6,7) and index 3 gives
				// 9, which ends the loop.
				if (sliceStart >= end)
					break;

				yield return new KeyValuePair<long, Tuple<int, int>>(index, Tuple.Create(sliceStart, Math.Min(end, sliceStart + rangeSize)));

				sliceStart += rangeSize;
			}
		}
	}
}
