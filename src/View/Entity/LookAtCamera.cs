using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// Keeps its object, such as a nickname over an enemy, turned the way the main camera looks, so
    /// it always reads face on.
    /// </summary>
    public class LookAtCamera : MonoBehaviour
    {
        private Transform _mainCameraTransform;

        public void UpdateMainCameraTransform(Transform mainCameraTransform)
        {
            _mainCameraTransform = mainCameraTransform;
            Face();
        }

        private void LateUpdate()
        {
            Face();
        }

        private void Face()
        {
            if (_mainCameraTransform == null)
            {
                return;
            }

            transform.rotation = _mainCameraTransform.rotation;
        }
    }
}
