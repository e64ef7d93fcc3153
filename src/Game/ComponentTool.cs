using Assets.Scripts.Core.Utils;
using UnityEngine;

namespace Assets.Scripts.Game
{
    /// <summary>
    /// Finds a child by name under a root object: depth first, the root itself included, the first
    /// match in child order wins (the search of GameObjectHelper.FindChildComponent).
    /// </summary>
    public class ComponentTool
    {
        public static GameObject FindChild(string name, GameObject root)
        {
            Transform found = FindChildComponent<Transform>(name, root);
            return found != null ? found.gameObject : null;
        }

        public static T FindChildComponent<T>(string name, GameObject root) where T : Component
        {
            return root != null ? root.FindChildComponent<T>(name) : null;
        }
    }
}
