/*
 * Loads a texture by resource path into the UITexture on the same GameObject through
 * AssetsManager. Setting Source can blank the current texture first, then starts an asynchronous
 * load. The result is assigned only if the path has not changed again before the callback arrives,
 * and an empty path clears the texture. Snap and IsActive are small helpers for pixel-perfect
 * sizing and activation.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Game.Widget
{
    [RequireComponent(typeof(UITexture))]
    public class Image : MonoBehaviour
    {

        /// <summary>
        /// When true, the old texture is removed as soon as a new path is set, so it is not shown
        /// while the new one loads.
        /// </summary>
        [HideInInspector]
        public bool needReset = true;

        private string mSource;
        private UITexture mTexture;

        public UITexture Texture
        {
            get
            {
                mTexture = mTexture ?? gameObject.GetComponent<UITexture>();
                return mTexture;
            }
        }

        /// <summary>
        /// 资源路径
        /// </summary>
        public string Source
        {
            get
            {
                return mSource;
            }
            set
            {
                mSource = value;
                mTexture = mTexture ?? gameObject.GetComponent<UITexture>();
                if (mTexture != null)
                {
                    if (needReset)
                    {
                        mTexture.mainTexture = null;
                    }
                    if (!string.IsNullOrEmpty(mSource))
                    {
                        // Captures the path of this request: if Source is set to "b" while "a" is
                        // still loading, the late "a" result fails the comparison with mSource and
                        // is dropped.
                        string requested = mSource;
                        Assets.Scripts.Core.Load.AssetsManager.Instance.LoadTexture(mSource, new Action<Texture2D>((Texture2D obj) =>
                        {
                            // A null result leaves the texture as it was, which is empty when
                            // needReset is true.
                            if (obj != null && requested == mSource)
                            {
                                mTexture.mainTexture = obj;
                            }
                        }));
                    }
                    else
                    {
                        mTexture.mainTexture = null;
                    }
                }
            }
        }

        public void Snap()
        {
            mTexture = mTexture ?? gameObject.GetComponent<UITexture>();
            mTexture.MakePixelPerfect();
        }

        /// <summary>
        /// 是否激活
        /// </summary>
        public bool IsActive
        {
            get
            {
                return gameObject.activeInHierarchy;
            }
            set
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(value);
                }
            }
        }
    }
}
