/*
 * Declares the HUD TTL widget, set up by Initialize with a rent-enabled flag. It shows a TTL
 * string with a rent status and a count of expired chunks. It also hosts a rent drop-down that
 * reports item clicks and open-state changes.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.View.Shared.DropDown.DropDownItem;
using UnityEngine;
using Uniject;

namespace Planet.View.Game.HUD.TTL
{
	public interface ITTLView : IWidgetView
	{
		event Action<RentChunkButtonType> DropDownItemClicked;

		event Action<bool> DropDownStateChange;

		ITransform DropDownTransform { get; }

		void HideDropDown();

		void Initialize(bool rentEnabled);

		void SetDropDownListItems(List<IDropDownItem<RentChunkButtonType>> list, bool hideDropDown = false);

		void UpdateExpiredChunksIndicator(int expiredChunksCount);

		void UpdateHudColors(Color color);

		/// <summary>
		/// When rentStatus is omitted, the view receives ChunkRentStatus.AvailableForRent.
		/// </summary>
		void UpdateTTLInfo(string ttl, ChunkRentStatus rentStatus = ChunkRentStatus.AvailableForRent);
	}
}
