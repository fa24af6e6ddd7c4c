/*
 * Spawns pooled particle effects in two ways: on request at a given world position (splash,
 * explosion, fertilizer), and as ambient effects found by sampling blocks around the player on
 * every fifth time-controller tick. Every live particle is kept in _activeParticlePositions, keyed
 * by its position. That dictionary both blocks duplicates at one position and caps how many
 * particles exist at once. Each particle also gets a delayed action, due after its first system's
 * duration plus one second, that takes it out of the dictionary and hands it back to the factory
 * cache. Activate must be called before any particle is created, because requests are dropped
 * while inactive; Dispose cancels the pending actions and returns whatever is still live.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Particles;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Particle;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using IParticleFactory = Planet.Model.Particles.IParticleFactory;

namespace Planet.Service.ParticleGenerator
{
    public class ParticleGeneratorService : TestableComponent, IParticleGeneratorService, IReleasable
    {
        #region Static Fields

        /// <summary>
        /// Added to a block's integer particle position to move the effect to the block's centre,
        /// e.g. (3, 4, 5) becomes (3.5, 4.5, 5.5).
        /// </summary>
        private static readonly Vector3 HalfOne = new Vector3(0.5f, 0.5f, 0.5f);

        #endregion

        #region Fields

        /// <summary>
        /// Number of random cells sampled per qualifying tick.
        /// </summary>
        private const int CountBlocksForCheckParticleGenerate = 50;
        /// <summary>
        /// Half-width of the sampled cube around the player, giving 17 cells per axis (-8 to 8).
        /// </summary>
        private const int DistanceFromPlayerForCheckGenerateParticle = 8;
        /// <summary>
        /// Cap on tracked particles. Ambient spawning stops at 20; the on-request methods only
        /// refuse once the count is above 20.
        /// </summary>
        private const int MaxParticlesGenerate = 20;

        private readonly System.Random _rnd = new System.Random();

        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private readonly IAudioController _audioController;
        private readonly IToolsService _toolsService;
        private readonly IMap _map;
        private readonly IParticleFactory _particleFactory;
        private readonly IPlayerController _playerController;

        /// <summary>
        /// Live particles keyed by the position they were placed at. DestroyParticle removes by the
        /// particle's current Position, so a particle must not be moved while it is tracked.
        /// </summary>
        private readonly Dictionary<Vector3, IParticle> _activeParticlePositions =
            new Dictionary<Vector3, IParticle>();

        /// <summary>
        /// Set by Activate and cleared by Deactivate; while false, creation requests are ignored.
        /// </summary>
        private bool _active;

        #endregion


        public ParticleGeneratorService([Specify(Path = "Scripts")]TestableGameObject obj,IToolsService toolsService, IMap map,
            IPlayerController playerController, IParticleFactory particleFactory, IDelayedStartLauncher delayedStartLauncher,IAudioController audioController) : base(obj){
            _toolsService = toolsService;
            _map = map;
            _playerController = playerController;
            _particleFactory = particleFactory;
            _delayedStartLauncher = delayedStartLauncher;
            _audioController = audioController;
        }

        /// <summary>
        /// Plays a splash at worldPosition with its colour chosen by metadata. Nothing happens if
        /// the service is inactive, the cap is exceeded or a particle already occupies that exact
        /// position.
        /// </summary>
        public void CreateSplashParticle(Vector3 worldPosition, int metadata)
        {
            if (!_active || _activeParticlePositions.Count > MaxParticlesGenerate) return;

            if (_activeParticlePositions.ContainsKey(worldPosition) == false)
            {
                // The cast yields null if the factory returns something other than an
                // ISplashParticle; that case is dropped.
                var splash = _particleFactory.CreateSplashParticle() as ISplashParticle;
                // The sound plays before the particle is checked, so it is heard even when no
                // particle is shown.
                _audioController.PlaySplashPotion(worldPosition);
                if (splash != null && !splash.IsDestroyed)
                {
                    splash.Position = worldPosition;
                    splash.Rotation = 0;
                    splash.SetColor(metadata);
                    splash.ParticleSystems[0].Play();

                    // Delay in milliseconds is (duration + 1) × 1000, e.g. a 2-second system is
                    // reclaimed after 3000 ms.
                    _delayedStartLauncher.PerformAction(() => { DestroyParticle(splash); },
                        (int)((splash.ParticleSystems[0].main.duration + 1) * 1000f), true, false);

                    // Keyed by the Position just assigned, the same key DestroyParticle later
                    // removes.
                    _activeParticlePositions.Add(splash.Position, splash);
                }
            }
        }

        public void Activate()
        {
            // Guards against subscribing to Tick twice.
            if (_active) return;

            _toolsService.TimeController.Tick += TimeControllerOnTick;

            _active = true;
        }

        /// <summary>
        /// Handles only Explosion and Fertilizer types; yaw becomes the particle's rotation. The
        /// same inactive, cap and duplicate-position checks as for splashes apply.
        /// </summary>
        public void CreateParticle(ParticleType particleType, Vector3 worldPosition, int yaw)
        {
            if (!_active || _activeParticlePositions.Count > MaxParticlesGenerate) return;

            if (_activeParticlePositions.ContainsKey(worldPosition) == false)
            {
                IParticle particle;
                if (particleType == ParticleType.Explosion)
                {
                    // The explosion sound is played before the particle is created and checked.
                    _audioController.PlayTNTExplosion(worldPosition);
                    particle = _particleFactory.CreateExplosionParticle();
                }
                else if (particleType == ParticleType.Fertilizer)
                {
                    particle = _particleFactory.CreateFertilizerParticle();
                }
                else
                {
                    // Any other type is logged and dropped without creating anything.
                    SLogger.LogError(SLogger.LogComponents.Errors,
                        "Trying to create particle that is not expected here.");
                    return;
                }

                // A destroyed particle is neither played nor tracked.
                if (!particle.IsDestroyed)
                {
                    particle.Position = worldPosition;
                    particle.Rotation = yaw;
                    particle.ParticleSystems[0].Play();

                    _delayedStartLauncher.PerformAction(() => { DestroyParticle(particle); },
                        (int) ((particle.ParticleSystems[0].main.duration + 1f) * 1000f), true, false);

                    _activeParticlePositions.Add(particle.Position, particle);
                }
            }
        }

        /// <summary>
        /// Shows or hides only the particles currently tracked; particles created later are not
        /// affected.
        /// </summary>
        public void EnableRenderers(bool value)
        {
            foreach (var particle in _activeParticlePositions.Values)
            {
                particle.Enabled = value;
            }
        }

        /// <summary>
        /// Stops ambient sampling and on-request creation. Particles already live keep running and
        /// are still reclaimed by their delayed actions.
        /// </summary>
        public void Deactivate()
        {
            _active = false;

            _toolsService.TimeController.Tick -= TimeControllerOnTick;
        }

        /// <summary>
        /// Order matters: Deactivate stops new ticks, and StopAll cancels the pending delayed
        /// destroys. The loop must therefore return every live particle to the cache itself.
        /// </summary>
        public void Dispose()
        {
            Deactivate();
            
            _delayedStartLauncher.StopAll();

            foreach (var activeParticle in _activeParticlePositions)
            {
                // Particles already destroyed are not returned to the cache.
                if(activeParticle.Value.IsDestroyed) continue;

                _particleFactory.PutToCache(activeParticle.Value);
            }
            
            _activeParticlePositions.Clear();
        }

        /// <summary>
        /// Runs only when the tick count is a multiple of 5. It then samples 50 random cells in the
        /// cube around the player and spawns the effect each block reports, if any.
        /// </summary>
        private void TimeControllerOnTick()
        {
            if (_toolsService.TimeController.Ticks % 5 != 0) return;

            for (int i = 0; i < CountBlocksForCheckParticleGenerate; i++)
            {

                // Random.Next excludes its upper bound, so passing -8 and 9 yields offsets from -8
                // to 8 inclusive.
                var worldPositionX = _playerController.Position3I.X + _rnd.Next(-DistanceFromPlayerForCheckGenerateParticle, DistanceFromPlayerForCheckGenerateParticle + 1);
                var worldPositionY = _playerController.Position3I.Y + _rnd.Next(-DistanceFromPlayerForCheckGenerateParticle, DistanceFromPlayerForCheckGenerateParticle + 1);
                var worldPositionZ = _playerController.Position3I.Z + _rnd.Next(-DistanceFromPlayerForCheckGenerateParticle, DistanceFromPlayerForCheckGenerateParticle + 1);
                
                Vector3i worldPosition = new Vector3i(worldPositionX, worldPositionY, worldPositionZ);
                
                var block = _map.GetBlock(worldPosition.X, worldPosition.Y, worldPosition.Z);

                // Cells with no block are skipped.
                if (block == null) continue;

                var particleProperty = block.GetParticleProperty(_map, worldPosition);

                if (particleProperty != null)
                {
                    var worldPosition3D = particleProperty.Position + HalfOne;
                    // Reaching the cap or hitting an occupied position ends the whole sampling
                    // pass, not just this sample.
                    if (_activeParticlePositions.Count >= MaxParticlesGenerate ||
                        _activeParticlePositions.ContainsKey(worldPosition3D)) return;

                    IParticle particle;
                    switch (particleProperty.Type)
                    {
                        case ParticleType.Torch:
                            particle = _particleFactory.CreateTorchParticle();
                            break;

                        case ParticleType.Furnace:
                            particle = _particleFactory.CreateFurnaceParticle();
                            break;

                        case ParticleType.Lava:
                            particle = _particleFactory.CreateLavaParticle();
                            break;

                        case ParticleType.BrewingStand:
                            particle = _particleFactory.CreateBrewingStandParticle();
                            break;

                        case ParticleType.PrivateChest:
                            particle = _particleFactory.CreateEnderChestParticle();
                            break;
                        case ParticleType.FireBlock:
                            particle = _particleFactory.CreateFireBlockParticle();
                            break;
                        
                        // A block reporting any other particle type throws here.
                        default: throw  new ArgumentOutOfRangeException();
                    }

                    // If the factory hands back a destroyed particle, sampling moves on to the
                    // next cell.
                    if (particle.IsDestroyed) continue;

                    particle.Position = worldPosition3D;
                    particle.Rotation = particleProperty.Rotation;
                    particle.ParticleSystems[0].Play();

                    _delayedStartLauncher.PerformAction(() => { DestroyParticle(particle); },
                        (int)((particle.ParticleSystems[0].main.duration + 1) * 1000f), true, false);

                    _activeParticlePositions.Add(particle.Position, particle);
                }
            }
        }

        /// <summary>
        /// Called by the delayed actions; does nothing for a particle that is already destroyed.
        /// </summary>
        private void DestroyParticle(IParticle particle)
        {
            if(particle.IsDestroyed) return;
            
            _activeParticlePositions.Remove(particle.Position);
            _particleFactory.PutToCache(particle);
        }

        public IList<IReleasable> Release()
        {
            return null;
        }
    }
}
