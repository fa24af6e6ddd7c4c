/*
 * Declares moon control: activation, a settable visibility property and an Update call, released
 * through IReleasable.
 */
using UnityEngine;
using Uniject.Interface;

namespace Planet.Controller.Environment
{
    public interface IMoonController : IReleasable
    {
        void SetActive(bool state);

        bool IsVisible { get; set; }

        void Update();
    }
}
