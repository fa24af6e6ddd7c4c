/*
 * Maps compass and vertical directions to related directions and turns a yaw value into one of
 * four compass directions; each method is a pure lookup with no shared state.
 */
namespace Planet.Enums
{
	public static class CardinalDirectionsExtensions
	{
		/// <summary>
		/// Swaps each direction with its opposite on the same axis, so applying Inverse twice
		/// returns the input for the six named directions.
		/// </summary>
		public static CardinalDirections Inverse (this CardinalDirections dir)
		{
			switch (dir)
			{
				case CardinalDirections.Bottom:
					return CardinalDirections.Top;
				case CardinalDirections.Top:
					return CardinalDirections.Bottom;
				case CardinalDirections.North:
					return CardinalDirections.South;
				case CardinalDirections.South:
					return CardinalDirections.North;
				case CardinalDirections.West:
					return CardinalDirections.East;
				case CardinalDirections.East:
					return CardinalDirections.West;
				// None and any other value fall through to None rather than throwing.
				default:
					return CardinalDirections.None;
			}
		}

		/// <summary>
		/// Turns a compass direction one step through North, East, South, West: North gives East,
		/// and West wraps to North. Top and Bottom have no horizontal perpendicular, so they return
		/// None.
		/// </summary>
		public static CardinalDirections Perpendicular (this CardinalDirections dir)
		{
			switch (dir)
			{
				case CardinalDirections.North:
					return CardinalDirections.East;
				case CardinalDirections.South:
					return CardinalDirections.West;
				case CardinalDirections.West:
					return CardinalDirections.North;
				case CardinalDirections.East:
					return CardinalDirections.South;
				default:
					return CardinalDirections.None;
			}
		}

		/// <summary>
		/// The four thresholds split rotY into bands about 1.57 wide. For example, 3.0 fails the
		/// first two checks and returns South. Negative input hits the first check and returns
		/// North, and 5.495 or more wraps to North.
		/// </summary>
		public static CardinalDirections GetCardinalDirectionByRotation (this float rotY)
		{
			if (rotY < 0.785f)
			{
				return CardinalDirections.North;
			}

			if (rotY < 2.355f)
			{
				return CardinalDirections.East;
			}

			if (rotY < 3.925f)
			{
				return CardinalDirections.South;
			}

			if (rotY < 5.495f)
			{
				return CardinalDirections.West;
			}

			return CardinalDirections.North;
		}
	}
}
