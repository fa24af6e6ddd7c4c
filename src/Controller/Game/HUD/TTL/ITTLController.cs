/*
 * Declares a widget showing TTL text with a rent status and a drop-down of rent actions. It
 * reports the drop-down's open state and the clicked RentChunkButtonType through events.
 * UpdateTTLInfo and UpdateMyChunksDropDown share their signatures with ICreativeHUDController.
 */
using System;
using Planet.Enums.View;
using UnityEngine;
using Planet.Tools.NGUIExtensions;

namespace Planet.Controller.Game.HUD.TTL
{
    public interface ITTLController : IWidgetController
    {
        event Action<bool> DropDownStateChange;
        event Action<RentChunkButtonType> DropDownItemClicked;

        void Initialize(bool rentEnabled);
        void HideDropDown();

        void UpdateTTLInfo(string ttl, ChunkRentStatus rentStatus = ChunkRentStatus.AvailableForRent);

        void UpdateMyChunksDropDown(RentedChunksHighlightStatus rentedChunksHighlightStatus);

        void UpdateHudColors(Color color);

        void EnableManualHighlighting(bool enable);
    }
}
