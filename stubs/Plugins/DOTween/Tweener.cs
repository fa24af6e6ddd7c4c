// Stands in for DOTween's DG.Tweening.Tweener: a tween of one value from its value at start to an end value.
using System;

namespace DG.Tweening {
	public class Tweener : Tween {
		readonly Action m_Begin;
		readonly Action<float> m_Apply;

		internal Tweener (object target, float duration, Action begin, Action<float> apply) : base (target, duration)
		{
			m_Begin = begin;
			m_Apply = apply;
		}

		internal static Tweener Create<T> (object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			T start = default (T);
			return new Tweener (target, duration, () => start = getter (),
				progress => setter (progress >= 1f ? endValue : lerp (start, endValue, progress)));
		}

		protected override void Begin () { m_Begin (); }

		protected override void Apply (float progress) { m_Apply (progress); }
	}
}
