/*
 * Holds weighted spawn entries and draws one at random in proportion to its weight, with Add and
 * Clear keeping TotalWeight in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Planet.Tools;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class SpawnList
	{
		private readonly List<SpawnListEntry> _entries;

		private readonly Dictionary<SpawnListEntry, int> _weights;

		public SpawnList()
		{
			_entries = new List<SpawnListEntry>();
			_weights = new Dictionary<SpawnListEntry, int>();
			TotalWeight = 0;
		}

		public int TotalWeight { get; private set; }

		public Dictionary<SpawnListEntry, int> Weights
		{
			get { return _weights; }
		}

		public bool Empty
		{
			get { return _entries.Count == 0; }
		}

		public void Add(SpawnListEntry entry)
		{
			// Adding the same entry twice throws here, before TotalWeight or _entries change.
			_weights.Add(entry, entry.ItemWeight);
			TotalWeight += entry.ItemWeight;
			_entries.Add(entry);
		}

		public void Clear()
		{
			_entries.Clear();
			_weights.Clear();
			TotalWeight = 0;
		}

		public IEnumerator GetEnumerator()
		{
			return _entries.GetEnumerator();
		}

		public SpawnListEntry GetRandomItem()
		{
			return _entries.GetRandomItem();
		}

		public SpawnListEntry GetRandomItemWeighted(Random rnd)
		{
			// Weights 25 and 10 give TotalWeight 35; a draw of 30 is not under 25, drops to 5, and
			// picks the second entry. On an empty list, Next(0) returns 0, the loop is skipped and
			// the exception below is thrown.
			int i = rnd.Next(TotalWeight);

			for (int j = 0; j < _entries.Count; j++)
			{
				if (i < Weights[_entries[j]])
				{
					return _entries[j];
				}

				i -= Weights[_entries[j]];
			}

			throw new ArgumentException("Weights or Entries lists are incorrect");
		}
	}
}
