/*
 * Declares stars control: activation, a SetVisible call instead of a property, and an Update call.
 */
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Environment
{
    public interface IStarsController : IReleasable
    {
        void SetActive(bool state);
        void SetVisible(bool value);
        void Update();
    }
}
