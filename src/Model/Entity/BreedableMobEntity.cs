/*
 * Base for mobs with a settable hunger flag that their item handling reads.
 */
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public abstract class BreedableMobEntity : MobEntity, IBreedableMobEntity
	{
		protected BreedableMobEntity(IMap map) : base(map)
		{
		}

		public bool IsHungry { get; set; }
	}
}
