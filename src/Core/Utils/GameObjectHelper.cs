using UnityEngine;

namespace Assets.Scripts.Core.Utils
{
    /// <summary>
    /// GameObject helpers, callable as extensions (obj.DestroyObject()) or statically.
    /// </summary>
    public static class GameObjectHelper
    {
        /// <summary>
        /// Destroys obj (at once when immediate is set, else at the end of the frame); unloadUnused
        /// then frees the assets nothing uses any more, as after dropping a whole scene.
        /// </summary>
        public static void DestroyObject(this GameObject obj, bool unloadUnused = false, bool immediate = false)
        {
            if (obj == null)
            {
                return;
            }
            if (immediate)
            {
                Object.DestroyImmediate(obj);
            }
            else
            {
                Object.Destroy(obj);
            }
            if (unloadUnused)
            {
                Resources.UnloadUnusedAssets();
            }
        }

        /// <summary>
        /// The T on the first object named name, searching depth first from obj itself; null when
        /// there is none.
        /// </summary>
        public static T FindChildComponent<T>(this GameObject obj, string name) where T : Component
        {
            Transform found = Find(obj.transform, name);
            return found != null ? found.GetComponent<T>() : null;
        }

        private static Transform Find(Transform parent, string name)
        {
            if (parent.name == name)
            {
                return parent;
            }
            foreach (Transform child in parent)
            {
                Transform found = Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
