/*
 * A map entity with zero width and height, so its bounding box has no extent.
 */
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class LightningEntity : MapEntity, ILightningEntity
	{
		public LightningEntity(IMap map) : base(map)
		{
		}

		public override float Height { get { return 0; } }

		public override float Width { get { return 0; } }
	}
}
