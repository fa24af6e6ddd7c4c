/*
 * Modal daily bonus window filled either from pShopItem data or from prepared IDailyBonusItem
 * views. Both calls take the account bonus time and the regular bonus progress.
 */
using System;
using System.Collections.Generic;
using protocol;
using Uniject;

namespace Planet.View.Shared.Windows.DailyBonus
{
    public interface IDailyBonusWindowView : IModalView
    {
        void UpdateData(List<pShopItem> bonusItems, DateTime accountBonusTime, int accountRegularBonusProgress);
        ITransform ItemsTransform { get; }
        void Update(List<IDailyBonusItem> list, DateTime accountBonusTime, int accountRegularBonusProgress);
    }
}
