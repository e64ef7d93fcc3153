/*
 * A floating stat-change label, loaded from the "Formation/UIPropertyBubbleText" prefab under the
 * given parent. SetData writes a signed value in green or red and plays its position, scale and
 * alpha tweens, moving from fPos to tPos.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
    class UIPropertyTextBubble : UIView
    {

        private UIPlus textUiLabel;
        private TweenScale uiTweenScale;
        private TweenPosition uiTweenPosition;
        private TweenScale uiTweenScale1;
        private TweenAlpha uiTweenAlpha;

        public UIPropertyTextBubble(Transform parent)
            : base()
        {
            Load("Formation/UIPropertyBubbleText", o =>
            {
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            textUiLabel = ViewRoot.GetComponentInChildren<UIPlus>();
            uiTweenScale = ViewRoot.GetComponent<TweenScale>();
            uiTweenPosition = ViewRoot.GetComponent<TweenPosition>();
            uiTweenAlpha = ViewRoot.GetComponent<TweenAlpha>();
            // Starts at the same point HeroPropInfo later passes as fPos.
            ViewRoot.transform.localPosition = new Vector3(-500, -204, 0);
        }

        public void SetData(int plus, Vector3 fPos, Vector3 tPos)
        {
            // Positive values get a plus sign and green. Zero and negatives get red, for example
            // "-30".
            textUiLabel.Text = plus > 0 ? ("+" + plus) : plus.ToString();
            textUiLabel.Color = plus > 0 ? CSS.Styles.STYLE_GREEN_Label : CSS.Styles.STYLE_RED_Label;
            uiTweenPosition.from = fPos;
            uiTweenPosition.to = tPos;
            uiTweenPosition.PlayForward();
            uiTweenScale.PlayForward();
            uiTweenAlpha.PlayForward();

        }

        /// <summary>
        /// Destroys this bubble's root GameObject.
        /// </summary>
        public void DestroyThis()
        {
            Object.Destroy(ViewRoot);
        }
    }

}
