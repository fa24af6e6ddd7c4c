/*
 * Keeps a fixed registry of potion kinds indexed by id, with lookup by id and a check of whether a
 * given duration and amplifier trigger the effect.
 */
using UnityEngine;

namespace Planet.Tools.Potion
{
	public class Potion
	{

		/// <summary>
		/// This array is declared before Hunger and Poison, so it already exists when their
		/// constructors register into it; static initializers run in textual order.
		/// </summary>
		public static readonly Potion[] PotionTypes = new Potion[32];
		public static Potion Hunger = new Potion(1).SetColor(new Color(0.48f, 0.53f, 0.21f));
		public static Potion Poison = new Potion(2).SetColor(new Color(0.31f, 0.58f, 0.19f));

		protected Potion(byte id)
		{
			Id = id;
			// An id of 32 or more throws IndexOutOfRangeException, and a reused id overwrites the
			// earlier entry.
			PotionTypes[id] = this;
		}

		public byte Id { get; private set; }
		public string Name { get; set; }
		public Color Color { get; set; }

	    private Potion SetColor(Color color)
		{
		    Color = color;
			return this;
		}

		public static Potion GetPotion(byte id)
		{
			for (int i = 0; i < PotionTypes.Length; i++)
			{
				if (PotionTypes[i] != null && id == PotionTypes[i].Id)
				{
					return PotionTypes[i];
				}
			}

			return null;
		}

	    private Potion SetPotionName(string name)
		{
		    Name = name;
			return this;
		}

		public bool IsReady(int duration, int amplifier)
		{
			if (Id != Poison.Id)
			{
				return Id == Hunger.Id;
			}

			// Each amplifier level halves the interval: 0 gives 25, 1 gives 12 and 2 gives 6. From
			// 5 through 31 the interval is 0, so every duration qualifies.
			int interval = 25 >> amplifier;
			return interval <= 0 || duration % interval == 0;
		}
	}
}
