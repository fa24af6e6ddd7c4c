using System;
using System.Collections.Generic;

namespace Planet.Tools.Light
{
	/// <summary>
	/// First-in first-out queue of block positions, each with a light value, for one light update
	/// around an origin. The int buffer given to the constructor is the table of positions already
	/// queued: one slot for each position within 15 steps (Manhattan distance) of the origin, which
	/// is as far as light can reach, so its 4991 slots cover them all. Queues built on the same
	/// buffer share that table. A position farther away is not queued.
	/// </summary>
	public class LightCalculationQueue
	{
		private const int Radius = 15;
		private const int Side = Radius * 2 + 1;

		/// <summary>
		/// Slot in the buffer of each offset in the cube around the origin, -1 for the offsets
		/// beyond the reach.
		/// </summary>
		private static readonly int[] Slots = CreateSlots();

		private readonly int[] _visited;
		private readonly List<int> _entries = new List<int>();
		private int _current = -1;
		private int _originX;
		private int _originY;
		private int _originZ;

		public LightCalculationQueue(int[] buffer)
		{
			_visited = buffer;
		}

		/// <summary>
		/// Empties the queue and the shared table and centres them on a new origin.
		/// </summary>
		public void Init(int x, int y, int z)
		{
			_originX = x;
			_originY = y;
			_originZ = z;
			_entries.Clear();
			_current = -1;
			Array.Clear(_visited, 0, _visited.Length);
		}

		public void Add(int x, int y, int z, int light)
		{
			var slot = GetSlot(x, y, z);
			if (slot < 0)
				return;

			_visited[slot] = 1;
			_entries.Add(Pack(x - _originX, y - _originY, z - _originZ, light));
		}

		public bool Contains(int x, int y, int z)
		{
			var slot = GetSlot(x, y, z);
			return slot >= 0 && _visited[slot] != 0;
		}

		/// <summary>
		/// Moves to the next queued entry; false once every entry has been read.
		/// </summary>
		public bool Next()
		{
			if (_current + 1 >= _entries.Count)
				return false;

			_current++;
			return true;
		}

		public int GetX()
		{
			return _originX + ((_entries[_current] >> 20) & 0xff) - Radius;
		}

		public int GetY()
		{
			return _originY + ((_entries[_current] >> 12) & 0xff) - Radius;
		}

		public int GetZ()
		{
			return _originZ + ((_entries[_current] >> 4) & 0xff) - Radius;
		}

		public int GetLight()
		{
			return _entries[_current] & 0xf;
		}

		private static int Pack(int dx, int dy, int dz, int light)
		{
			return ((dx + Radius) << 20) | ((dy + Radius) << 12) | ((dz + Radius) << 4) | (Math.Max(0, Math.Min(15, light)) & 0xf);
		}

		private int GetSlot(int x, int y, int z)
		{
			var dx = x - _originX;
			var dy = y - _originY;
			var dz = z - _originZ;
			if (Math.Abs(dx) + Math.Abs(dy) + Math.Abs(dz) > Radius)
				return -1;

			var slot = Slots[((dx + Radius) * Side + dy + Radius) * Side + dz + Radius];
			return slot < _visited.Length ? slot : -1;
		}

		private static int[] CreateSlots()
		{
			var slots = new int[Side * Side * Side];
			var next = 0;
			for (var dx = -Radius; dx <= Radius; dx++)
			{
				for (var dy = -Radius; dy <= Radius; dy++)
				{
					for (var dz = -Radius; dz <= Radius; dz++)
					{
						var index = ((dx + Radius) * Side + dy + Radius) * Side + dz + Radius;
						slots[index] = Math.Abs(dx) + Math.Abs(dy) + Math.Abs(dz) <= Radius ? next++ : -1;
					}
				}
			}

			return slots;
		}
	}
}
