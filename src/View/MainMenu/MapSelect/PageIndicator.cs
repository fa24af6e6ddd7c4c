/*
 * Draws one dot per game mode by cloning the "0" widget, and shows a Pin child only on the
 * selected dot. Initialize builds the dots once; Select toggles the pins and does nothing while
 * the first dot is inactive.
 */
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Tools;
using Planet.Tools.Extensions;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.MapSelect
{
    public class PageIndicator :
        TestableComponent
    {
        [Specify("0")]
        private UIWidget _zero;

        private Dictionary<int, UIWidget> _items;

        public PageIndicator(TestableGameObject obj) :
            base(obj)
        {
        }

        public void Initialize(int gameModesCount, int currentModeIndex)
        {
            // With fewer than two modes, the first dot is hidden and _items stays null, so later
            // Select calls return early and a later Initialize may still build the row. A second
            // build attempt logs an error instead.
            if (_items == null)
            {
                if (gameModesCount < 2)
                {
                    _zero.gameObject.SetActive(false);
                    return;
                }
                
                // Dots are spaced 2.6 dot widths apart, and the first dot is moved left by half
                // the row. For example, width 10 and 3 modes give offsetX 26 and a first dot at
                // local position (-26, 0, 0).
                float offsetX = _zero.width * 2.6f;
                _items = new Dictionary<int, UIWidget>(gameModesCount)
                {
                    {0, _zero},
                };

                _zero.SetLocalPosition(
                    Vector3.left * (gameModesCount - 1) * offsetX * 0.5f);

                var previousWidget = _zero;

                for (int i = 1; i < gameModesCount; i++)
                {
                    var newWidget = Object.Instantiate(_zero);
                    newWidget.transform.parent = Obj.Transform.Transform;
                    newWidget.transform.localScale = Vector3.one;
                    newWidget.name = i.ToString();

                    _items.Add(i, newWidget);
                    newWidget.SetAfter(SetAfterDirection.Right, previousWidget, offsetX);

                    previousWidget = newWidget;
                }
                
                Select(currentModeIndex);
            }
            else
            {
                SLogger.LogError(SLogger.LogComponents.GUI, "Page indicator doesn't intended to be re-initialized");
            }
        }

        public void Select(int index)
        {
            if (!_zero.isActiveAndEnabled)
            {
                return;
            }
            
            foreach (var item in _items)
            {
                item.Value.cachedTransform.Find("Pin").gameObject.SetActive(item.Key == index);
            }
        }
    }
}
