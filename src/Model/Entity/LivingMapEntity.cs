/*
 * Adds a dead flag, living-size defaults and an attack permission check to map entities.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
	public abstract class LivingMapEntity : MapEntity, ILivingMapEntity
	{
		protected LivingMapEntity(IMap map) : base(map)
		{
		}

		public bool Dead { get; set; }

		public override float Height { get { return 1.8f; } }

		public override float Width { get { return 0.6f; } }

		public virtual AttackMobsAllowedState CurrentMobAllowedState { get { return AttackMobsAllowedState.PassiveMobsAllowed; } }

		/// <summary>
		/// Attackable only when the chunk flags, the player flags and the required bit all share
		/// that bit; e.g. chunk 3 and player 1 with a required value of 2 give 3 &amp; 1 &amp; 2 =
		/// 0, which is false.
		/// </summary>
		public bool CanBeAttacked(byte playerChunkAttackMobAllowedState)
		{
			return ((Map.GetChunk(ServerChunkPosition).AttackMobsAllowed & playerChunkAttackMobAllowedState & (byte)CurrentMobAllowedState) == (byte)CurrentMobAllowedState);
		}
	}
}
