// Part of the engine stand-in: memory figures of this process (managed heap in use, working set reserved).
using System;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long GetTotalAllocatedMemoryLong()
		{
			return GC.GetTotalMemory(false);
		}

		public static long GetTotalReservedMemoryLong()
		{
			return Math.Max(Environment.WorkingSet, GetTotalAllocatedMemoryLong());
		}

		public static long GetTotalUnusedReservedMemoryLong()
		{
			return GetTotalReservedMemoryLong() - GetTotalAllocatedMemoryLong();
		}
	}
}
