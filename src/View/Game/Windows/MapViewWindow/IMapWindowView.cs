/*
 * Map window: it is initialized with a position, teleport text, a map type and a pSpawnZone
 * drop-down with a selection. It raises home clicks and teleport clicks, which carry a nullable
 * Vector2i. It exposes the last correct coordinates and toggles finger gesture processing.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools.Map;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject;
using protocol;

namespace Planet.View.Game.Windows.MapViewWindow
{
	public interface IMapWindowView : IOffsettableView, IInteractableView
	{
		event Action HomeButtonClick;

		event Action<Vector2i?> TeleportButtonClick;

		ITransform DropDownTransform { get; }

		Vector3i LastCorrectCoordinates { get; }

		bool ProcessFingerGestures { get; set; }
		
		void Initialize(Vector2i position, string teleportButtonText, MapType mapType, List<IDropDownItem<pSpawnZone>> list, pSpawnZone selectedSpawnZone);
		void SetLastMapPosition(Vector3i lastMapPosition);
	}
}
