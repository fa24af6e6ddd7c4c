// Stands in for DOTween's DG.Tweening.ShortcutExtensions: tweens of a transform, and killing the tweens of a target.
using UnityEngine;

namespace DG.Tweening {
	public static class ShortcutExtensions {
		public static Tweener DOLocalMoveY (this Transform target, float endValue, float duration)
		{
			return Tweener.Create (target, () => target.localPosition.y, y => {
				Vector3 p = target.localPosition;
				target.localPosition = new Vector3 (p.x, y, p.z);
			}, endValue, duration, Mathf.Lerp);
		}

		public static Tweener DOScale (this Transform target, Vector3 endValue, float duration)
		{
			return Tweener.Create (target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);
		}

		public static Tweener DORotateQuaternion (this Transform target, Quaternion endValue, float duration)
		{
			return Tweener.Create (target, () => target.rotation, v => target.rotation = v, endValue, duration, Quaternion.Lerp);
		}

		// Kills the tweens whose target is this component (the shortcuts above target the transform).
		public static int DOKill (this Component target, bool complete = false)
		{
			return Tween.KillTarget (target, complete);
		}
	}
}
