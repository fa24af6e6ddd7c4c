// Stands in for DOTween's DG.Tweening.DOTween: tweens of any value through a getter and a setter.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening {
	public static class DOTween {
		public static Tweener To (DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Tweener.Create (null, () => getter (), v => setter (v), endValue, duration, Mathf.Lerp);
		}

		public static Tweener To (DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Tweener.Create (null, () => getter (), v => setter (v), endValue, duration, Color.Lerp);
		}

		// Tweens the alpha alone; the other channels keep the value the getter gives at each step.
		public static Tweener ToAlpha (DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Tweener.Create (null, () => getter ().a, a => {
				Color c = getter ();
				c.a = a;
				setter (c);
			}, endValue, duration, Mathf.Lerp);
		}
	}
}
