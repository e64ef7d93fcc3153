/*
 * Shows a short-lived floating bubble with a label and an optional sprite on the tip layer, pooled
 * through IPoolWidget. Init builds the NGUI objects the first time and later only reactivates
 * them. setContent then fills, places and animates the bubble. When the rise tween finishes it
 * calls Release, which hides the bubble and hands it back to the pool.
 */
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.World.UI;
using UnityEngine;

namespace Assets.Scripts.Core.World
{
    class CommonBubble : IWidget
    {
        /// <summary>
        /// Duration in seconds of each of the two scale steps: 0.8 to 1.2, then 1.2 back to 1.0.
        /// </summary>
        static readonly float m_fTipScaleTimeLength = 0.3f;
        static readonly Vector3 m_TipInitScale = new Vector3(0.8f, 0.8f, 0.8f);
        static readonly Vector3 m_TipMaxScale = new Vector3(1.2f, 1.2f, 1.2f);
        static readonly Vector3 m_TipNormalScale = new Vector3(1.0f, 1.0f, 1.0f);

        /// <summary>
        /// Starting rectangle of the sprite; setContent calls MakePixelPerfect, which resizes it to
        /// the sprite's own dimensions.
        /// </summary>
        static readonly Vector2 SpriteSize = new Vector2(60, 60);

        GameObject BubbleObject;
        UILabel ContentLabel;
        UISprite ContentSprite;
        /// <summary>
        /// Holds the world target first, then the local position the rise tween starts from.
        /// </summary>
        Vector3 Position;

        /// <summary>
        /// Length in seconds of the rise tween; setContent sets it to 1.
        /// </summary>
        float m_fTipTime = 0.0f;

        public static void ClearAll() 
        {
        }

        public override void Init()
        {
            IsEnable = true;
            // On first use this builds the hierarchy; a pooled instance keeps its objects and is
            // only reactivated.
            if (BubbleObject == null)
            {
              
                GameObject go = LayerManager.Instance.GetLayerContainer(GameLayerType.TipLayer).gameObject;

                BubbleObject = NGUITools.AddChild(go);
                BubbleObject.name = "CommonBubble";

                ContentSprite = NGUITools.AddWidget<UISprite>(BubbleObject);
                ContentSprite.SetRect(0, 0, SpriteSize.x, SpriteSize.y);

                ContentLabel = NGUITools.AddWidget<UILabel>(BubbleObject);
                // ResizeFreely lets the label grow to fit its text instead of clipping or wrapping
                // it.
                ContentLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                ContentLabel.pivot = UIWidget.Pivot.Top;

                

                // The bubble has its own panel so its depth and render queue can be set apart from
                // the rest of the tip layer.
                UIPanel panel = NGUITools.AddMissingComponent<UIPanel>(BubbleObject);
                // The font is assigned in a callback, so it may arrive after setContent has
                // already filled the label.
                AssetsManager.Instance.LoadFont("heigbk", (font) =>
                {
                    ContentLabel.trueTypeFont = font;
                });
         
               
                LayerManager.Instance.AddToLayer(GameLayerType.TipLayer, panel);
                NGUITools.SetLayer(BubbleObject, LayerMask.NameToLayer("TransparentFX"));
       
                // A fixed render queue starting at 8000 orders this panel by that number;
                // TipManager.Alert with isTop uses 9000, which draws after it.
                panel.depth = 200;
                panel.renderQueue = UIPanel.RenderQueue.StartAt;
                panel.startingRenderQueue = 8000;
               
            }
            else
            {
                BubbleObject.SetActive(true);
            }


        }




        /// <summary>
        /// Fills and animates the bubble. The world target is assigned first and localPosition is
        /// read back, so both tweens work in the parent's local space. For example, a target that
        /// maps to local (100, 0, 0) rises to (100, 80, 0) over one second. Meanwhile the scale
        /// goes from 0.8 to 1.2 in 0.3 s, then back to 1.0 through OnFinishedScale.
        /// </summary>
        public void setContent(string content, CSS.Styles style, string spriteName, Vector3 target)
        {
            m_fTipTime = 1.0f;
            ContentLabel.text = content;
          
            ContentLabel.fontSize = 36;
            ContentSprite.spriteName = spriteName;
            ContentSprite.MakePixelPerfect();
            // The sprite is shown only when a sprite name is given.
            ContentSprite.enabled = !string.IsNullOrEmpty(spriteName);
            StyleManager.Singleton.ResetLabelStyle(style, ContentLabel);
            Position = target;
            BubbleObject.transform.position = this.Position;
            BubbleObject.transform.localScale = m_TipInitScale;
            Position = BubbleObject.transform.localPosition;
            TweenPosition tweenPosition = TweenPosition.Begin(BubbleObject, m_fTipTime, Position + Vector3.up * 80);
            TweenScale tweenScale = TweenScale.Begin(BubbleObject, m_fTipScaleTimeLength, m_TipMaxScale);
            tweenPosition.from = Position;
            // A pooled bubble reuses the tween components from earlier runs, so old handlers are
            // removed before being added again; without this, Release and OnFinishedScale would
            // fire more than once per run.
            EventDelegate.Remove(tweenPosition.onFinished, this.Release);
            EventDelegate.Remove(tweenScale.onFinished, this.OnFinishedScale);
            EventDelegate.Add(tweenPosition.onFinished, this.Release);
            EventDelegate.Add(tweenScale.onFinished, this.OnFinishedScale);
            // With a label only, the label is centred at the top; with a sprite only, the sprite
            // is. With both, the label's top-left and the sprite's top-right meet at the origin,
            // so the sprite sits left of the text.
            if (string.IsNullOrEmpty(spriteName))
            {
                ContentLabel.pivot = UIWidget.Pivot.Top;
            } 
            else if(string.IsNullOrEmpty(content))
            {
                ContentSprite.pivot = UIWidget.Pivot.Top;
            } 
            else 
            {
                ContentLabel.pivot = UIWidget.Pivot.TopLeft;
                ContentSprite.pivot = UIWidget.Pivot.TopRight;
            }
            ContentLabel.transform.localPosition = new Vector3(0, 0, -400); 
            ContentSprite.transform.localPosition = new Vector3(0, 0, -400); 
        }

        public void setAtlas(UIAtlas atlas)
        {
            ContentSprite.atlas = atlas;
        }

        /// <summary>
        /// Second scale step, started when the grow step ends, that settles the bubble at normal
        /// size.
        /// </summary>
        private void OnFinishedScale()
        {
            TweenScale tweenScale = TweenScale.Begin(BubbleObject, m_fTipScaleTimeLength, m_TipNormalScale);
        }

        /// <summary>
        /// Ends a bubble's run and is called by the rise tween's finish. Clearing the atlas means a
        /// reused bubble has no atlas until setAtlas is called again.
        /// </summary>
        public override void Release()
        {
            ContentSprite.atlas = null;
            IsEnable = false;
            if (BubbleObject)
                BubbleObject.SetActive(false);
            // The pool keeps this instance for reuse, or calls Destroy if the pool is full or
            // already holds it.
            IPoolWidget<CommonBubble>.ReleaseObj(this);
        }




        /// <summary>
        /// Destroys the NGUI object and nulls the reference, so a later Init builds it afresh.
        /// </summary>
        public override void Destroy()
        {
            IsEnable = false;
            GameObject.Destroy(BubbleObject);
            BubbleObject = null;
        }
    }
}
