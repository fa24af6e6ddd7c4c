using Planet.Tools;
using UnityEngine;

namespace Planet.Facade
{
    /// <summary>
    /// Shows short messages over the interface. It is bound once, at start, to the object its
    /// messages are placed under.
    /// </summary>
    public class ToastManager
    {
        private static readonly ToastManager InstanceField = new ToastManager();

        private GameObject _parent;

        private ToastManager()
        {
        }

        public static ToastManager Instance
        {
            get { return InstanceField; }
        }

        /// <summary>
        /// The path names the object as it stands in its prefab, "folder/prefab/child"; the
        /// prefab's clone is the scene object named like the prefab, so the object is found at
        /// the path less its first part.
        /// </summary>
        public void BoundToObject(string path)
        {
            int folderEnd = path.IndexOf('/');
            string scenePath = folderEnd < 0 ? path : path.Substring(folderEnd + 1);
            _parent = GameObject.Find(scenePath);
            if (_parent == null)
            {
                SLogger.LogWarning(SLogger.LogComponents.GUI, () => "ToastManager: no object at " + scenePath);
            }
        }
    }
}
