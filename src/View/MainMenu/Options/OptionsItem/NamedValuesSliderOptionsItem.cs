/*
 * A slider options row that snaps its 0..1 slider value to one entry of an indexed key-to-label
 * dictionary. It shows that entry's label and exposes the key as Value. Slider moves raise
 * Changed, while SetValue and InitByValue update the row without raising it.
 */
using System;
using Planet.Tools;
using Uniject;
using UnityEngine;

namespace Planet.View.MainMenu.Options.OptionsItem
{
  internal class NamedValuesSliderOptionsItem<T> : SliderOptionsItem
  {
    private IndexedDictionary<T, String> _labelTextDict;

    public NamedValuesSliderOptionsItem(TestableGameObject obj) : base(obj)
    {
    }

    public T Value { get; private set; }


    protected override void SliderOnChange()
    {
      UpdateValuesBySliderValue(UIProgressBar.current.value);
      OnChanged(Value);
    }

    public event Action<T> Changed;

    private void OnChanged(T value)
    {
      var c = Changed;
      if ( c != null ) c(value);
    }

    public override void SetValue(object value)
    {
      base.SetValue(value);
      var value1 = Convert.ToSingle(value);
      UpdateValuesBySliderValue(value1);
    }

    public void InitByValue(T value)
    {
      var index = _labelTextDict.IndexOfKey(value);
      // The key index is mapped onto 0..1, with a negative index clamped to 0; for example, index
      // 2 of 3 entries gives 1.
      var a = MathU.Max(0f, index)/(_labelTextDict.Count - 1);
      SetValue(a);
    }

    private void UpdateValuesBySliderValue(Single value)
    {
      // Example: 5 entries and a slider value of 0.6 give 2.4, which rounds to index 2.
      var index = MathU.RoundToInt(value*(_labelTextDict.Count - 1));
      LabelText = _labelTextDict.Values[index];
      Value = _labelTextDict.Keys[index];
    }

    public void Initialize(IndexedDictionary<T, String> labelTextDict)
    {
      _labelTextDict = labelTextDict;
      Initialize(labelTextDict.Count, 1);
    }
  }
}
