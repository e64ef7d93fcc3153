/*
 * A window layer over UIView that also implements IView. Show stores the data and the open and
 * close callbacks, shows through the base, then runs PostShow: it optionally enables the render
 * texture, calls the open callback, then calls OnShow. Hide mirrors this with base Hide followed
 * by PostHide. The Data setter triggers OnData, so a window receives its data before OnShow. The
 * IView members forward explicitly to the UIView ones.
 */
using System;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.View;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game;

namespace Assets.Scripts.Core.World.UI
{
    public class UIWindow : UIView, IView
    {
        private Action<IView> onOpenCallBack;
        private Action<IView> onCloseCallBack;
        private object mData;
        protected bool IsRenderUIByOnShow = false;
        protected bool IsDisableRenderUIByOnHide = false;

        /// <summary>
        /// Data is stored, with OnData run, and the callbacks are replaced even when no root
        /// exists. In that case nothing is shown and PostShow does not run.
        /// </summary>
        public virtual void Show(UnityEngine.Transform parent = null, object data = null, Action<IView> onOpen = null, Action<IView> onClose = null)
        {
            this.Data = data;
            this.onOpenCallBack = onOpen;
            this.onCloseCallBack = onClose;
            if (this.ViewRoot != null)
            {
                base.Show(parent);
                this.PostShow();
            }
        }        

        /// <summary>
        /// Panels get consecutive depths in the order GetComponentsInChildren returns them,
        /// inactive ones included. A depth of 10 with three panels gives 10, 11 and 12.
        /// </summary>
        public void SetLayer(int depth)
        {
            UIPanel[] panels = this.ViewRoot.GetComponentsInChildren<UIPanel>(true);
            if (panels.Length > 0)
            {
                int panelDepth = depth;
                for (int j = 0; j < panels.Length; j++)
                {
                    panels[j].depth = panelDepth;
                    panelDepth++;
                }
            }
        }

        public void SetLoading(bool isShow, int timeout = 5, bool isCloseWindow = true, bool isShowNetWorkTip = false)
        {
            if (isShow)
            {
                // When the wait times out, the waiting display is removed and, if isCloseWindow is
                // set, the window hides. isShowNetWorkTip only has an effect together with
                // isCloseWindow.
                SceneManager.Instance.ShowWaiting(timeout,(arg) => {
                    SceneManager.Instance.HideWaiting();
                    if (isCloseWindow)
                    {
                        Hide();

                        if (isShowNetWorkTip)
                        {
                            NotificationManager.Instance.Notify("PINGSTATUS");
                        }
                    }
                });
            }
            else
            {
                SceneManager.Instance.HideWaiting();
            }
        }

        /// <summary>
        /// PostHide runs on every call, so calling Hide twice calls the close callback and OnHide
        /// twice.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            this.PostHide();
        }

        public virtual void Update()
        {
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void OnData()
        {
        }

        public object Data
        {
            get { return this.mData; }
            set
            {
                this.mData = value;
                this.OnData();
            }
        }
        public int ID { get; set; }
        private void PostShow()
        {
            if (IsRenderUIByOnShow)
            {
                RenderTextureManager.Instance.SetActive(true);
            }
            if (this.onOpenCallBack != null)
            {
                this.onOpenCallBack(this);
            }
            this.OnShow();
        }

        private void PostHide()
        {
            if (IsDisableRenderUIByOnHide)
            {
                RenderTextureManager.Instance.SetActive(false);
            }
            if (this.onCloseCallBack != null)
            {
                this.onCloseCallBack(this);
            }
            this.OnHide();
        }

        #region IView implementation
        void IView.Load(string prefabName, Action<UnityEngine.GameObject> callBack)
        {
            this.Load(prefabName, callBack);
        }

        void IView.Destroy()
        {
            this.Destroy();
        }

        bool IView.IsLoaded
        {
            get { return this.IsLoaded; }
        }

        GameLayerType IView.Layer
        {
            get { return this.Layer; }
            set { this.Layer = value; }
        }
        #endregion
    }
}
