/*
 * Describes one data-binding event: the model object, a property name, a value and an optional
 * callback. It also carries two string keys built from them. Key joins the model's ToString text
 * and the property name, and CallbackKey names the callback's target and method. Model creates
 * these both to hand out bindings and to announce changed values.
 */
using Assets.Scripts.Game.World.UI; using Assets.Scripts.Game.Config.App; using System; using System.Collections.Generic; using System.Text; using UnityEngine;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Net
{
    public class BindArgs
    {
        public object ModelClass;
        public object Value;
        public string ClassName = string.Empty;
        public string PropName = string.Empty;
        public string Key = string.Empty;
        public string CallbackKey = string.Empty;
        public int BindItemIndex = 0;
        public object ExtraData = null;
        public Action<BindArgs> CallBack;

        public BindArgs(object ModelClass, string PropName, object Value, Action<BindArgs> CallBack)
        {
            // The class name is the model's ToString text, so two models with the same text share
            // a Key. A null ModelClass throws here.
            string ClassName = ModelClass.ToString();
            this.ModelClass = ModelClass;
            this.ClassName = ClassName;
            this.PropName = PropName;
            this.Value = Value;
            this.CallBack = CallBack;
            this.Key = GetKey(ClassName, PropName);
            // Identifies the callback by its target and method name; a static callback has a null
            // Target, so its declaring type is used instead.
            this.CallbackKey = CallBack != null ? Convert.ToString(CallBack.Target ?? CallBack.Method.DeclaringType) + CallBack.Method.Name : string.Empty;
        }

        /// <summary>
        /// Builds "ClassName:PropName". For example, class "X" and property "gold" give "X:gold".
        /// </summary>
        private string GetKey(string ClassName, string PropName)
        {
            StringBuilder Key = new StringBuilder(ClassName);
            Key.Append(":");
            Key.Append( PropName);
            return Key.ToString();
        }
    }
}
