/*
 * Declares a releasable mob generator that receives an environment controller, creates a pack of a
 * given size, and hands out, initializes and releases a mob.
 */
using Planet.Controller.Environment;
using Planet.Model.Singleplayer.Entity;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.MobGenerator
{
    public interface IMobGenerator: IReleasable
    {
        void SetEnvironmentController(IEnvironmentController environmentController);
        void CreateMobPack(int packSize);
        IMob GetMob();
        void InitMob(bool isSurvival);
        void ReleaseMob();
    }
}
