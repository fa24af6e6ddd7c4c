/*
 * Holds rain state, loads it from an NBT compound and saves it into an NBT file. Start receives
 * the entity physics service, and lightning strikes are placed by x and z only.
 */
using LibNbt.Tags;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Singleplayer.Physics;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.Weather
{
    public interface IWeatherService : IReleasable
    {
        bool IsRain { get; }

        void Load(NbtCompound compound);

        void Save(LibNbt.NbtFile file);

        void Start(IEntityPhysicsService entityPhysicsService);

        void Stop();

        void SetWeatherState(protocol.pWeatherState weather);

        void CreateLightningStrike(int x, int z);
    }
}
