/*
 * A tiny gravity-affected entity that can report whether the block directly below it has id 8 or
 * 9.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Model.Entity
{
	public class FishingHookEntity : MapEntity, IFishingHookEntity
	{
		public FishingHookEntity(IMap map) : base(map)
		{
			IsGravity = true;
		}

		public override float Height { get { return 0.05f; } }

		public override float Width { get { return 0.05f; } }

		/// <summary>
		/// Reads the block data one step below Position3I; any id other than 8 or 9 gives false.
		/// </summary>
		public bool IsInWater()
		{
			BlockData block = Map.GetBlockData(Position3I + Vector3i.Down);
			if (block.Id == 8 || block.Id == 9) return true;
			return false;
		}
	}
}
