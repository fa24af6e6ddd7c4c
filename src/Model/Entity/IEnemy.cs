/*
 * A living entity set up from EnemyInfo by Initialize. It carries a name, a skin id and a held
 * protocol item, along with flags for friendship, sneaking and whether its head is in water.
 */
using Planet.Model.Network.Multiplayer;
using protocol;

namespace Planet.Model.Entity
{
    public interface IEnemy : ILivingMapEntity
    {
        pItem CurrentItem { get; set; }
        EnemyInfo Info { get; }
        bool IsFriend { get; }
        bool IsHeadInWater { get; }
        bool IsSneaking { get; set; }
        string Name { get; }
        long SkinId { get; set; }

        void Initialize(EnemyInfo info);
    }
}
