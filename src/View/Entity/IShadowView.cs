/*
 * Switches a shadow GameObject on or off; the target object is passed in with each call.
 */
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IShadowView
    {
        void SetShadowActive(GameObject shadowGameObject, bool value);
    }
}
