/*
 * Drives block dig and item-use effects. DigStart stores the player's world ray, and each later
 * ItemOnHitTargetBlock call casts that ray again to find the block being hit, plays its hit sound,
 * and passes the hit view a position, a particle face and a tinted color. DigStop clears the ray,
 * so hit calls made after it do nothing until the next DigStart. The hit and crash views share one
 * material, which CheckMaterial switches between a grayscale and a normal transparent-atlas
 * material to match the chunk being hit. Release returns both views to the caller.
 */
namespace Planet.Controller.SFX
{
    using System.Collections.Generic;

    using Uniject.Interface;

    using UnityEngine;

    using Planet.Controller.Audio;
    using Planet.Controller.Environment;
    using Planet.Enums;
    using Planet.Model.Atlas;
    using Planet.Model.Map;
    using Planet.Model.Map.Block;
    using Planet.Model.Map.Item;
    using Planet.Service.Map;
    using Planet.Service.ParticleGenerator;
    using Planet.Tools;
    using Planet.Tools.Map;
    using Planet.View.SFX;

    public class BlockSfxController : IBlockSfxController
    {
        private readonly IBlockCrashSfxView _crashSfxView;
        private readonly IBlockHitSfxView _hitSfxView;
        private readonly IParticleGeneratorService _particleGeneratorService;
        private readonly IAtlasResources _atlasResources;
        private readonly IBlockSet _blockSet;
        private readonly IEnvironmentController _environmentController;
        private readonly IMap _map;
        private readonly IRayBoxCollisionService _rayBoxCollisionService;
        private readonly IAudioController _audioController;

        /// <summary>
        /// Added to positions in DisplayItemUsageEffect, shifting X and Z by half a unit and
        /// leaving Y unchanged.
        /// </summary>
        private readonly Vector3 _blockCenter = new Vector3(0.5f, 0f, 0.5f);
        /// <summary>
        /// Set by DigStart and cleared by DigStop; while it is null, no dig is in progress and
        /// ItemOnHitTargetBlock returns at once.
        /// </summary>
        private Ray? _lastHitRay;
        /// <summary>
        /// Records whether the views hold the grayscale material, so CheckMaterial swaps material
        /// only when a chunk's grayscale flag differs from it.
        /// </summary>
        private bool _isMaterialGrayscale;

        public BlockSfxController(
            IBlockCrashSfxView crashSfxView,
            IBlockHitSfxView hitSfxView,
            IParticleGeneratorService particleGeneratorService,
            IMap map,
            IAtlasResources atlasResources,
            IEnvironmentController environmentController,
            IBlockSet blockSet,
            IRayBoxCollisionService rayBoxCollisionService,
            IAudioController audioController)
        {
            _crashSfxView = crashSfxView;
            _hitSfxView = hitSfxView;
            _particleGeneratorService = particleGeneratorService;
            _map = map;
            _atlasResources = atlasResources;
            _environmentController = environmentController;
            _blockSet = blockSet;
            _rayBoxCollisionService = rayBoxCollisionService;
            _audioController = audioController;
        }

        public void ItemOnHitTargetBlock(Vector3 eyePosition, float interactionDistance)
        {
            if (_lastHitRay == null)
            {
                return;
            }

            // The two Raycast calls differ only in the first flag. This one finds the block whose
            // data, sound and particle look are used, and a null result means no effect at all.
            var coord = _rayBoxCollisionService.Raycast(true, (Ray)_lastHitRay, interactionDistance, false);
            if (coord == null)
            {
                return;
            }

            var blockData = _map.GetBlockData((Vector3i)coord);
            var block = _blockSet[blockData.Id];

            // Empty or stub blocks produce no sound and no particles.
            if (blockData.IsEmpty || blockData.IsStub)
            {
                return;
            }

            _audioController.PlayHit(blockData.Id);

            // The material is matched to the hit block's chunk before the view emits particles
            // with it.
            CheckMaterial((Vector3i)coord);

            // The second cast, with the first flag false, only chooses which coordinate the light
            // is sampled from.
            var alphaBlockCoord = _rayBoxCollisionService.Raycast(
                                        false,
                                        (Ray)_lastHitRay,
                                        interactionDistance,
                                        false);

            // Light defaults to white, so when the second cast finds nothing the particle color is
            // not darkened.
            Color32 particlesLight = Color.white;
            if (alphaBlockCoord != null)
            {
                // A transparent target block is lit by its own light; otherwise the light is taken
                // from the block found by the second cast.
                particlesLight = _environmentController.GetBlockLight(block.IsTransparent ? (Vector3i)coord : (Vector3i)alphaBlockCoord);
            }

            SLogger.Log(
                SLogger.LogComponents.Blocks,
                () => "DigDirection: " + _lastHitRay +
                    "; alphaBlockCoord: " + alphaBlockCoord +
                    "; particlesLight: " + particlesLight);

            var faceUv = block.GetCrashParticleFace(blockData.Metadata);

            // The particle origin is the block's Unity-space position plus the block's center
            // offset for its metadata.
            var pos = Vector3i.Map2UnityPosition((Vector3i)coord) + block.GetCenterOffset(blockData.Metadata, _map, default(Vector3i));
            var particlesColor = block.GetCrashParticleColor(blockData.Metadata);

            // Color multiplication is per channel. For example, a particle color of (1, 0.5, 0.5)
            // under light of (0.5, 0.5, 0.5) gives (0.5, 0.25, 0.25).
            _hitSfxView.ItemOnHitTargetBlock(pos, eyePosition, faceUv, particlesColor * (Color)particlesLight);
        }

        public void DisplayItemUsageEffect(ItemStack currentItem, Vector3 position)
        {
            if (currentItem == null)
            {
                return;
            }

            // Only item id 351 with damage 15 shows an effect, a fertilizer particle; any other
            // item shows nothing.
            if (currentItem.Item.Id == 351 && currentItem.ItemDamage == 15)
            {
                _particleGeneratorService.CreateParticle(ParticleType.Fertilizer, position + _blockCenter);
            }
        }

        public void ShowCrashParticles(Vector3 pos, Block targetBlock, byte metaData, Color particlesLight)
        {
            _crashSfxView.ShowCrashParticles(pos, targetBlock, metaData, particlesLight);
        }

        public void DigStart(Ray worldRay)
        {
            _lastHitRay = worldRay;
        }

        public void DigStop()
        {
            // Clearing the ray turns later hit calls into no-ops until the next DigStart.
            _lastHitRay = null;
            _hitSfxView.DigStop();
        }

        public void UpdateMaterial(Material material)
        {
            // Resets the grayscale flag because the given material replaces any grayscale one;
            // CheckMaterial also calls this to restore the normal transparent-atlas material.
            _isMaterialGrayscale = false;
            _hitSfxView.UpdateMaterial(material);
            _crashSfxView.UpdateMaterial(material);
        }

        private void CheckMaterial(Vector3i position)
        {
            // The material changes only when the chunk's grayscale state and _isMaterialGrayscale
            // disagree. For example, hitting a grayscale chunk while the flag is false switches to
            // grayscale, and hitting it again changes nothing.
            if (_map.GetChunk(Chunk.ToChunkPosition(position)).IsGrayscale && !_isMaterialGrayscale)
            {
                SetGrayscaleMaterial();
            }
            else if (!_map.GetChunk(Chunk.ToChunkPosition(position)).IsGrayscale && _isMaterialGrayscale)
            {
                UpdateMaterial(_atlasResources.GetMaterialByAtlasType(AtlasType.Transparent));
            }
        }

        private void SetGrayscaleMaterial()
        {
            _isMaterialGrayscale = true;

            var material = _atlasResources.GetGrayscaledMaterialsByAtlasType(AtlasType.Transparent);
            _hitSfxView.UpdateMaterial(material);
            _crashSfxView.UpdateMaterial(material);
        }

        /// <summary>
        /// Hands the two views to the caller for release; the controller still keeps its own
        /// references to them.
        /// </summary>
        public IList<IReleasable> Release()
        {
            return new List<IReleasable>
            {
                _hitSfxView,
                _crashSfxView
            };
        }
    }
}
