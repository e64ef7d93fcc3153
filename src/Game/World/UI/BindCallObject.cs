using System;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.World.UI
{
    public class BindCallObject
    {
        public string CallbackKey = string.Empty;

        public bool IsLabel;
        public UILabel Label;
        /// <summary>
        /// The key is the label's instance id, so labels with the same name keep their own keys.
        /// </summary>
        public BindCallObject(UILabel UILabel, Action<BindArgs> CallBack = null)
        {
            this.CallbackKey = UILabel.GetInstanceID().ToString();
            this.Label = UILabel;
            this.CallBack = CallBack;
            this.IsLabel = true;
        }
        public Action<BindArgs> CallBack;
        public BindCallObject(Action<BindArgs> CallBack = null)
        {
            this.IsLabel = false;
            // The key joins the target's ToString and the method name; a static method has a null
            // Target, so its declaring type is used instead.
            this.CallbackKey = (CallBack != null ? ((CallBack.Target != null ? CallBack.Target.ToString() : Convert.ToString(CallBack.Method.DeclaringType)) + CallBack.Method.Name) : string.Empty);
            this.IsLabel = false;
            this.CallBack = CallBack;
        }


    }
}
