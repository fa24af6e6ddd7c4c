/*
 * Offsettable modal view with a settable Vector3 position and a button-state reset.
 */
using UnityEngine;
using Uniject.Interface;

namespace Planet.View.Shared.Windows
{
    public interface IModalView : IOffsettableView
    {
        Vector3 Position { get; set; }
        void ResetButtonsState();
    }
}
