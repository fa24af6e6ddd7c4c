/*
 * Keeps a list of cloud objects made by the environment factory, scattered at random over a square
 * field, and drifts them on each Unity update while active and moving. SetActive and BuildClouds
 * share the _active flag: building does nothing while inactive, and deactivating destroys every
 * cloud. A colour set through Color or SetData reaches the materials of existing clouds and of
 * each cloud built later.
 */
using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Model.Environment;
using Planet.View.Environment;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Environment
{
    /// <summary>
    /// Clouds of the sky: a field of clouds at a fixed height that drifts along X and wraps round
    /// at the field's edge. Fancy graphics make the clouds volumetric. The clouds take the colour
    /// of the sky light; a static sky keeps them still.
    /// </summary>
    public class CloudsController : TestableComponent, ICloudsController
    {
        /// <summary>
        /// Upper bound only: clouds the factory returns null for are skipped.
        /// </summary>
        private const int CloudsCount = 24;
        private const int MinCloudSize = 60;
        private const int MaxCloudSize = 120;
        private const float CloudDensity = 0.5f;
        /// <summary>
        /// The field spans -600..600 on X and Z, 1200 wide.
        /// </summary>
        private const float FieldHalfSize = 600f;
        private const float CloudsHeight = 120f;
        private const float DriftSpeed = 1.5f;

        private readonly IEnvironmentGameObjectFactory _environmentGameObjectFactory;
        private readonly IAtlasResources _atlasResources;
        private readonly IUnityEventService _eventService;
        private readonly List<ICloudGameObject> _clouds = new List<ICloudGameObject>();

        private Color _color = Color.white;
        private bool _active;
        private bool _moving = true;
        private bool _fancyGraphics;

        public CloudsController([Resource("Prefabs/Environment/Sky", ScenePath = "ActiveGameObject", DontCreateDuplicates = true)] TestableGameObject obj,
            IEnvironmentGameObjectFactory environmentGameObjectFactory, IAtlasResources atlasResources, IUnityEventService eventService)
            : base(obj)
        {
            _environmentGameObjectFactory = environmentGameObjectFactory;
            _atlasResources = atlasResources;
            _eventService = eventService;
            // Removed again in Release.
            _eventService.Update += EventServiceOnUpdate;
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                foreach (ICloudGameObject cloud in _clouds)
                {
                    cloud.Renderer.material.color = value;
                }
            }
        }

        /// <summary>
        /// Inactive clouds are taken down; they are built again when shown.
        /// </summary>
        public void SetActive(bool state)
        {
            _active = state;
            if (!state)
            {
                DestroyClouds();
            }
            else if (_clouds.Count == 0)
            {
                // Rebuilds only an empty field, with the graphics setting of the last BuildClouds
                // call, false before any.
                BuildClouds(_fancyGraphics);
            }
        }

        public void SetData(Color lightColor, Vector3 sunWorldPosition, bool isStaticSky)
        {
            _moving = !isStaticSky;
            // Keeps the current alpha, so only the light's RGB changes the clouds.
            Color = new Color(lightColor.r, lightColor.g, lightColor.b, _color.a);
        }

        public void BuildClouds(bool fancyGraphics)
        {
            _fancyGraphics = fancyGraphics;
            // Destroying first makes a repeated call replace the field instead of adding to it;
            // the setting is stored even while inactive.
            DestroyClouds();
            if (!_active)
            {
                return;
            }
            for (int i = 0; i < CloudsCount; i++)
            {
                // Unity's integer Random.Range excludes its maximum, so the +1 gives sizes 60 to
                // 120 inclusive.
                int size = Random.Range(MinCloudSize, MaxCloudSize + 1);
                ICloudGameObject cloud = _environmentGameObjectFactory.GetCloud(size, CloudDensity, _atlasResources.TranslucentAtlas, fancyGraphics);
                // A cloud texture with nothing dense enough gives no cloud.
                if (cloud == null)
                {
                    continue;
                }
                cloud.LocalPosition = new Vector3(Random.Range(-FieldHalfSize, FieldHalfSize), CloudsHeight, Random.Range(-FieldHalfSize, FieldHalfSize));
                cloud.Renderer.material.color = _color;
                _clouds.Add(cloud);
            }
        }

        public IList<IReleasable> Release()
        {
            _eventService.Update -= EventServiceOnUpdate;
            DestroyClouds();
            // The clouds are destroyed here, so nothing is handed back for release.
            return new List<IReleasable>();
        }

        private void EventServiceOnUpdate()
        {
            if (!_active || !_moving)
            {
                return;
            }
            // Example: with deltaTime 0.02 the step is 0.03, so clouds move 1.5 units per second
            // whatever the frame rate.
            float step = DriftSpeed * Time.deltaTime;
            foreach (ICloudGameObject cloud in _clouds)
            {
                cloud.Translate(step, 0f, 0f);
                if (cloud.LocalPosition.x > FieldHalfSize)
                {
                    // Wraps by the full width: x 600.03 becomes -599.97, back inside the field.
                    cloud.LocalPosition = new Vector3(cloud.LocalPosition.x - 2 * FieldHalfSize, cloud.LocalPosition.y, cloud.LocalPosition.z);
                }
            }
        }

        private void DestroyClouds()
        {
            foreach (ICloudGameObject cloud in _clouds)
            {
                cloud.Destroy();
            }
            // An empty list is what SetActive(true) reads as needing a rebuild.
            _clouds.Clear();
        }
    }
}
