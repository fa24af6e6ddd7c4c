using System;
using Planet.Enums.View;
using Planet.Model.RentChunk;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared.ListItem;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Windows.ListWindows.RentedChunksListWindow.ChunkListItem
{
	/// <summary>
	/// Row of a rented chunk: its title, the rent time left and the renew, rename and remove
	/// buttons. A title can be changed only while the rent runs and a chunk removed only once it
	/// has run out; each button says which through its bool. A bonus chunk is not renewed. The
	/// value of the row is the IRentedChunk.
	/// </summary>
	public class ChunkListItem : ListItem, IChunkListItem
	{
		[Specify("TimeLeftLabel")]
		private UILabel _timeLeftLabel;

		[Specify("RenewButton")]
		private UIButtonAdv _renewButton;

		[Specify("ChangeTitleButton")]
		private UIButtonAdv _changeTitleButton;

		[Specify("RemoveButton")]
		private UIButtonAdv _removeButton;

		private TimeSpan _rentTimeLeft;

		public ChunkListItem([Resource("Prefabs/View/Game/Windows/ChunkListItem")] TestableGameObject obj,
			[Resource("Fonts/TTF/Arial")] Font unityFont,
			[Resource("Fonts/MolotFont")] UIFont nguiFont)
			: base(obj, unityFont, nguiFont)
		{
			_renewButton.Clicked += RenewButtonOnClicked;
			_changeTitleButton.Clicked += ChangeTitleButtonOnClicked;
			_removeButton.Clicked += RemoveButtonOnClicked;
		}

		public event Action<IRentedChunk> RenewRentClicked;

		public event Action<IRentedChunk, bool> ChangeTitleClicked;

		public event Action<IRentedChunk, bool> RemoveButtonClicked;

		/// <summary>
		/// Shown as days, hours and minutes; a rent that has run out shows zero.
		/// </summary>
		public TimeSpan RentTimeLeft
		{
			set
			{
				_rentTimeLeft = value;
				var shown = value.Ticks > 0 ? value : TimeSpan.Zero;
				_timeLeftLabel.text = string.Format("{0}d {1:00}:{2:00}", shown.Days, shown.Hours, shown.Minutes);
			}
		}

		public bool IsBonusChunkListItem
		{
			set { _renewButton.Enabled = !value; }
		}

		public override void OnPutToPool()
		{
			RenewRentClicked = null;
			ChangeTitleClicked = null;
			RemoveButtonClicked = null;
			base.OnPutToPool();
		}

		private bool IsRentRunning
		{
			get { return _rentTimeLeft.Ticks > 0; }
		}

		private void RenewButtonOnClicked()
		{
			var handler = RenewRentClicked;
			if (handler != null) handler(GetValue<IRentedChunk>());
		}

		private void ChangeTitleButtonOnClicked()
		{
			var handler = ChangeTitleClicked;
			if (handler != null) handler(GetValue<IRentedChunk>(), IsRentRunning);
		}

		private void RemoveButtonOnClicked()
		{
			var handler = RemoveButtonClicked;
			if (handler != null) handler(GetValue<IRentedChunk>(), !IsRentRunning);
		}
	}
}
