/*
 * Aggressive mob that can be charged and can explode.
 */
namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public interface ICreeper : IAggresiveMob
    {
        bool IsCharged { get; }
        void Charge();
        void Explode();
    }
}
