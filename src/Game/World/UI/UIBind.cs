/*
 * A singleton component that routes value-change notifications to bound labels and callbacks.
 * Bindings are grouped under a "ClassName:PropName" key. The first binding for a key subscribes
 * OnSetValue to NotificationManager under that same key, and within a key, entries are kept unique
 * by CallbackKey. OnSetValue reads a BindArgs from the message and either writes the label text or
 * calls the callback. Unbinding removes one entry by its callback key or the whole list for the
 * key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World.View;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.UI.Event;
using UnityEngine;

namespace Assets.Scripts.Game.World.UI
{
    public class UIBind : MonoBehaviour
    {
        public const string DATA_BIND_UPDATE = "DB_";
        /// <summary>
        /// 类型
        /// </summary>
        public enum BIND_VALUE_TYPE
        {
            VALUE,
            REF,
            LIST
        }

        // 类名标识:绑定的字段名列表
        private Dictionary<string, List<BindCallObject>> BindItemList = new Dictionary<string, List<BindCallObject>>();
        private static UIBind sInstance = null;

        private void Awake()
        {
            sInstance = this;
        }

        public static UIBind Singleton
        {
            get
            {
                // AddComponent runs Awake at once on an active object, and Awake sets sInstance,
                // so the getter returns the new component. This requires a GameObject named
                // "Setting" in the scene.
                if (sInstance == null)
                {
                    GameObject.Find("Setting").AddComponent<UIBind>();
                }
                return sInstance;
            }
        }

        /// <summary>
        /// Only the binding lists are cleared.
        /// </summary>
        public static void Reset()
        {
            if (sInstance == null)
            {
                return;
            }

            sInstance.BindItemList.Clear();
            Debug.Log("test");
        }

        public void Bind(UILabel Label, string ModelName, string PropName, Action<BindArgs> CallBack = null, bool AutoFill = true)
        {
            // The label's instance id is the callback key, and UIView.UnBindCallback(Param,
            // UILabel) must produce the same key to remove it. AutoFill is ignored.
            this.DoBind(Label.GetInstanceID().ToString(), ModelName, PropName, new BindCallObject(Label, CallBack));
        }

        public void Bind(string CallbackKey, string ModelName, string PropName, Action<BindArgs> CallBack = null)
        {
            BindCallObject bco = new BindCallObject(CallBack);
            bco.CallbackKey = CallbackKey;
            this.DoBind(CallbackKey, ModelName, PropName, bco);
        }

        public void Bind(BindArgs BindArgs)
        {
            DoBind(BindArgs.CallbackKey, BindArgs.ClassName, BindArgs.PropName, new BindCallObject(BindArgs.CallBack));
        }

        /// <summary>
        /// The callback's method name is used as the key. Two views whose callbacks share a method
        /// name and bind the same class and property keep only the first one.
        /// </summary>
        public void BindList(BindArgs BindArgs)
        {
            Singleton.Bind(BindArgs.CallBack.Method.Name, BindArgs.ClassName, BindArgs.PropName, BindArgs.CallBack);
        }
        public void UnBindList(BindArgs Param)
        {
            Singleton.UnBind(Param);
        }

        private void DoBind(string CallbackKey, string ModelName, string PropName, BindCallObject BindCallObject)
        {
            // For example, ModelName "Player" and PropName "Gold" give the key "Player:Gold",
            // which is also the notification name that gets subscribed.
            string lKey = GetKey(ModelName, PropName);

            if (!this.BindItemList.ContainsKey(lKey))
            {
                this.BindItemList.Add(lKey, new List<BindCallObject>());
                NotificationManager.Instance.Subscribe(lKey, this.OnSetValue);
            }

            List<BindCallObject> lBindItem = BindItemList[lKey];
            // A second binding with an existing CallbackKey is ignored, and the first binding
            // stays.
            if (!this.IsExist(lBindItem, CallbackKey))
            {
                lBindItem.Add(BindCallObject);
            }
        }

        public void Bind(UILabel Label, string ModelName, string PropName)
        {
            Bind(Label, ModelName, PropName, null);
        }

        /// <summary>
        /// Nothing happens when Param or its Key is null or empty. An empty CallbackKey removes the
        /// whole list for the key; otherwise only the first entry with that key is removed.
        /// </summary>
        public void UnBindCallback(BindArgs Param, string CallbackKey)
        {
            if (Param == null || string.IsNullOrEmpty(Param.Key))
            {
                return;
            }

            List<BindCallObject> lOneBindItem = null;
            if (this.BindItemList.ContainsKey(Param.Key))
            {
                if (string.IsNullOrEmpty(CallbackKey))
                {
                    this.BindItemList.Remove(Param.Key);
                    return;
                }

                lOneBindItem = this.BindItemList[Param.Key];
                if (lOneBindItem != null)
                {
                    for (int i = 0; i < lOneBindItem.Count; i++)
                    {
                        if (lOneBindItem[i].CallbackKey == CallbackKey)
                        {
                            lOneBindItem.Remove(lOneBindItem[i]);
                            break;
                        }
                    }
                }
            }

        }

        public void UnBindCallback(BindArgs Param)
        {
            UnBindCallback(Param, Param.CallbackKey);
        }

        public void UnBind(BindArgs Param)
        {
            UnBindCallback(Param, string.Empty);
        }

        public void OnSetValue(MessageObject O)
        {
            // MsgValue must be a BindArgs, or the cast throws. The class and property names it
            // carries select the binding list.
            BindArgs lBindArgs = (BindArgs)O.MsgValue;

            List<BindCallObject> lOneBindItem = null;
            if (this.BindItemList.ContainsKey(GetKey(lBindArgs.ClassName, lBindArgs.PropName)))
            {
                lOneBindItem = this.BindItemList[(GetKey(lBindArgs.ClassName, lBindArgs.PropName))];
                if (lOneBindItem != null)
                {
                    for (int i = 0; i < lOneBindItem.Count; i++)
                    {
                        if (lOneBindItem[i] != null)
                        {
                            if (lOneBindItem[i].IsLabel)
                            {
                                // Label entries take Value cast to string, so a non-string Value
                                // throws here. Callback entries receive the whole BindArgs.
                                lOneBindItem[i].Label.text = (string)lBindArgs.Value;
                            }
                            else if (lOneBindItem[i].CallBack != null)
                            {
                                lOneBindItem[i].CallBack(lBindArgs);
                            }
                        }
                    }
                }
            }
        }

        private bool IsExist(List<BindCallObject> OneBindItem, string ItemKey)
        {
            bool lReturn = false;
            if (OneBindItem != null)
            {
                for (int i = 0; i < OneBindItem.Count; i++)
                {
                    if (OneBindItem[i].CallbackKey == ItemKey)
                    {
                        lReturn = true;
                        break;
                    }
                }
            }
            return lReturn;
        }

        public static string GetKey(string ClassName, string PropName)
        {
            StringBuilder lBuilder = new StringBuilder(ClassName);
            lBuilder.Append(":");
            lBuilder.Append(PropName);
            return lBuilder.ToString();
        }
    }
}
