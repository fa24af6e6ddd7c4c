/*
 * Extends the message window with review notices, including one that takes the days and hours
 * remaining until a bonus.
 */
using Planet.Controller.Shared.Windows.MessageWindow;

namespace Planet.Controller.Shared.Windows.RateUsWindow {
    public interface IFancyMessageWindowController : IMessageWindowController {
        void ShowBadReviewSentMessage();
        void ShowThanksForGoodReviewMessage();
        void ShowFutureBonusMessage(int days, int hours);
    }
}
