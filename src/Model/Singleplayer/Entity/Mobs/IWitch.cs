/*
 * Aggressive mob with a potion-drop value and an attack that uses a splash potion of given
 * metadata.
 */
namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public interface IWitch : IAggresiveMob
    {
        int PotionDrop { get; set; }

        void AttackEntityWithSplashPotion(ISingleplayerEntity livingEntity, int metadata);
    }
}
