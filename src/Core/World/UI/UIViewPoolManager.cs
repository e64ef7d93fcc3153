/*
 * A static pool of hidden UIView instances keyed by the type's short name. AddPool hides a view
 * and appends it under typeof(T).Name. Create<T> takes the first matching pooled view and
 * reactivates its root, or returns a new T, which has no root until the caller loads one. ClearOne
 * and ClearAll destroy pooled views; Reset only forgets them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Assets.Scripts.Game;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Core.World.UI
{
    public class UIViewPoolManager
    {
        private static Dictionary<String, List<Assets.Scripts.Core.World.UI.UIView>> poolDict = new Dictionary<string, List<Assets.Scripts.Core.World.UI.UIView>>();
        /// <summary>
        /// 重置缓冲池
        /// </summary>
        public static void Reset()
        {
            UIViewPoolManager.poolDict.Clear();
        }

        public static T Create<T>() where T : UIView, new()
        {
            // Two types with the same Name in different namespaces share one list. The FindIndex
            // check below keeps a wrong-typed entry from being returned.
            string type = typeof(T).Name;
            if (UIViewPoolManager.poolDict.ContainsKey(type)
                && UIViewPoolManager.poolDict[type] != null
                && UIViewPoolManager.poolDict[type].Count > 0)
            {

                int index = UIViewPoolManager.poolDict[type].FindIndex(v => v is T);
                if (index < 0)
                {
                    return new T();
                }
                Assets.Scripts.Core.World.UI.UIView comp = UIViewPoolManager.poolDict[type][index];
                UIViewPoolManager.poolDict[type].RemoveAt(index);
                // An entry whose root is gone is removed from the pool and replaced by a new T.
                if (comp != null && comp.ViewRoot != null)
                {
                    // The root is activated directly instead of through Show, so OnAttachEvent
                    // does not run here.
                    comp.ViewRoot.SetActive(true);
                    return comp as T;
                }
                else
                {
                    return new T();
                }
            }
            else
            {
                return new T();
            }
        }

        /// <summary>
        /// The key comes from T, not from obj's runtime type. AddPool&lt;UIWindow&gt;(loginWindow)
        /// files the view under "UIWindow", so Create&lt;LoginWindow&gt;() will not find it.
        /// </summary>
        public static void AddPool<T>(Assets.Scripts.Core.World.UI.UIView obj) where T : UIView
        {
            string type = typeof(T).Name;
            obj.Hide();
            if (UIViewPoolManager.poolDict.ContainsKey(type))
            {
                UIViewPoolManager.poolDict[type].Add(obj);
            }
            else
            {
                UIViewPoolManager.poolDict.Add(type, new List<Assets.Scripts.Core.World.UI.UIView>() { obj });
            }
        }

        public static void ClearOne<T>() where T : UIView
        {
            string type = typeof(T).Name;
            if (UIViewPoolManager.poolDict.ContainsKey(type))
            {
                List<Assets.Scripts.Core.World.UI.UIView> list = UIViewPoolManager.poolDict[type];
                int count = list.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    list[i].Destroy();
                    list.RemoveAt(i);
                }

            }
            UIViewPoolManager.poolDict.Remove(type);
        }

        public static void ClearAll()
        {
            // Only the lists are changed inside the loop, and the dictionary is cleared after it,
            // so enumerating the keys stays valid.
            foreach (string key in UIViewPoolManager.poolDict.Keys)
            {
                List<Assets.Scripts.Core.World.UI.UIView> list = UIViewPoolManager.poolDict[key];
                int count = list.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    list[i].Destroy();
                    list.RemoveAt(i);
                }
            }
            UIViewPoolManager.poolDict.Clear();
        }
    }
}
