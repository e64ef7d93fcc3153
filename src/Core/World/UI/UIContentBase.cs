/*
 * Wraps one section of a UI under a single root GameObject. It gives subclasses child lookups and
 * click hooks that are scoped to that root. SetActive is the switch for the section and also
 * raises OnShow or OnClose. Lookups go through ComponentTool with the stored root, and clicks are
 * registered through UIView's static AddMouseClickEvent.
 */
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game;
using UnityEngine;

namespace Assets.Scripts.Core.World.UI
{
    public class UIContentBase
    {
        protected GameObject m_ObjRoot;
        
        public UIContentBase(GameObject root)
        {
            if (null != root)
            {
                m_ObjRoot = root;
            }
        }
        
        protected T FindChildComponent<T>(string objName) where T : Component
        {
            return ComponentTool.FindChildComponent<T>(objName, m_ObjRoot);
        }

        protected GameObject FindChild(string objName)
        {
            return ComponentTool.FindChild(objName, m_ObjRoot);
        }

        /// <summary>
        /// FindChild can return null, and AddMouseClickEvent ignores a null object, so a child name
        /// that is not found registers nothing and raises no error.
        /// </summary>
        protected void AddChildMouseClick(string name, System.EventHandler<System.EventArgs> action)
        {
            UIView.AddMouseClickEvent(FindChild(name), action);
        }

        protected void AddChildMouseClick(GameObject obj, System.EventHandler<System.EventArgs> action)
        {
            UIView.AddMouseClickEvent(obj, action);
        }

        public virtual void OnShow(object param = null)
        {
            
        }

        public virtual void OnClose(object param = null)
        {
            
        }

        /// <summary>
        /// The GameObject is toggled before the hook runs, so OnShow and OnClose see the new state.
        /// Both hooks run on every call, even when the state does not change.
        /// </summary>
        public void SetActive(bool status)
        {
            m_ObjRoot.SetActive(status);
            if (status)
            {
                OnShow();
            }
            else
            {
                OnClose();
            }
        }
    }
}
