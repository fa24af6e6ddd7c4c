using System;
using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// Sits beside a renderer and reports when it comes into or goes out of any camera's view.
    /// </summary>
    public class VisibilityChecker : MonoBehaviour
    {
        public event Action Visible;

        public event Action Invisible;

        private void OnBecameVisible()
        {
            if (Visible != null)
            {
                Visible();
            }
        }

        private void OnBecameInvisible()
        {
            if (Invisible != null)
            {
                Invisible();
            }
        }
    }
}
