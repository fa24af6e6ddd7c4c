// Stands in for DOTween's DG.Tweening.Ease: the easing curves the game asks for.
namespace DG.Tweening {
	public enum Ease {
		Linear,
		InSine,
		InCubic
	}
}
