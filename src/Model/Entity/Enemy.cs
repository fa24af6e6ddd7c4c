/*
 * A living entity whose id, name, skin, held item and friend flag are all read and written through
 * one EnemyInfo object, plus a local sneaking flag and a water check at head height.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block.Material;
using Planet.Model.Network.Multiplayer;
using Planet.Tools.Map;
using protocol;
using Vector3 = UnityEngine.Vector3;

namespace Planet.Model.Entity
{
	public sealed class Enemy : LivingMapEntity, IEnemy
	{
		public Enemy(IMap map) : base(map)
		{
		}

		public EnemyInfo Info { get; private set; }

		/// <summary>
		/// Checks the block one above the entity's block position, where the head of this 1.8-tall
		/// entity sits.
		/// </summary>
		public bool IsHeadInWater { get { return Map.GetBlockMaterial(Position3I.X, Position3I.Y + 1, Position3I.Z) == BlockMaterial.Water; } }

		public string Name { get { return Info.Name; } private set { Info.Name = value; } }

		public long SkinId
		{
			get { return Info.SkinId; }
			set
			{
				Info.SkinId = value;
			}
		}

		public bool IsSneaking { get; set; }

		public override float Height { get { return 1.8f; } }

		public override long Id
		{
			get { return Info.Id; }
			set { Info.Id = value; }
		}

		public pItem CurrentItem
		{
			get { return Info.Item; }
			set { Info.Item = value; }
		}

		public bool IsFriend { get { return Info.IsFriend; } }

		/// <summary>
		/// Must run before any Info-backed member is used, since they all dereference Info. It
		/// places the entity and its box at the world position of the info's map position, stores
		/// that same position as the server position, and marks the entity dead only when Alive is
		/// set and false, so an unset Alive leaves it alive.
		/// </summary>
		public void Initialize(EnemyInfo info)
		{
			Info = info;
			SetPositionAndBounds(Chunk.ToWorldPosition(info.MpPosition.Position));
			SetServerPosition(info.MpPosition.Position);
			Dead = info.Alive.HasValue && !info.Alive.Value;
		}
	}
}
