/*
 * A releasable mob spawning service. Initialize takes a chunklet look radius and Start takes a
 * survival flag. Increment and decrement calls work per CreatureType.
 */
using Planet.Enums;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public interface IMobGeneratorService: IReleasable
    {
        void DecrementMobsCount(CreatureType type);
        void ForceGenerateMobs();
        void IncrementMobsCount(CreatureType type);
        void Initialize(int chunkletLookRadius);
        void Start(bool isSurvival);
        void Stop();
    }
}
