/*
 * Runs a tick-driven weather cycle for a single-player map. A countdown of ticks decides when the
 * weather state flips, and while it rains, random chunks receive lightning strikes through the
 * entity physics service. Start subscribes to the time controller's Tick and must run before any
 * tick, since strikes use the physics service it stores; Stop and Release unsubscribe. Load and
 * Save carry the state and the remaining countdown in an NBT file. Every state change is announced
 * through the process event service.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;
using Random = UnityEngine.Random;

namespace Planet.Service.Singleplayer.Weather
{
    public class WeatherService : IWeatherService, IReleasable
    {
        private readonly IMap _map;
        private readonly IProcessEventService _processEventService;
        private readonly IToolsService _toolsService;
        /// <summary>
        /// Bounds for a new countdown in ticks, with X as the inclusive minimum and Z as the
        /// exclusive maximum, so Random.Range yields 5000 to 11999.
        /// </summary>
        private static readonly Vector2i ChangeWeather = new Vector2i(5000, 12000);
        /// <summary>
        /// On each rainy tick, each chunk has a 1 in this many chance of a strike.
        /// </summary>
        private const int LightningStrikeChance = 10000;
        private IEntityPhysicsService _entityPhysicsService;
        private bool _isStart;
        private const int LightningDamageRadius = 3;
        private pWeatherState _weatherState = pWeatherState.Sun;
        /// <summary>
        /// Ticks left before the next weather change; decremented in TimeControllerOnTick and
        /// persisted by Save.
        /// </summary>
        private int _ticks;

        public WeatherService(
            IToolsService toolsService,
            IProcessEventService processEventService,
            IMap map)
        {
            _toolsService = toolsService;
            _processEventService = processEventService;
            _map = map;

            _ticks = Random.Range(ChangeWeather.X, ChangeWeather.Z);
        }

        /// <summary>
        /// Every non-Sun state counts as rain, which is what enables lightning in
        /// TimeControllerOnTick.
        /// </summary>
        public bool IsRain => _weatherState != pWeatherState.Sun;

        public IList<IReleasable> Release()
        {
            Stop();
            return new List<IReleasable>();
        }

        public void Load(LibNbt.Tags.NbtCompound compound)
        {
            if (compound.Contains<LibNbt.Tags.NbtByte>("//Data/Weather"))
            {
                _weatherState = (pWeatherState) compound.Get<LibNbt.Tags.NbtByte>("Weather").Value;
                // An Unknown value read back is treated as Sun.
                if (_weatherState == pWeatherState.Unknown)
                {
                    _weatherState = pWeatherState.Sun;
                }
            }
            else
            {
                _weatherState = pWeatherState.Sun;
            }

            // A missing countdown gets a fresh random one, as in the constructor.
            _ticks = compound.Contains<LibNbt.Tags.NbtInt>("//Data/WeatherTicks")
                ? compound.Get<LibNbt.Tags.NbtInt>("WeatherTicks").Value
                : Random.Range(ChangeWeather.X, ChangeWeather.Z);
        }

        public void Save(LibNbt.NbtFile file)
        {
            if (file.Contains<LibNbt.Tags.NbtByte>("//Data/Weather"))
            {
                file.Query<LibNbt.Tags.NbtByte>("//Data/Weather").Value = (byte) _weatherState;
            }
            else
            {
                // When the tag is absent it is added under the //Data compound, so that compound
                // must already exist in the file.
                file.Query<LibNbt.Tags.NbtCompound>("//Data").Tags.Add(
                    new LibNbt.Tags.NbtByte("Weather", (byte) _weatherState));
            }

            if (file.Contains<LibNbt.Tags.NbtInt>("//Data/WeatherTicks"))
            {
                file.Query<LibNbt.Tags.NbtInt>("//Data/WeatherTicks").Value = _ticks;
            }
            else
            {
                file.Query<LibNbt.Tags.NbtCompound>("//Data").Tags.Add(new LibNbt.Tags.NbtInt("WeatherTicks", _ticks));
            }
        }

        public void SetWeatherState(pWeatherState weather)
        {
            // Setting the weather by hand also restarts the countdown, so the new state lasts a
            // full random period.
            _ticks = Random.Range(ChangeWeather.X, ChangeWeather.Z);
            _weatherState = weather;

            _processEventService.ProcessWeatherUpdatedEvent(_weatherState);
        }

        public void Start(IEntityPhysicsService entityPhysicsService)
        {
            // Repeated calls are ignored so the Tick handler is never subscribed twice.
            if (_isStart)
            {
                return;
            }

            _entityPhysicsService = entityPhysicsService;
            _isStart = true;
            _toolsService.TimeController.Tick += TimeControllerOnTick;
            // Announces the current state at once so listeners match the loaded weather.
            _processEventService.ProcessWeatherUpdatedEvent(_weatherState);
        }

        public void Stop()
        {
            if (!_isStart)
            {
                return;
            }

            _isStart = false;
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
        }

        public void CreateLightningStrike(int x, int z)
        {
            var chunk = _map.Chunks.Get(x, z);
            // No strike for chunks that are absent, disposed, or where precipitation cannot fall.
            if (chunk == null || chunk.IsDisposed || !chunk.CanPrecipitate)
            {
                return;
            }

            var blockX = Random.Range(0, 16);
            var blockZ = Random.Range(0, 16);
            // The strike height is one less than the value HighestNonEmptyBlockPositionY returns
            // for a random column; the chunk-local x and z each range from 0 to 15.
            var maxY = chunk.HighestNonEmptyBlockPositionY(blockX, blockZ) - 1;
            var position = Chunk.ToWorldPosition(new Vector2i(x, z), new Vector3i(blockX, maxY, blockZ));

            _entityPhysicsService.StrikeLightning(position, LightningDamageRadius);
        }

        private void TimeControllerOnTick()
        {
            // The postfix decrement compares the old value: with _ticks at 1, this tick only drops
            // it to 0, and the next tick triggers the change. The tick that changes the weather
            // spawns no lightning.
            if (_ticks-- <= 0)
            {
                _ticks = Random.Range(ChangeWeather.X, ChangeWeather.Z);
                if (_weatherState != pWeatherState.Sun)
                {
                    _weatherState = pWeatherState.Sun;
                }
                else
                {
                    // From Sun, this picks an integer from Sun's value up to 3, since the upper
                    // bound of 4 is exclusive. Sun itself can be chosen again, and the event still
                    // fires.
                    _weatherState = (pWeatherState) Random.Range((int) pWeatherState.Sun, 4);
                }

                _processEventService.ProcessWeatherUpdatedEvent(_weatherState);
            }
            else if (IsRain)
            {
                // Chunk ranges are half-open, so MaxX and MaxZ are not visited. With 100 chunks in
                // range, rain gives about one strike every 100 ticks.
                for (var x = _map.Chunks.MinX; x < _map.Chunks.MaxX; x++)
                {
                    for (var z = _map.Chunks.MinZ; z < _map.Chunks.MaxZ; z++)
                    {
                        if (Random.Range(0, LightningStrikeChance) == 0)
                        {
                            CreateLightningStrike(x, z);
                        }
                    }
                }
            }
        }
    }
}
