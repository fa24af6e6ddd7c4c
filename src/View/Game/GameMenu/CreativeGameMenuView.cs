using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.GameMenu
{
	/// <summary>
	/// Creative menu: map, players list, options and chunk rental. The chunk list button shows
	/// only while the player has rented chunks, and both rental buttons go once rental is
	/// disabled for the game.
	/// </summary>
	public class CreativeGameMenuView : GameMenuView, ICreativeGameMenuView
	{
		[Specify("Content/3.BuyChunkButton")] private UIButtonAdv _rentChunkButton;
		private bool _chunkRentDisabled;

		public CreativeGameMenuView([Resource("Prefabs/View/Game/GameMenu", ScenePath = "UI Root/Game/Windows",
			DontCreateDuplicates = true)] TestableGameObject obj, IUIRootInheritor uiRoot, ILocalizationService localizationService)
			: base(obj, uiRoot, localizationService)
		{
		}

		protected override GameMenuButtonType EnabledButtons
		{
			get { return GameMenuButtonType.Map | GameMenuButtonType.PlayerList | GameMenuButtonType.Options | GameMenuButtonType.RentChunk; }
		}

		public void DisableChunkRent()
		{
			_chunkRentDisabled = true;
			_rentChunkButton.Enabled = false;
			RentedChunkListButton.Enabled = false;
			Relayout();
		}

		public void Initialize(bool showChunkListButton, bool supportMap)
		{
			RentedChunkListButton.Enabled = showChunkListButton && !_chunkRentDisabled;
			MapButton.Enabled = supportMap;
			Relayout();
		}

		/// <summary>
		/// Lays the buttons out again and measures the menu anew once the table has settled.
		/// </summary>
		private void Relayout()
		{
			Height = 0;
			ButtonsTable.Reposition();
			QuitButton.BackgroundSprite.onChange += QuitButtonBackgroundOnChange;
		}
	}
}
