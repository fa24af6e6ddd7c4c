/*
 * Keeps a color edited through red, green and blue sliders and shown on a preview sprite. Clicking
 * the preview picks a random opaque color. Every change passes through the parameterless SetColor,
 * which copies _color to the preview and all three sliders and then raises ColorChanged.
 */
using System;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared
{
    public class ColorPicker : TestableComponent
    {
        [UsedImplicitly, Specify("BlueSlider")]
        private UISlider _blueSlider;

        [UsedImplicitly, Specify("ColorPreviewSpite")]
        private UISprite _colorPreviewSpite;

        [UsedImplicitly, Specify("GreenSlider")]
        private UISlider _greenSlider;

        [UsedImplicitly, Specify("RedSlider")]
        private UISlider _redSlider;

        private Color _color = Color.white;

        public ColorPicker(TestableGameObject obj) : base(obj)
        {
            // Runs before the slider handlers are attached, so the initial white sync does not go
            // through them.
            SetColor();
            EventDelegate.Add(_redSlider.onChange, RedSliderOnChange);
            EventDelegate.Add(_greenSlider.onChange, GreenSliderOnChange);
            EventDelegate.Add(_blueSlider.onChange, BlueSliderOnChange);
            UIEventListener.Get(_colorPreviewSpite.gameObject).onClick += go => ColorPreviewSpriteOnClick();
        }

        public Color Color
        {
            get { return _color; }
        }

        private void BlueSliderOnChange()
        {
            // UIProgressBar.current is the slider whose change is being dispatched, so only the
            // matching channel is updated.
            _color.b = UIProgressBar.current.value;
            SetColor();
        }

        private void ColorPreviewSpriteOnClick()
        {
            _color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1);
            SetColor();
        }

        private void GreenSliderOnChange()
        {
            _color.g = UIProgressBar.current.value;
            SetColor();
        }

        private void RedSliderOnChange()
        {
            _color.r = UIProgressBar.current.value;
            SetColor();
        }

        private void OnColorChanged()
        {
            if (ColorChanged != null) ColorChanged(Color);
        }

        public event Action<Color> ColorChanged;

        /// <summary>
        /// Pushes the stored color to the preview and sliders, then notifies listeners. It raises
        /// ColorChanged even when the color is unchanged.
        /// </summary>
        private void SetColor()
        {
            _colorPreviewSpite.color = Color;
            _redSlider.value = Color.r;
            _greenSlider.value = Color.g;
            _blueSlider.value = Color.b;

            OnColorChanged();
        }

        /// <summary>
        /// Replaces the whole color, including alpha, which none of the sliders edit.
        /// </summary>
        public void SetColor(Color color)
        {
            _color = color;
            SetColor();
        }
    }
}
