/*
 * Declares a single TryToSpawn call at a Vector3i world position.
 */
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.Service.SinglePlayer
{
    public interface IPutBlockMobSpawner: IReleasable
    {
        void TryToSpawn(Vector3i worldPosition);
    }
}
