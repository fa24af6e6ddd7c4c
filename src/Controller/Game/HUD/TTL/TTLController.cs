/*
 * Drives the rent-chunk HUD widget: it builds the chunk dropdown from a fixed table of entries,
 * forwards the view's dropdown clicks and open/close changes to its own subscribers, and keeps an
 * expired-chunk indicator current. The dropdown is rebuilt through the pooled item factory
 * whenever the manual-highlighting flag or the highlight status changes. The rent service's
 * Updated and ChunkExpiring events and ShowView all recount expired chunks, but the count reaches
 * the view only while it is shown. Release detaches from the rent service and hands the item
 * factory back for release.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Audio;
using static Planet.Enums.LangResources;
using Planet.Enums.View;
using Planet.Model.RentChunk;
using Planet.Service.RentChunk;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Game.HUD.TTL;
using Planet.View.Shared.DropDown.DropDownItem;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.TTL
{
	public class TTLController : WidgetController, ITTLController
	{
		public event Action<RentChunkButtonType> DropDownItemClicked;
		public event Action<bool> DropDownStateChange;

		#region Fields

		private readonly IAudioController _audioController;
		private readonly IPoolableFactory<IRentChunkButtonTypeDropDownItem> _dropDownItemFactory;
		/// <summary>
		/// Each entry is type, icon path, label. Index 0 and 1 are the show/hide highlight pair,
		/// and InitializeDropDown relies on this order: it picks one of them by index and starts
		/// its loop at 2.
		/// </summary>
		private readonly List<TTLDropDownItem> _dropDownItems = new List<TTLDropDownItem>
		                                                        {
																	new TTLDropDownItem(RentChunkButtonType.HighlightMyChunks, "Shared/HighlightChunks", ChunkRent.ShowMyChunks),
																	new TTLDropDownItem(RentChunkButtonType.HideHighlightingMyChunks, "Shared/HighlightChunks", ChunkRent.HideMyChunks),
		                                                            new TTLDropDownItem(RentChunkButtonType.RentChunk, "Shared/RentChunk", ChunkRent.RentChunk),
		                                                            new TTLDropDownItem(RentChunkButtonType.ChunkList, "Shared/ChunkList", ChunkRent.ChunkList),
		                                                            new TTLDropDownItem(RentChunkButtonType.AutohideMyChunks, "MainMenu/Options", ChunkRent.AutohideMyChunks)
		                                                        };

		private readonly IRentChunkService _rentChunkService;
		private readonly ITTLView _view;
		private bool _enableManualHighlighting;
		/// <summary>
		/// Starts at the enum's default value, so a first UpdateMyChunksDropDown call that passes
		/// that same value will throw.
		/// </summary>
		private RentedChunksHighlightStatus _rentedChunksStatus;

		#endregion


		#region Constructors

		public TTLController(ITTLView view, 
							 IAudioController audioController,
							 IPoolableFactory<IRentChunkButtonTypeDropDownItem> dropDownItemFactory,
							 IRentChunkService rentChunkService) : base(view)
		{
			_view = view;
			_audioController = audioController;
			_dropDownItemFactory = dropDownItemFactory;
			_rentChunkService = rentChunkService;

			_rentChunkService.Updated += RentChunkServiceOnUpdated;
			_rentChunkService.ChunkExpiring += RentChunkServiceOnChunkExpiring;

			_view.DropDownItemClicked += ViewOnDropDownItemClicked;
			_view.DropDownStateChange += ViewOnDropDownStateChange;

			// Manual highlighting is still off here, so the first list holds only the three
			// entries from index 2 onward.
			InitializeDropDown();
		}

		#endregion


		#region Methods

		/// <summary>
		/// Clears this controller's own subscribers and detaches from the rent service so expiry
		/// events stop recounting; the dropdown factory is appended to the base's releasables for
		/// the caller to release.
		/// </summary>
		public override IList<IReleasable> Release()
		{
			DropDownItemClicked = null;
			DropDownStateChange = null;
			_rentChunkService.Updated -= RentChunkServiceOnUpdated;
			_rentChunkService.ChunkExpiring -= RentChunkServiceOnChunkExpiring;
			IList<IReleasable> releasables = base.Release();
			releasables.Add(_dropDownItemFactory);

			return releasables;
		}

		public void EnableManualHighlighting(bool enable)
		{
			_enableManualHighlighting = enable;
			InitializeDropDown();
		}

		public void HideDropDown()
		{
			_view.HideDropDown();
		}

		public void Initialize(bool rentEnabled)
		{
			_view.Initialize(rentEnabled);
		}

		public void UpdateHudColors(Color color)
		{
			_view.UpdateHudColors(color);
		}

		/// <summary>
		/// A status equal to the current one is rejected with an exception rather than ignored; a
		/// new status swaps the single highlight entry by rebuilding the list.
		/// </summary>
		public void UpdateMyChunksDropDown(RentedChunksHighlightStatus rentedChunksStatus)
		{
			if (_rentedChunksStatus == rentedChunksStatus)
			{
				throw new Exception("rentedChunksStatus is the same = " + rentedChunksStatus);
			}
			_rentedChunksStatus = rentedChunksStatus;
			InitializeDropDown();
		}

		public void UpdateTTLInfo(string ttl, ChunkRentStatus rentStatus = ChunkRentStatus.AvailableForRent)
		{
			_view.UpdateTTLInfo(ttl, rentStatus);
		}

		public override void ShowView()
		{
			base.ShowView();
			//We need to set this value after view is shown(first notification event is called while dropdown is hidden(becauce position)
			UpdateExpiredChunks();
		}

		#endregion


		#region Event handlers

		/// <summary>
		/// Only an actual expiry triggers a recount; a notice with expired false is ignored.
		/// </summary>
		private void RentChunkServiceOnChunkExpiring(IRentedChunk rentedChunk, bool expired)
		{
			if (expired)
			{
				UpdateExpiredChunks();
			}
		}

		private void RentChunkServiceOnUpdated()
		{
			UpdateExpiredChunks();
		}

		private void ViewOnDropDownItemClicked(RentChunkButtonType buttonType)
		{
			if (DropDownItemClicked != null)
			{
				DropDownItemClicked(buttonType);
			}
			// The click sound plays after forwarding, whether or not anyone is subscribed.
			_audioController.PlayButtonClick();
		}

		private void ViewOnDropDownStateChange(bool state)
		{
			if (DropDownStateChange != null)
			{
				DropDownStateChange(state);
			}
		}

		#endregion


		#region Utils

		private void InitializeDropDown()
		{
			List<IDropDownItem<RentChunkButtonType>> dropDownItems = new List<IDropDownItem<RentChunkButtonType>>(_dropDownItems.Count);

			_dropDownItemFactory.PutAll();

			IRentChunkButtonTypeDropDownItem dropDownItem;

			if (_enableManualHighlighting)
			{
				dropDownItem = _dropDownItemFactory.Create();
				// HighlightShow picks index 1 (the hide entry) and any other status picks index 0
				// (the show entry), so the menu offers the opposite of the current state; with
				// this entry the list holds four items, otherwise three.
				int itemIndex = _rentedChunksStatus == RentedChunksHighlightStatus.HighlightShow ? 1 : 0;
				dropDownItem.Initialize(_view.DropDownTransform, _dropDownItems[itemIndex].Type, _dropDownItems[itemIndex].LabelText, _dropDownItems[itemIndex].IconName);
				dropDownItems.Add(dropDownItem);

			}
			//SKIPPING first two items since they are manual highlight items, added above only when manual highlighting is enabled
			for (int i = 2; i < _dropDownItems.Count; i++)
			{
				dropDownItem = _dropDownItemFactory.Create();
				dropDownItem.Initialize(_view.DropDownTransform, _dropDownItems[i].Type, _dropDownItems[i].LabelText, _dropDownItems[i].IconName);
				dropDownItems.Add(dropDownItem);
			}

			// The second argument is true only when manual highlighting is off.
			_view.SetDropDownListItems(dropDownItems, !_enableManualHighlighting);
		}

		private void UpdateExpiredChunks()
		{
			int expiredChunksCount = 0;
			List<IRentedChunk> modelRentedChunks = _rentChunkService.Model.RentedChunks;
			if (modelRentedChunks != null)
			{

				for (int i = 0; i < modelRentedChunks.Count; i++)
				{
					IRentedChunk rentedChunk = modelRentedChunks[i];
					// A TimeLeft of exactly zero counts as expired; a null chunk list leaves the
					// count at 0.
					if (rentedChunk.TimeLeft.Ticks <= 0)
					{
						expiredChunksCount++;
					}
				}
			}
			// While the view is hidden the count is computed but dropped, and ShowView recomputes
			// it later.
			if (((IView)_view).IsShown)
			{
				_view.UpdateExpiredChunksIndicator(expiredChunksCount);
			}
		}

		#endregion


		#region Nested classes

		private struct TTLDropDownItem
		{
			public readonly string IconName;
			public readonly string LabelText;
			public readonly RentChunkButtonType Type;

			public TTLDropDownItem(RentChunkButtonType type, string iconName, string labelText)
			{
				LabelText = labelText;
				IconName = iconName;
				Type = type;
			}
		}

		#endregion
	}
}
