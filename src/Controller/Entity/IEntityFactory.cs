/*
 * Declares a factory of entity views; only map entities take arguments, chosen by protocol type
 * and by baby and projectile flags.
 */
using Uniject;
using Planet.View.Entity;
using protocol;

namespace Planet.Controller.Entity
{
    public interface IEntityFactory : IFactory
    {
        IMapEntityView CreateMapEntity(pMapEntityType type, bool isBaby, bool isProjectile);
        IEnemyView CreateEnemy();
        IDroppableItemView CreateDroppableItem();
        ITNTItemView CreateTNTItem();
        ISplashEntityView CreateSplashPotion();
    }
}
