// Stands in for DOTween's DG.Tweening.TweenExtensions: controls of a running tween.
namespace DG.Tweening {
	public static class TweenExtensions {
		// Stops the tween; with complete, it first jumps to its end value and calls its callback. A null tween: nothing.
		public static void Kill (this Tween t, bool complete = false)
		{
			if (t != null)
				t.Kill (complete);
		}

		public static bool IsPlaying (this Tween t)
		{
			return t != null && t.IsActive;
		}
	}
}
