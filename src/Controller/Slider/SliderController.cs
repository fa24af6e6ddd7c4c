/*
 * Base controller for a tip slider. At construction it collects every tip key of the form
 * "{mode}_{n}" with n from 1 to 30 that exists in the "Tips" language section, for each allowed
 * game mode present in the game configuration. Initialize narrows the tips to chosen modes.
 * SetSlide then steps through them with wrap-around and passes tip number and mode to the view, or
 * shows the background when none match. Initialize must run before SetSlide, since the selected
 * tips and modes are set only there. Close restores the full allowed set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Ads;
using Planet.Controller.Shared.AdsTools;
using Planet.Enums;
using Planet.Tools;
using Planet.View;
using Planet.View.ProgressBar;
using UnityEngine;

namespace Planet.Controller.Slider
{
    internal abstract class SliderController : OffsettableViewController
    {
        private readonly ISliderView _view;
        /// <summary>
        /// Ordered by mode in AllowedGameTypes order, then by tip number, and filled once in the
        /// constructor.
        /// </summary>
        private readonly List<KeyValuePair<GlobalGameType, int>> _allTips = new List<KeyValuePair<GlobalGameType, int>>();
        private List<GlobalGameType> _selectedGameTypes;
        private List<KeyValuePair<GlobalGameType, int>> _selectedTips;

        protected List<GlobalGameType> AllowedGameTypes = new List<GlobalGameType>
        {
            GlobalGameType.CreativeRenewable,
            GlobalGameType.CreativeRentable,
            GlobalGameType.Survival
        };

        protected SliderController(IViewStack viewStack, IAdsToolsController adsToolsController, ISliderView view) 
            : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _view.SpriteClicked += ViewOnSpriteClicked;
            _view.ButtonClicked += ViewOnButtonClicked;

            // Modes the game configuration does not have are removed before tips are collected, so
            // their tips are never loaded.
            AllowedGameTypes.RemoveAll(t => !Planet.Model.View.GameConfiguration.GameConfiguration.HasMode(t));

            foreach (var gameType in AllowedGameTypes)
            {
                for (var i = 1; i <= 30; ++i)
                {
                    if (LanguageWrapper.Exist(string.Format("{0}_{1}", gameType, i), "Tips"))
                    {
                        _allTips.Add(new KeyValuePair<GlobalGameType, int>(gameType, i));
                    }
                }
            }

            // Holds the total until Initialize replaces it with the count for the selected modes.
            TipsCount = _allTips.Count;
        }

        /// <summary>
        /// Position of the current tip, 1-based. It is virtual so a subclass can keep it elsewhere.
        /// </summary>
        protected virtual int LastShownSlide { get; set; }

        protected int TipsCount { get; private set; }

        protected void ViewOnButtonClicked(bool next)
        {
            SetSlide(next);
        }

        private void ViewOnSpriteClicked()
        {
            SetSlide(true);
        }

        /// <summary>
        /// The selection is reset to all allowed modes before closing, so the next opening starts
        /// with every tip unless Initialize is called again.
        /// </summary>
        public override void Close(bool forcibly = false)
        {
            Initialize(AllowedGameTypes);
            base.Close(forcibly);
        }

        protected virtual void Initialize(List<GlobalGameType> gameTypes)
        {
            _selectedGameTypes = gameTypes;
            // Filtering keeps the order of the full list, so positions follow mode order and then
            // tip number.
            _selectedTips = _allTips.Where(t => gameTypes.ToList().Contains(t.Key)).ToList();
            TipsCount = _selectedTips.Count;
        }

        protected virtual void SetSlide(bool next)
        {
            if (TipsCount > 0)
            {
                var i = LastShownSlide;
                if (next)
                {
                    i++;
                }
                else
                {
                    i--;
                }

                // Wrap-around example with 3 tips: forward from 3 gives 4, which becomes 1. Back
                // from 1 gives 0, which becomes 3. After the selection shrinks, a stale 10 stepped
                // back to 9 also becomes 1.
                if (i < 1)
                {
                    i = TipsCount;
                }
                else if (i > TipsCount)
                {
                    i = 1;
                }

                i = Mathf.Max(1, i);

                LastShownSlide = i;
                var tip = _selectedTips[i - 1];
                _view.SetNextTip(tip.Value, tip.Key);
            }
            else
            {
                // A warning is logged only when several modes were selected and still no tip
                // matched. Either way the background is shown instead of a tip.
                if (_selectedGameTypes.Count > 1)
                {
                    SLogger.LogWarning(SLogger.LogComponents.GUI, () => "SetSlide invoked with gameType.Count > 1 and has SlidesCount == 0");
                }

                _view.ShowBackground();
            }
        }
    }
}
