/*
 * Wraps the renderer of one armor piece. The constructor replaces the material with a copy, so
 * texture, colour and shader changes affect this model alone. SetColor multiplies the given colour
 * by CurrentColor, which starts as white, so by default the given colour is used unchanged.
 */
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.ArmorWindow.Components
{
    public class ArmorModel : TestableComponent
    {
        [Specify]
        private Renderer _renderer;

        public ArmorModel(TestableGameObject obj)
            : base(obj)
        {
            _renderer.material = new Material(_renderer.material);
            CurrentColor = Color.white;
        }

        private const string OutlineColor = "_OutlineColor";

        public Shader Shader { get { return _renderer.material.shader; } set { _renderer.material.shader = value; } }

        public Color CurrentColor { get; set; }

        public Material Material
        {
            get { return _renderer.material; }
        }

        public void SetMaterial(Rect textureRect)
        {
            // Rect.zero means no atlas entry, and the current tiling is left as it is.
            if (textureRect == Rect.zero)
            {
                return;
            }

            // The atlas rect becomes tiling: size as scale, bottom-left corner as offset. For
            // example, (x 0.25, y 0.5, w 0.25, h 0.25) gives offset (0.25, 0.5) and scale (0.25,
            // 0.25).
            _renderer.material.mainTextureScale = new Vector2(textureRect.width, textureRect.height);
            _renderer.material.mainTextureOffset = new Vector2(textureRect.xMin, textureRect.yMin);
        }

        public void SetColor(Color color)
        {
            _renderer.material.color = CurrentColor * color;
        }

        public bool SetOutlineColor(Color color)
        {
            // Returns false without changing anything when the current shader has no _OutlineColor
            // property.
            if (!_renderer.material.HasProperty(OutlineColor))
            {
                return false;
            }

            _renderer.material.SetColor(OutlineColor, color);
            return true;
        }
    }
}
