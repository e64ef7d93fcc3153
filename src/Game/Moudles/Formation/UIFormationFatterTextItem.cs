/*
 * A single fetter name label, loaded from the "Formation/UIFatterTextItem" prefab under the given
 * parent, with a green or dark colour and an optional scale pulse when highlighted.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
    class UIFormationFatterTextItem : UIView
    {
        private UIPlus plus;
        private UILabel fatterLbl;
        private TweenScale tweenScale;

        public UIFormationFatterTextItem(Transform parent) : base()
        {
            Load("Formation/UIFatterTextItem", o =>
            {
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            plus = ViewRoot.GetComponent<UIPlus>();
            fatterLbl = ViewRoot.GetComponent<UILabel>();
            tweenScale = ViewRoot.GetComponent<TweenScale>();
        }

        public void SetText(string str)
        {
            fatterLbl.text = str;
        }

        /// <summary>
        /// Does nothing when the root has no UIPlus. The scale tween restarts from its beginning
        /// only when the entry is both highlighted and flagged for the effect.
        /// </summary>
        public void SetHightLight(bool highLight, bool isChangeEquipOrHero = false)
        {
            if (plus != null)
            {
                plus.Color = highLight ? CSS.Styles.STYLE_GREEN_Label : CSS.Styles.STYLE_LIGHTBLACK_Label;
                if (highLight && isChangeEquipOrHero)
                {
                    tweenScale.enabled = true;
                    tweenScale.ResetToBeginning();
                    tweenScale.PlayForward();
                }
            }
        }
    }
}
