using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Service.Options;
using UnityEngine;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.Service.Map
{
    /// <summary>
    /// Moves the textures of flowing water, flowing lava and fire. The flowing faces are turned
    /// by their flow direction when built, so scrolling the texture along one axis makes the
    /// liquid run the way it flows. The textures come from the texture pack chosen in the
    /// options: "Atlases/&lt;pack&gt;/Water", ".../Lava" and ".../Fire".
    /// </summary>
    public class AnimateTexturesService : IAnimateTexturesService
    {
        private const string AtlasesPath = "Atlases/";

        /// <summary>
        /// Texture lengths scrolled per second: water runs faster than lava, fire rises fastest.
        /// </summary>
        private const float WaterSpeed = 0.5f;
        private const float LavaSpeed = 0.2f;
        private const float FireSpeed = 1f;

        private readonly IAtlasResources _atlasResources;
        private readonly IOptionsService _optionsService;
        private readonly IUnityEventService _eventService;
        private bool _enabled;
        private float _waterOffset;
        private float _lavaOffset;
        private float _fireOffset;

        public AnimateTexturesService(IAtlasResources atlasResources, IOptionsService optionsService,
            IUnityEventService eventService)
        {
            _atlasResources = atlasResources;
            _optionsService = optionsService;
            _eventService = eventService;
        }

        /// <summary>
        /// Enabling twice subscribes once.
        /// </summary>
        public void Enable()
        {
            if (_enabled)
            {
                return;
            }
            _enabled = true;
            _eventService.Update += OnUpdate;
        }

        /// <summary>
        /// The textures stay where they stopped.
        /// </summary>
        public void Disable()
        {
            if (!_enabled)
            {
                return;
            }
            _enabled = false;
            _eventService.Update -= OnUpdate;
        }

        /// <summary>
        /// Puts the pack's animated textures on the water, lava and fire atlases, diagonal ones
        /// included, and starts them from their first position.
        /// </summary>
        public void UpdateSkin()
        {
            string packPath = AtlasesPath + _optionsService.Options.TexturePack + "/";
            Texture2D water = Resources.Load<Texture2D>(packPath + "Water");
            Texture2D lava = Resources.Load<Texture2D>(packPath + "Lava");
            _atlasResources.WaterAtlas.Texture = water;
            _atlasResources.Water45Atlas.Texture = water;
            _atlasResources.LavaAtlas.Texture = lava;
            _atlasResources.Lava45Atlas.Texture = lava;
            _atlasResources.FireAtlas.Texture = Resources.Load<Texture2D>(packPath + "Fire");

            _waterOffset = _lavaOffset = _fireOffset = 0f;
            ApplyOffsets();
        }

        public IList<IReleasable> Release()
        {
            Disable();
            return null;
        }

        private void OnUpdate()
        {
            // Kept within [0, 1): the textures repeat, so only the fraction matters.
            _waterOffset = Mathf.Repeat(_waterOffset + WaterSpeed * Time.deltaTime, 1f);
            _lavaOffset = Mathf.Repeat(_lavaOffset + LavaSpeed * Time.deltaTime, 1f);
            _fireOffset = Mathf.Repeat(_fireOffset + FireSpeed * Time.deltaTime, 1f);
            ApplyOffsets();
        }

        private void ApplyOffsets()
        {
            SetOffset(_atlasResources.WaterAtlas, _waterOffset);
            SetOffset(_atlasResources.Water45Atlas, _waterOffset);
            SetOffset(_atlasResources.LavaAtlas, _lavaOffset);
            SetOffset(_atlasResources.Lava45Atlas, _lavaOffset);
            SetOffset(_atlasResources.FireAtlas, _fireOffset);
        }

        /// <summary>
        /// Every level-of-detail material of the atlas moves together.
        /// </summary>
        private static void SetOffset(IAtlas atlas, float offset)
        {
            for (int i = 0; i < atlas.MaterialCount; i++)
            {
                atlas[i].mainTextureOffset = new Vector2(0f, offset);
            }
        }
    }
}
