/*
 * Shows the single-player world list: a horizontal scroll view of saved-game cards with back and
 * create buttons. Initialize lays the given cards out side by side and then moves the scroll view.
 * With one card it resets the position, and with several it springs the panel to a chosen card.
 * The create button raises CreateButtonClicked, and the back button goes through the base escape
 * handling.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Service.Localization;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.MainMenu.Singleplayer.SavedGameListItem;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.MainMenu.SinglePlayer
{
    public class SingleplayerView : InteractableView, ISingleplayerView
    {
        [Specify("BackButton")]
        private UIButtonAdv _backButton;

        [Specify("CreateButton")]
        private UIButtonAdv _createButton;

        [Specify("Label")]
        private UILabel _label;

        [Specify("ScrollBar")]
        private UIScrollViewAdv _scrollView;

        public SingleplayerView([Resource(
            Path = "Prefabs/View/MainMenu/SinglePlayer/SinglePlayer",
            ScenePath = "UI Root/MainMenu",
            Name = "Singleplayer"
            )] TestableGameObject obj,
            ILocalizationService localizationService) : base(obj, localizationService)
        {
            _backButton.Clicked += BackButtonOnClicked;
            _createButton.Clicked += CreateButtonOnClicked;
        }

        public event Action CreateButtonClicked;

        public UIScrollViewAdv ScrollView
        {
            get { return _scrollView; }
        }

        /// <summary>
        /// removeIndex is the position of a card just removed. The scroll targets the card before
        /// it, clamped into range: with 5 cards and removeIndex 3 it targets card 2, and the
        /// default -1 clamps to card 0.
        /// </summary>
        public virtual void Initialize(IList<ISavedGameListItem> list, int removeIndex = -1)
        {
            // Clears leftover momentum so an earlier drag cannot keep moving the panel after
            // relayout.
            _scrollView.currentMomentum = Vector3.zero;
            ISavedGameListItem previousItem = null;
            for (var i = 0; i < list.Count; i++)
            {
                var item = list[i];
                if (previousItem != null)
                {
                    // Each card after the first is placed to the right of the previous one, with
                    // the card width plus 80 passed as the distance; the first card keeps its
                    // current position.
                    item.SetAfter(SetAfterDirection.Right, previousItem, item.Width + 80);
                }

                previousItem = item;
            }

            // A single card needs no spring target, so the view simply resets to its start
            // position.
            if (list.Count == 1)
            {
                _scrollView.ResetPosition();
                return;
            }

            _scrollView.StopScroll();

            // With no cards, scrolling is stopped and there is nothing to target.
            if (list.Count == 0)
            {
                return;
            }

            var panel = _scrollView.GetComponent<UIPanel>();
            // Negating the card's position in panel space gives the panel offset that brings that
            // card to the panel's origin.
            var restraint =
                -panel.cachedTransform.InverseTransformPoint(
                    list[Mathf.Clamp(removeIndex - 1, 0, list.Count - 1)].Obj.Transform.Position);

            // An axis the scroll view cannot move along keeps the panel's current coordinate, so
            // the spring only moves along scrollable axes.
            if (!_scrollView.canMoveHorizontally)
            {
                restraint.x = panel.cachedTransform.localPosition.x;
            }

            if (!_scrollView.canMoveVertically)
            {
                restraint.y = panel.cachedTransform.localPosition.y;
            }

            // Springs the panel toward the target at strength 1000, then pulls it back inside the
            // content bounds in case the target lies past the scroll limits.
            SpringPanel
                .Begin(panel.cachedGameObject, restraint, 1000)
                .onFinished += () => _scrollView.RestrictWithinBounds(true);
        }

        private void BackButtonOnClicked()
        {
            OnEscapePressed();
        }

        private void CreateButtonOnClicked()
        {
            OnCreateButtonClicked();
        }

        protected override void UpdateLocalization()
        {
            _label.text = LangResources.SinglePlayer.SelectWorld;
            _createButton.Label.text = LangResources.SinglePlayer.Create;
        }

        private void OnCreateButtonClicked()
        {
            if (CreateButtonClicked != null)
            {
                CreateButtonClicked();
            }
        }
    }
}
