/*
 * Splits [start, end) into slices of rangeSize and hands them out on demand. All enumerators from
 * one GetOrderablePartitions call share a counter, and each one atomically claims the next slice
 * index from it. That index is the order key. The base flags declare the keys ordered within each
 * partition, ordered across partitions, and normalized.
 */
using System.Collections.Generic;
using System.Threading;

namespace System.Collections.Concurrent.Partitioners
{
	internal class UserLongRangePartitioner : OrderablePartitioner<Tuple<long, long>>
	{
		private readonly long start;
		private readonly long end;
		private readonly long rangeSize;
		public UserLongRangePartitioner(long start, long end, long rangeSize)
			: base(true, true, true)
		{
			this.start = start;
			this.end = end;
			this.rangeSize = rangeSize;
		}

		public override IList<IEnumerator<KeyValuePair<long, Tuple<long, long>>>> GetOrderablePartitions(int partitionCount)
		{
			if (partitionCount <= 0)
				throw new ArgumentOutOfRangeException("partitionCount");

			long currentIndex = 0;
			// Increment returns the new value, so subtracting one gives the claimed index,
			// starting from 0 in each call.
			Func<long> nextIndexGetter = () => Interlocked.Increment(ref currentIndex) - 1L;

			var list = new IEnumerator<KeyValuePair<long, Tuple<long, long>>>[partitionCount];
			for (var idx = 0; idx < partitionCount; idx++)
				list[idx] = GetEnumerator(nextIndexGetter);

			return list;
		}

		private IEnumerator<KeyValuePair<long, Tuple<long, long>>> GetEnumerator(Func<long> getNextIndex)
		{
			while (true)
			{
				var index = getNextIndex();
				var sliceStart = (index * rangeSize) + start;
				if (sliceStart >= end)
					break;
				// Math.Min trims the last slice. With start 10, end 25 and size 10, the slices are
				// (10,20) and (20,25), and index 2 starts at 30 and stops the loop.
				yield return new KeyValuePair<long, Tuple<long, long>>(index, Tuple.Create(sliceStart, Math.Min(end, sliceStart + rangeSize)));
				sliceStart += rangeSize;
			}
		}
	}
}
