/*
 * A modal daily bonus window fed with shop items. forceShow defaults to true.
 */
using System.Collections.Generic;
using Planet.Controller.Shared.Windows.DialogWindow;
using protocol;

namespace Planet.Controller.Shared.Windows.DailyBonusWindow
{
    public interface IDailyBonusWindowController : IModalBaseViewController
    {
        void Show(bool forceShow = true);
        void SetShopData(List<pShopItem> bonusItems);
        void Update();
    }
}
