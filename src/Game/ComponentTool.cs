using UnityEngine;

namespace Assets.Scripts.Game
{
    /// <summary>
    /// Finds a child by name under a root object: depth first, the root itself included, the first
    /// match in child order wins (the same search as UIView.FindChild).
    /// </summary>
    public class ComponentTool
    {
        public static GameObject FindChild(string name, GameObject root)
        {
            if (root == null)
            {
                return null;
            }
            Transform found = Find(root.transform, name);
            return found != null ? found.gameObject : null;
        }

        public static T FindChildComponent<T>(string name, GameObject root) where T : Component
        {
            GameObject child = FindChild(name, root);
            return child != null ? child.GetComponent<T>() : null;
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
