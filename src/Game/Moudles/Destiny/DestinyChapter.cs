/*
 * Destiny chapter view. UIDestinyChapter loads a temple prefab chosen by type, wraps five ball
 * children as UIDestinyItem, and SetData gives each item a DestinyTemplate from the chapter list
 * in order. Each item greys itself out unless its id is at or below the current id. The item whose
 * PreId equals the current id calls back into the chapter, which moves the select sprite and
 * effect onto it. Every item owns a DestinyTip that pops up with a scale tween when clicked and
 * hides itself after four seconds.
 */
namespace Assets.Scripts.Game.Moudles.Destiny
{
    using Assets.Scripts.Core.World.RenderUI;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Template.Destiny;
    using Assets.Scripts.Game.UI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    internal class UIDestinyChapter : UIView
    {
        private List<UIDestinyItem> itemList;
        private UISprite selectSprite;
        private UIEffect uiEffect;

        public UIDestinyChapter(int type)
        {
            Load("Destiny/Destiny_Temple" + type, null);
        }
		
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemList = new List<UIDestinyItem>();
            // Items bind to children named BollItem0 to BollItem4, so the chapter prefab must
            // contain all five.
            for (int i = 0; i < 5; i++)
            {
                UIDestinyItem item = new UIDestinyItem(FindChild("BollItem" + i, null));
                itemList.Add(item);
            }
            selectSprite = this.FindChildComponent<UISprite>("Sprite_Select", null);
            uiEffect = new UIEffect(FindChild("UIEffect", null).transform);
        }

        public void SetData(int CurrentId, int SuperId)
        {
            // Hidden first, so the marker shows only if some item is next in line. Templates after
            // the fifth are skipped.
            selectSprite.gameObject.SetActive(false);
            List<DestinyTemplate> list = DestinyManager.Singleton.GetDestinyList(SuperId);
            int index = 0;
            int count = itemList.Count;
            foreach (DestinyTemplate destiny in list)
            {
                if (index < count)
                {
                    UIDestinyItem item = itemList[index];
                    item.SetData(CurrentId, destiny, new Action<GameObject>(ShowSelectEffect));
                }
                index++;
            }
        }

        /// <summary>
        /// Moves the select sprite and the effect anchor to the given item's world position; the
        /// effect itself is loaded only by ShowCurrentEffect.
        /// </summary>
        private void ShowSelectEffect(GameObject obj)
        {
            selectSprite.gameObject.SetActive(true);
            selectSprite.transform.position = obj.transform.position;
            uiEffect.Transform.position = obj.transform.position;
        }
        public void ShowCurrentEffect()
        {
            uiEffect.Load("eff_521_tianming", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            uiEffect.Clear();
        }
    }


    internal class UIDestinyItem : UIView
    {
        private UISprite bollSprite;
        private UISprite selectSprite;
        private DestinyTip tip;
        private DestinyTemplate destinyTemplate;
        public UIDestinyItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            bollSprite = this.FindChildComponent<UISprite>("Sprite_Boll", null);
            tip = new DestinyTip();
            tip.Show(base.ViewRoot.transform);
            tip.LocalPostion = new Vector3(10f, 85, 0);
            NGUITools.AddWidgetCollider(base.ViewRoot);
            AddMouseClickEvent(base.ViewRoot, OnClickInfo);
        }


        public void SetData(int CurrentId, DestinyTemplate template, Action<GameObject> OnShowSelectEffect)
        {
            destinyTemplate = template;
            bollSprite.spriteName = DestinyManager.Singleton.GetDestinyByType(template.SuperStarId);
            // With CurrentId 3, templates with ids up to 3 are lit, and the one whose PreId is 3
            // is marked as the next to select.
            bool isLight = template.Id <= CurrentId;
            bool isSelect = template.PreId == CurrentId;

            StyleManager.Singleton.SetObjectGray(base.ViewRoot, !isLight);
            if (isSelect && OnShowSelectEffect != null)
            {

                OnShowSelectEffect(ViewRoot);
            }
            bool isEnd = DestinyManager.Singleton.IsChapterEnd(template);
            // While DestinyManager reports IsLight, tips stay hidden; otherwise a tip shows only
            // on a chapter's end item.
            if (DestinyManager.Singleton.IsLight)
            {
                tip.IsActive = false;
            }
            else
            {
                tip.IsActive = isEnd;
            }
            tip.Text = destinyTemplate.Desc;
        }

        /// <summary>
        /// Grey, unlit items respond too, because the collider is added to every item root.
        /// </summary>
        private void OnClickInfo(object sender, EventArgs e)
        {
            tip.IsActive = true;
            tip.Text = destinyTemplate.Desc;
            tip.Play();
        }
    }

    internal class DestinyTip : UIView
    {
        private UILabel activeAttrLabel;
        private TweenScale tweenScale;
        public DestinyTip()
        {
            base.Load("Destiny/Destiny_Tip", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            activeAttrLabel = this.FindChildComponent<UILabel>("Label_ActiveAtrr", null);
            tweenScale = ViewRoot.GetComponent<TweenScale>();
        }

        public string Text
        {
            set
            {
                activeAttrLabel.text = value;
            }
        }

        /// <summary>
        /// The tween restarts from its beginning, so repeated clicks replay it. Each call also
        /// starts its own four-second hide coroutine.
        /// </summary>
        public void Play()
        {
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
            StartCoroutine(PlayerComplete());
        }

        private IEnumerator PlayerComplete()
        {
            yield return new WaitForSeconds(4f);
            IsActive = false;
        }
    }
}
