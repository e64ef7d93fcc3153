/*
 * Base for UI render units. Subclasses load their content in OnBuild and report sizes through the
 * Get methods, while this class borrows a pooled target from RenderTextureManager under a
 * per-build name. Enable borrows the target, exposes its texture and calls OnEnable then OnShow;
 * Disable calls OnHide and OnDisable, then returns the target.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    public abstract class UIRenderTextureUnit
    {
        public Texture texture { get; private set; }

        /// <summary>
        /// Shared by all units; each Build takes the next number for the unit's name, e.g.
        /// "uirendertextureunit_0".
        /// </summary>
        public static int counter = 0;

        string name = string.Empty;
        object mData;

        protected Action<UIRenderTextureUnit> OnLoad;

        public object Data
        {
            get { return mData; }
            set
            {
                mData = value;
                OnData();
            }
        }

        public UIRenderTextureUnit()
        {
            texture = null;
        }

        public bool Build(string param, Action<UIRenderTextureUnit> callback)
        {
            name = "uirendertextureunit_" + (counter++);
            OnLoad = callback;
            return OnBuild(param);
        }

        protected abstract bool OnBuild(string param);

        public void Destroy()
        {
            OnDestroy();
        }

        protected abstract void OnDestroy();

        public void Update()
        {
            OnUpdate();
        }

        protected abstract void OnUpdate();

        public void LateUpdate()
        {
            OnLateUpdate();
        }

        protected abstract void OnLateUpdate();

        /// <summary>
        /// 有时候场景切换了 renderTexture会丢失
        /// </summary>
        public virtual void ReLife() {}

        public void Enable()
        {
            // If this name is already registered, Add refuses and Get returns the target held
            // before, so a second Enable keeps the same target.
            RenderTextureManager.Instance.Add(name, GetTexWidth(), GetTexHeight(), GetCameraWidth(), GetCameraHeight());
            RenderTextureUnit unit = RenderTextureManager.Instance.Get(name);
            if (unit != null)
            {
                texture = unit.texture;
            }

            // After Add the name is always registered, so OnEnable receives a target here.
            OnEnable(unit);
            OnShow();
        }

        protected abstract void OnEnable(RenderTextureUnit rt);

        public void Disable()
        {
            OnHide();
            OnDisable();
            // Returns the target to the pool, where its texture can go to another unit, so the
            // reference is cleared.
            RenderTextureManager.Instance.Remove(name);
            texture = null;
        }

        protected abstract void OnDisable();

        public void Show()
        {
            OnShow();
        }

        protected abstract void OnShow();

        public void Hide()
        {
            OnHide();
        }

        protected abstract void OnHide();

        protected abstract int GetTexWidth();

        protected abstract int GetTexHeight();

        protected abstract float GetCameraWidth();

        protected abstract float GetCameraHeight();

        protected virtual void OnData()
        {
        }
    }
}
