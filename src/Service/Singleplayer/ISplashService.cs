/*
 * Declares applying an ISingleplayerSplashPotion.
 */
using Planet.Model.Singleplayer.Entity;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public interface ISplashService: IReleasable
    {
        void Apply(ISingleplayerSplashPotion potion);
    }
}
