/*
 * Fading text tip on the tip layer, pooled through IPoolWidget. Init loads the prefab once through
 * a callback, and setContent fills and positions the tip and starts a one-second fade-in. FadeOut
 * then waits delay seconds and fades over half a second, and Release returns the tip to the pool.
 * setContent uses objects created in the load callback, so that load must have completed first.
 */
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game.World.UI;
using UnityEngine;

namespace Assets.Scripts.Core.World
{
    class CommonTip : IWidget
    {
        UISprite Bg;
        UILabel ContentLabel;
        GameObject TipObject;
        TweenAlpha fadeIn,fadeOut;
        int delay;

        public override void Init()
        {
            IsEnable = true;
            if (TipObject == null)
            {
                AssetsManager.Instance.LoadUiPrefab("Common/CommonTip", (obj) =>
                {
                    TipObject = GameObject.Instantiate(obj) as GameObject;
                    TipObject.transform.parent = LayerManager.Instance.GetLayerContainer(GameLayerType.TipLayer);
                    TipObject.transform.localScale = Vector3.one;
                    TipObject.transform.localPosition = Vector3.one;

                    ContentLabel = TipObject.FindChildComponent<UILabel>("Label_Content");
                    Bg = TipObject.FindChildComponent<UISprite>("Bg");

                    LayerManager.Instance.AddToLayer(GameLayerType.TipLayer, TipObject);
                }, 1);
            }
            else
            {
                TipObject.SetActive(true);
            }
        }

        public void setContent(string content, Vector3 pos, float offsetX, float offsetY,int delay)
        {
            ContentLabel.text = content;
            // The background is 20 pixels taller than the label, so it grows with wrapped text.
            Bg.height = ContentLabel.height + 20;

            TipObject.transform.position = pos + new Vector3(offsetX, offsetY);
            this.delay = delay;

            fadeIn = TweenAlpha.Begin(TipObject, 1f, 1f);
            fadeIn.from = 0;
            fadeIn.to = 1;
            fadeIn.PlayForward();
            EventDelegate.Add(fadeIn.onFinished, FadeOut);
        }

        /// <summary>
        /// Hides the tip without returning it to the pool, destroying the fade-in tween component.
        /// </summary>
        public void Hide()
        {
            IsEnable = false;
            if (fadeIn != null)
                Object.Destroy(fadeIn);
            TipObject.SetActive(false);
        }

        /// <summary>
        /// With TipManager.Tip's default delay of 2, a tip spends 1 s fading in, 2 s fully visible
        /// and 0.5 s fading out.
        /// </summary>
        void FadeOut()
        {
            EventDelegate.Remove(fadeIn.onFinished, FadeOut);
            fadeOut = TweenAlpha.Begin(TipObject, 0.5f, 0f);
            fadeOut.from = 1;
            fadeOut.to = 0;
            fadeOut.delay = delay;
            fadeOut.PlayForward();
            EventDelegate.Add(fadeOut.onFinished, Release);
        }

        public override void Release()
        {
            EventDelegate.Remove(fadeOut.onFinished, Release);
            IsEnable = false;
            TipObject.SetActive(false);
            IPoolWidget<CommonTip>.ReleaseObj(this);
        }




        public override void Destroy()
        {
            IsEnable = false;
            Object.Destroy(TipObject);
            TipObject = null; 
        }
    }
}
