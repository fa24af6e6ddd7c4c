/*
 * Shows or hides a blob shadow by switching the given GameObject's active state.
 */
using UnityEngine;

namespace Planet.View.Entity
{
    public class BlobShadowView :IShadowView
    {
        public void SetShadowActive(GameObject shadowGameObject, bool value)
        {
            shadowGameObject.SetActive(value);
        }
    }
}
