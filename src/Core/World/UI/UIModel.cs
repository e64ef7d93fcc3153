/*
 * Wraps a ModelEntiy for display inside UI. The constructor creates the entity and registers
 * Update as a per-frame action with GameWorld, so the model is ticked every frame until Destroy
 * removes that action. Load is asynchronous through the entity's callback, and SetLocation and
 * PlayAnimation do nothing until model.obj exists.
 */
using Assets.Scripts.Core.World.Scene.Element;
using Assets.Scripts.Game;
using UnityEngine;

namespace Assets.Scripts.Core.World.UI
{
    public class UIModel
    {
        public ModelEntiy model;
        public UIModel(string _name)
        {
            this.model = new ModelEntiy(_name);
            GameWorld.Instance.AddFrameAction(this.Update);
        }

        public void Load(System.Action<GameObject> callBack)
        {
            model.Load(callBack);
        }

        public void Update()
        {
            if (this.model != null)
            {
                this.model.Update();
            }
        }

        public void SetLocation(Transform parent, Vector3 localPosition, Vector3 localScale)
        {
            if (parent == null || model.obj == null)
            {
                return;
            }

            // The model takes the parent's layer, so it is drawn together with the UI it is placed
            // under.
            NGUITools.SetLayer(model.obj, parent.gameObject.layer);
            
            model.obj.transform.parent = parent;
            model.obj.transform.localPosition = localPosition;
            model.obj.transform.localScale = localScale;
            model.obj.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        
        public void PlayAnimation(string name)
        {
            if (model.obj != null)
            {
                // An animation is not started while the model is inactive in the hierarchy.
                if (!model.obj.activeInHierarchy)
                {
                    return;
                }
                model.anim.Play(name, 1);
            }
        }
        
        public void StopAnimation()
        {
            if (model != null && model.anim != null && model.anim.Animation != null)
            {
                model.anim.Animation.Stop();
            }
        }
        
        public void SetColor(Color color)
        {
            if (model != null)
            {
                model.SetTintColor(color);
            }
        }

        public bool Equals(string name)
        {
            return model.name == name;
        }

        public void Destroy()
        {
            model.Destroy();
            // This removes the same delegate that the constructor added. A bound method delegate
            // compares equal for the same target and method, so the per-frame tick stops here.
            GameWorld.Instance.RemoveFrameAction(this.Update);
        }
    }
}
