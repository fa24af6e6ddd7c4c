/*
 * Zombie variant with a read-only anger flag and a BeAngry call.
 */
namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public interface IZombiePigman : IZombie
    {
        bool IsAngry { get; }

        void BeAngry();
    }
}
