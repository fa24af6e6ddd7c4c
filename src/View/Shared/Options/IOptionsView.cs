/*
 * Options screen. Initialize defaults to OptionsItemType.All, and InitializeOptionsItem takes an
 * in-game flag. User changes come back through three events: one for clickable items, one for
 * float sliders and one for int named-value sliders. Other calls select a group, highlight an
 * item, and toggle the background, the group buttons, the tutorial state and the chunk-rent group.
 */
using System;
using Planet.Enums.View;
using Uniject.Interface;

namespace Planet.View.Shared.Options
{
    public interface IOptionsView : IInteractableView
    {
        event Action<OptionsItemType> ClickableOptionsItemClicked;
        event Action<OptionsItemType, float> SliderOptionsItemChanged;
        event Action<OptionsItemType, int> NamedValuesSliderOptionsItemChanged;
        void DisableBackground();
        void EnableBackground();
        void Initialize(OptionsItemType type = OptionsItemType.All);
        void InitializeOptionsItem(bool inGame);
        void SelectGroup(OptionsGroupType groupType);
		void SetEnableTutorialState(bool state);
		void HighlightItem(OptionsItemType itemType);
		void ShowGroupButtons();
		void HideGroupButtons();
		void SetChunkRentGroupState(bool enable);
	}
}
