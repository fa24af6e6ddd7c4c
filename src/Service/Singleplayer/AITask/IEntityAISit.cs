/*
 * An AI task with a SetSit method that takes a bool; it adds no Initialize overload of its own.
 */
namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAISit : IEntityAIBase
    {
        void SetSit(bool isSit);
    }
}
