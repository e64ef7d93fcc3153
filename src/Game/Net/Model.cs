/*
 * Base for data models that UI bindings watch. GetBindValueArg and GetBindListArg register a field
 * name in WatchFieldList, with list names suffixed by '|', and return a BindArgs. SetValue writes
 * a field by reflection and, only for watched names, raises a notice keyed by UIBind.GetKey with
 * the model's ToString text and the name, carrying the new value as a string. The list methods
 * send notices without changing any field.
 */
using Logger = Assets.Scripts.Core.Utils.Logger;
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Core.Manager;

using Assets.Scripts.Game.World.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Net
{
    public class Model
    {
        /// <summary>
        /// 唯一的列表标识符号
        /// </summary>
        public const char PROP_LIST_FIX = '|';

        /// <summary>
        /// 绑定远程对象
        /// </summary>
        public const char PROP_REF_FIX = '_';

        /// <summary>
        /// Maps a name to its FieldInfo. List entries are stored under name + '|', which matches no
        /// field, so their FieldInfo is null. Only key presence is used for them.
        /// </summary>
        private Dictionary<string, FieldInfo> WatchFieldList = new Dictionary<string,FieldInfo>();
        

        /// <summary>
        /// 获取数据绑定属性
        /// </summary>
        /// <param name="PropName"></param>
        /// <param name="CallBack"></param>
        /// <returns></returns>
        public BindArgs GetBindValueArg(string PropName, Action<BindArgs> CallBack = null)
        {
            if (!WatchFieldList.ContainsKey(PropName))
            {
                FieldInfo PropType = this.GetType().GetField(PropName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                WatchFieldList.Add(PropName, PropType);
            }
            return new BindArgs(this, PropName, null, CallBack);
        }

        /// <summary>
        /// For example, "items" is registered as "items|".
        /// </summary>
        public BindArgs GetBindListArg(string PropName, Action<BindArgs> CallBack)
        {
            return GetBindValueArg(PropName + Model.PROP_LIST_FIX, CallBack);
        }

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="PropName"></param>
        /// <param name="Value"></param>

        public void SetValue(string PropName, object Value)
        {
            if ( Value == null )
            {
                Debug.LogWarning("SetValue : Value is null");
            }
           
            FieldInfo Info = null;
            object OldValue = null;
          
            if (WatchFieldList.ContainsKey(PropName))
            {
                Info = WatchFieldList[PropName];
                OldValue = Info.GetValue(this);
                // Compares references, so a boxed value type equal to the old one still counts as
                // a change. A null Value is sent as a null string.
                if (OldValue != Value)
                {
                    Info.SetValue(this, Value);
                    // Read back after the write so the notice carries what the field now holds.
                    object NewValue = Info.GetValue(this);
                    NotificationManager.Instance.Notify(UIBind.GetKey(this.ToString(), PropName), new BindArgs(this, PropName, NewValue == null ? null : NewValue.ToString(), null));
                }
            }
            else
            {
                Info = this.GetType().GetField(PropName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (Info != null)
                {
                    Info.SetValue(this, Value);
                }
                else
                {
                    Debug.LogWarning(PropName + " no exist this property");
                }
            }
               
        }
        /// <summary>
        /// Only sends a notice and leaves the list field unchanged. The key is read through a
        /// public field named keyId on both Value and each item. With item keys 3, 5 and 8, a Value
        /// with key 5 gives index 1 and is compared field by field. Key 9 leaves i at 3, which
        /// equals Count and is reported as a new item.
        /// </summary>
        public void SetBindListItemValue<T>(string ListPropName, string keyId, object Value) where T : new()
        {
            if (Value == null)
            {
                Debug.LogWarning("SetValue : Value is null");
            }
            
            if (WatchFieldList.ContainsKey(ListPropName + Model.PROP_LIST_FIX))
            {
                int ItemKeyId = (int)Value.GetType().GetField(keyId).GetValue(Value);
                List<T> list = (List<T>)(this.GetType().GetField(ListPropName).GetValue(this));

                object OldValue = new object();
                int i = 0;
                for (i = 0; i < list.Count; i++)
                {
                    if ((int)list[i].GetType().GetField(keyId).GetValue(list[i]) == ItemKeyId)
                    {
                        OldValue = (System.Object)( list[i] );
                        break;
                    }
                }
                // When no item has that key, i equals list.Count, which marks a new item
                // and always sends a notice.
                if ( i == list.Count || IsNotEqual(OldValue, Value))
                {
                    BindArgs bindargs = new BindArgs(this, ListPropName + Model.PROP_LIST_FIX, Value, null);
                    bindargs.BindItemIndex = i;
                    NotificationManager.Instance.Notify(UIBind.GetKey(this.ToString(), ListPropName + Model.PROP_LIST_FIX), bindargs);
                }
            }
        }

        /// <summary>
        /// Sends the whole list as the notice value without storing it in the field.
        /// </summary>
        public void SetBindListValue<T>(string ListPropName, List<T> Value) where T : new()
        {
            if (Value == null)
            {
                Debug.LogWarning("SetValue : Value is null");
            }

            if (WatchFieldList.ContainsKey(ListPropName + Model.PROP_LIST_FIX))
            {
                BindArgs bindargs = new BindArgs(this, ListPropName + Model.PROP_LIST_FIX, Value, null);
                NotificationManager.Instance.Notify(UIBind.GetKey(this.ToString(), ListPropName + Model.PROP_LIST_FIX), bindargs);
            }
        }

        /// <summary>
        /// Compares public fields in pairs by index with !=, which compares the field values as
        /// object references.
        /// </summary>
        private bool IsNotEqual(System.Object OldValue, System.Object NewValue)
        {
            FieldInfo[] OldValueFields = OldValue.GetType().GetFields();
            FieldInfo[] NewValueFields = NewValue.GetType().GetFields();

            for (int i = 0; i < OldValueFields.Length; i++)
            {
                if (OldValueFields[i].GetValue(OldValue) != NewValueFields[i].GetValue(NewValue))
                {
                    return true;
                }
            }
            NewValueFields = null;
            OldValueFields = null;
            return false;
        }


    }
}
