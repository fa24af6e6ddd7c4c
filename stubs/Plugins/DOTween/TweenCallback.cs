// Stands in for DOTween's DG.Tweening.TweenCallback: what a tween calls when it completes.
namespace DG.Tweening {
	public delegate void TweenCallback ();
}
