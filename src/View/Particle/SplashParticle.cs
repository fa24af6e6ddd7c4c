/*
 * Splash effect whose start color is picked by looking up an integer metadata value in a fixed
 * table. SetColor changes the color only while the effect is not playing, so a running splash
 * keeps its color until it stops.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public class SplashParticle : Particle, ISplashParticle
    {
        [Specify("Particle")]
        private ParticleSystem _particle;

        /// <summary>
        /// Components are stored on a 0–255 scale and scaled down in SetColor; several keys share
        /// the same color.
        /// </summary>
        private static readonly Dictionary<int, Color> ColorsCache = new Dictionary<int, Color>
        {
            {0, new Color(85, 123, 218)},
            {15, new Color(50, 159, 25)},
            {16, new Color(85, 123, 218)},
            {32, new Color(85, 123, 218)},
            {64, new Color(85, 123, 218)},
            {8192, new Color(85, 123, 218)},
            {8193, new Color(152, 17, 123)},
            {8257, new Color(152, 17, 123)},
            {8225, new Color(152, 17, 123)},
            {8194, new Color(192, 67, 231)},
            {8258, new Color(192, 67, 231)},
            {8226, new Color(192, 67, 231)},
            {8195, new Color(208, 162, 14)},
            {8259, new Color(208, 162, 14)},
            {8196, new Color(139, 193, 23)},
            {8260, new Color(139, 193, 23)},
            {8228, new Color(139, 193, 23)},
            {8197, new Color(216, 39, 39)},
            {8229, new Color(216, 39, 39)},
            {8198, new Color(43, 197, 211)},
            {8262, new Color(43, 197, 211)},
            {8200, new Color(48, 92, 65)},
            {8264, new Color(48, 92, 65)},
            {8201, new Color(45, 78, 218)},
            {8265, new Color(45, 78, 218)},
            {8233, new Color(45, 78, 218)},
            {8202, new Color(92, 81, 44)},
            {8266, new Color(92, 81, 44)},
            {8203, new Color(227, 164, 129)},
            {8267, new Color(227, 164, 129)},
            {8235, new Color(227, 164, 129)},
            {8204, new Color(91, 32, 32)},
            {8236, new Color(91, 32, 32)},
            {8205, new Color(153, 218, 249)},
            {8269, new Color(153, 218, 249)},
            {8206, new Color(185, 218, 189)},
            {8270, new Color(185, 218, 189)}
        };

        public SplashParticle(
            [Resource("Prefabs/Particles/SplashParticle", ScenePath = "ParticlePoolContainer/Explosion")] TestableGameObject obj)
            : base(obj)
        {
        }

        public override ParticleType ParticleType
        {
            get { return ParticleType.Splash; }
        }

        public void SetColor(int metadata)
        {
            if (!_particle.isPlaying)
            {
                // Metadata missing from the table throws KeyNotFoundException. Dividing by 256
                // maps the components into the 0–1 range, so 128 becomes 0.5.
                var color = ColorsCache[metadata] / 256f;
                // main returns a module that wraps the particle system, so setting startColor
                // through this local still updates the system.
                var mainModule = _particle.main;
                // Alpha was divided too, from 1 to about 0.0039, so it is set back to 1 to keep
                // the splash opaque.
                color.a = 1;
                mainModule.startColor = color;
            }
        }
    }
}
