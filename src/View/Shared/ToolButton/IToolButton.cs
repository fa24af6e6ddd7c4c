/*
 * Inventory tool button. Initialize places it under a parent and binds it to an InventorySlot,
 * with alpha, an optional UIScrollView and a pressed-event flag; Update takes the same name, slot,
 * alpha and flag again. It raises click, long-press and pressed events, each passing the button,
 * and the pressed event adds a float.
 */
using System;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.ToolButton
{
    public interface IToolButton : IToolIcon
    {
        event Action<IToolButton> Clicked;
        event Action<IToolButton> LongPress;
        event Action<IToolButton, float> Pressed;

        Transform BackgroundsTransform { get; }
        int Index { get; }
        ItemStack ItemStack { get; }
        Vector2 Scale { get; set; }
        bool Selected { get; set; }

        void Blink();
        void Clear();
        void DisableBackground();
        void Initialize(ITransform parent, string name, InventorySlot inventorySlot, float alpha = 1, UIScrollView uiScrollView = null, bool processPressedEvent = false);
        /// <summary>
        /// The Reinitialize overloads take an ItemStack either alone or with a byte count and an
        /// alpha that defaults to 1.
        /// </summary>
        void Reinitialize(ItemStack itemStack, byte count, float alpha = 1);
        void Reinitialize(ItemStack itemStack);
        void ResetLongPress();
        void SetCount(int value);
        /// <summary>
        /// Counts can be given as an int or as a ready-made string.
        /// </summary>
        void SetCount(string value);
        void SetIndex(int index);
        void SetColor(Color hudColor);
        void Update(string name, InventorySlot inventorySlot, float alpha, bool processingPressedEvent);

    }
}
