/*
 * Base for pooled drop-down items over a model of type T. Initialize places the item under a
 * parent with a name and an optional label colour, and Clicked passes back the model. Height,
 * SetWidth and SetAnchor give a containing list what it needs to lay out items, and Selected marks
 * the current choice.
 */
using System;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.DropDown.DropDownItem
{
    public interface IDropDownItem<T> : IPoolable, IRuntimeInstantiatedItem, IReleasable
    {
        event Action<T> Clicked;

        Color BackgroundColor { get; }
        int Height { get; }
        T Model { get; }
        bool Selected { get; set; }

        void Initialize(ITransform parent, T model, string name, Color? labelColor = null);
        void SetAnchor(Transform target);
        void SetWidth(int width);
    }
}
