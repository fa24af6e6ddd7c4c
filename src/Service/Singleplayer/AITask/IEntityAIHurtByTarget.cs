/*
 * A target task whose extra Initialize overload takes an IMob and a broadcastTarget flag.
 */
using Uniject.Interface;
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIHurtByTarget: IEntityAITarget
    {
        IEntityAIBase Initialize(IMob mob, bool broadcastTarget);
    }
}
