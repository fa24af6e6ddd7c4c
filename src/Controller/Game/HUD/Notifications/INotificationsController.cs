/*
 * Declares a notification view anchored through Initialize; top-label messages take fade and sound
 * flags that both default to true.
 */
using Planet.Enums.View;
using Planet.Tools.NGUIExtensions;

namespace Planet.Controller.Game.HUD.Notifications
{
	public interface INotificationsController : IViewController
	{
		void Initialize(AnchorAdvanced anchorAdvanced);

		void ShowTopLabelMessage(string message, bool fade = true, bool sound = true);
        void ShowGoalComplete();
	}

}
