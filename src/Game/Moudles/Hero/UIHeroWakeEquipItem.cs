/*
 * One awakening equipment slot for a hero. It shows the cost item's icon, frame and a status text,
 * and opens an item info window in a mode that depends on the slot's state. SetData works out that
 * state from whether the item is worn, owned or composable, and the isLock setter can then
 * override it with a locked look. The slot subscribes to compose-success notifications at init and
 * unsubscribes in OnDestroy, rerunning SetData when the composed id matches its cost id.
 * PlayEffect runs an effect that moves over a given time and then hides itself.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Bag;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    public class UIHeroWakeEquipItem : UIView
    {
        private UISprite bgSprite;
        private Image itemImage;
        private UISprite lockSprite;
        private UIPlus stateLabel;

        private UISprite defultSprite;
        private UISprite addSprite;

        /// <summary>
        /// Values set in SetData: 0 means none held and not composable, 1 means none held but
        /// composable, 2 means held, and 3 means already worn. The isLock setter sets 4, and the
        /// click handler maps each state to an info window mode.
        /// </summary>
        private int state;
        /// <summary>
        /// uuid and index are only passed on to WindowWakeItemInfo and kept so SetData can be rerun
        /// after a compose.
        /// </summary>
        private long uuid;
        private int index;
        private int costId;
        private int wearId;
        private AwakeItemTemplate awakeItemTemplate;

        private UIEffect uiEffect;

        public UIHeroWakeEquipItem(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            bgSprite = FindChildComponent<UISprite>("Sprite_Bg1");
            itemImage = FindChildComponent<Image>("Image_Icon");
            lockSprite = FindChildComponent<UISprite>("Sprite_Lcok");
            stateLabel = FindChildComponent<UIPlus>("Label_State");
            defultSprite = FindChildComponent<UISprite>("Sprite_Defult");
            addSprite = FindChildComponent<UISprite>("Sprite_Add");
            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            AddMouseClickEvent(ViewRoot, OnClickItemHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_COMPOSE_ITEM_SUCC, GC_COMPOSE_ITEM_SUCC);
        }

        #region public fun

        internal void SetData(int costId,int wearId, long uuid, int index)
        {
            this.costId = costId;
            this.wearId = wearId;
            this.uuid = uuid;
            this.index = index;
            // costId must resolve to an awake item template, because its Star and IconId are used
            // directly.
            awakeItemTemplate = ItemManager.Singleton.GetAwakeItemTemplate(costId);
            bgSprite.spriteName = ColorType.GetFrameByStar(awakeItemTemplate.Star);
            itemImage.Source = ResourcePath.GetItemImage(awakeItemTemplate.IconId.ToString());

            int count = ItemManager.Singleton.GetAwakeItemCountByTemplateId(costId);

            // Both overlay sprites are cleared first, so a reused slot never keeps the add or
            // default sprite from an earlier state.
            addSprite.gameObject.SetActive(false);
            defultSprite.gameObject.SetActive(false);

            // The worn check comes before the count check, so a worn item shows as state 3 even
            // when more copies are held.
            if (wearId == costId)
            {
                state = 3;
                stateLabel.Text = string.Empty;
                //设置为逆灰色
                StyleManager.Singleton.SetObjectGray(itemImage.gameObject, false);
                StyleManager.Singleton.SetObjectGray(bgSprite.gameObject, false);
            }
            else if (count <= 0)
            {
                // With none held, the slot becomes state 1 if either a direct or a one-key compose
                // is possible, and state 0 otherwise. Both cases call SetObjectGray with true on
                // the icon and frame.
                bool isCan = HeroAwakeManager.Singleton.IsCanCompose(costId) || HeroAwakeManager.Singleton.IsCanOneKeyCompose(costId);
                if (isCan)
                {
                    state = 1;
                    stateLabel.Text = Lang.GetValue(MoudleName.heroWindow, "wakeCanCompose");
                    stateLabel.Color = CSS.Styles.STYLE_ORANGE_Label;
                    addSprite.gameObject.SetActive(true);
                    addSprite.color = Color.white;
                }
                else
                {
                    state = 0;
                    stateLabel.Text = Lang.GetValue(MoudleName.heroWindow, "wakeNoItem");
                    stateLabel.Color = CSS.Styles.STYLE_WHITE_Label;
                }
                StyleManager.Singleton.SetObjectGray(itemImage.gameObject, true);
                StyleManager.Singleton.SetObjectGray(bgSprite.gameObject, true);
            }
            else
            {
                // A held but unworn item gets green text and a green-tinted add sprite. As in the
                // states with none held, SetObjectGray is called with true.
                state = 2;
                stateLabel.Text = Lang.GetValue(MoudleName.heroWindow, "wakeCanWear");
                stateLabel.Color = CSS.Styles.STYLE_GREEN_Label;
                addSprite.gameObject.SetActive(true);
                addSprite.color = new Color(0.26f, 0.94f, 0.26f, 1.0f);
                StyleManager.Singleton.SetObjectGray(itemImage.gameObject, true);
                StyleManager.Singleton.SetObjectGray(bgSprite.gameObject, true);
            }
            // Passing false only hides the lock sprite and keeps the state set above. Setting
            // isLock to true after this call overrides that state.
            isLock = false;
        }
        #endregion

        #region private fun

        void GC_COMPOSE_ITEM_SUCC(MessageObject eb)
        {
            // The message value is read as a JSON string. An empty value, a missing "id" key, or
            // an id of 0 is ignored.
            string ret = (string)eb.MsgValue;
            if (!String.IsNullOrEmpty(ret))
            {
                Dictionary<string, object> dic = Json.Deserialize(ret) as Dictionary<string, object>;
                int compose_id = dic.ContainsKey("id") ? Convert.ToInt32(dic["id"]) : 0;
                if (compose_id != 0)
                {
                    // Only the slot whose cost id was composed reruns SetData with its stored
                    // arguments, and that rerun also resets isLock to false.
                    if (costId == compose_id)
                    {
                        this.SetData(costId, wearId, uuid, index);
                    }
                }
            }
        }

        #endregion

        #region property

        internal bool isLock
        {
            set
            {
                lockSprite.gameObject.SetActive(value);

                // Locking replaces the look with the default sprite, a 1-star frame and no icon or
                // text. Unlocking only hides the lock sprite, so SetData is what restores the
                // rest.
                if (value)
                {
                    state = 4;
                    defultSprite.gameObject.SetActive(true);
                    bgSprite.spriteName = ColorType.GetFrameByStar(1);
                    itemImage.Source = string.Empty;
                    addSprite.gameObject.SetActive(false);
                    stateLabel.Text = string.Empty;
                }
            }
        }

        #endregion

        #region private property


        /// <summary>
        /// 点击合成书Item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickItemHandler(object sender, System.EventArgs e)
        {
            //未开启
            if (state == 4)
            {
                return;
            }
            // States 2 and 3 open the info window in modes 3 and 0. Every other state except 4,
            // which returns above, uses mode 1.
            if (state == 2)
            {
                WindowWakeItemInfo.ShowInfo(awakeItemTemplate, 3, uuid, index);
            }
            else if (state == 3)
            {
                WindowWakeItemInfo.ShowInfo(awakeItemTemplate, 0, uuid, index);
            }
            else
            {
                WindowWakeItemInfo.ShowInfo(awakeItemTemplate, 1, uuid, index);
            }
        }

        #endregion

        public void PlayEffect(float time)
        {
            // Each call reactivates the effect and moves it back to the slot's origin before
            // loading it, so repeated calls start from the same place.
            uiEffect.IsActive = true;
            uiEffect.Transform.localPosition = Vector3.zero;
            uiEffect.Load("eff_508_wjshengji_gb", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect.SetShaderRenderQueue(4600, false);
            // NGUI's TweenPosition.Begin moves the effect to (-1, -0.1, 0) over time seconds, and
            // the final true means world space. The finish callback hides the effect again.
            TweenPosition tween = TweenPosition.Begin(uiEffect.Transform.gameObject, time, new Vector3(-1f,-0.1f,0), true);
            tween.AddOnFinished(() => { uiEffect.IsActive = false; });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Matches the subscription made in OnInitComponents, so a destroyed slot stops
            // receiving compose notifications.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_COMPOSE_ITEM_SUCC, GC_COMPOSE_ITEM_SUCC);
        }
    }
}
