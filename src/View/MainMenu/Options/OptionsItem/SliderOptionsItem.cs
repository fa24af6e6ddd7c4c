using System;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.MainMenu.Options.OptionsItem
{
  /// <summary>
  /// Option chosen on a stepped slider. The slider holds a fraction from 0 to 1; the label shows
  /// the whole value of the step, counted from the first value given to Initialize.
  /// </summary>
  internal class SliderOptionsItem : OptionsItem
  {
    [Specify("Slider")]
    private UISlider _slider;

    [Specify("Value")]
    private UILabel _valueLabel;

    private int _stepsCount = 2;

    private int _firstValue;


    public SliderOptionsItem(TestableGameObject obj) : base(obj)
    {
      EventDelegate.Add(_slider.onChange, SliderOnChange);
    }


    /// <summary>
    /// Raised with the slider's fraction when the player moves it.
    /// </summary>
    public event Action<Single> Changed;

    protected String LabelText
    {
      set { _valueLabel.text = value; }
    }

    /// <summary>
    /// stepsCount positions stand for the values firstValue, firstValue + 1, and so on.
    /// </summary>
    public void Initialize(Int32 stepsCount, Int32 firstValue)
    {
      _stepsCount = stepsCount;
      _firstValue = firstValue;
      _slider.numberOfSteps = stepsCount;
    }

    /// <summary>
    /// value is the slider's fraction, from 0 to 1.
    /// </summary>
    public override void SetValue(object value)
    {
      var fraction = Mathf.Clamp01(Convert.ToSingle(value));
      _slider.value = fraction;
      UpdateLabel(fraction);
    }

    protected virtual void SliderOnChange()
    {
      // UIProgressBar.current is only valid during the slider's change callback.
      var fraction = UIProgressBar.current.value;
      UpdateLabel(fraction);
      var c = Changed;
      if ( c != null ) c(fraction);
    }

    private void UpdateLabel(Single fraction)
    {
      LabelText = (_firstValue + Mathf.RoundToInt(fraction*(_stepsCount - 1))).ToString();
    }
  }
}
