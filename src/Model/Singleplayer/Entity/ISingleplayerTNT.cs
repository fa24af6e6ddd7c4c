/*
 * Entity with an explosion countdown; Activate takes either a flint flag defaulting to false or an
 * explicit tick count.
 */
namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerTNT : ISingleplayerEntity
    {
        int TicksToExplosion { get; }
        void Activate(bool isFlintActivate = false);
        void Activate(int ticksToExplosion);
    }
}
