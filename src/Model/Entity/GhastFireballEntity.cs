/*
 * A map entity of default size that is affected by gravity.
 */
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public class GhastFireballEntity : MapEntity, IGhastFireballEntity
	{
		public GhastFireballEntity(IMap map) : base(map)
		{
			IsGravity = true;
		}
	}
}
