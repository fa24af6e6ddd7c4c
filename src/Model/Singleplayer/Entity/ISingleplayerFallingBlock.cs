/*
 * Entity for a falling block. Its Initialize extends the base arguments with an environment
 * controller, the source ItemKey and a tick count, which Source and Ticks expose.
 */
using Planet.Controller.Environment;
using Planet.Model.Map.Block;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerFallingBlock : ISingleplayerEntity
    {
        int Ticks { get; }
        ItemKey Source { get; }

        void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, IEnvironmentController environmentController, ItemKey itemKey, int ticks);
    }
}
