// Stands in for DOTween's DG.Tweening.TweenSettingsExtensions: settings chained on a new tween; a null tween is handed back untouched.
namespace DG.Tweening {
	public static class TweenSettingsExtensions {
		public static T SetEase<T> (this T t, Ease ease) where T : Tween
		{
			if (t != null)
				t.ease = ease;
			return t;
		}

		public static T SetDelay<T> (this T t, float delay) where T : Tween
		{
			if (t != null)
				t.delay = delay;
			return t;
		}

		// The object DOKill finds the tween by.
		public static T SetTarget<T> (this T t, object target) where T : Tween
		{
			if (t != null)
				t.target = target;
			return t;
		}

		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onComplete = action;
			return t;
		}
	}
}
