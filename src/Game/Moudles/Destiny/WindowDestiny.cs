/*
 * Shows the player's chain of destiny templates, grouped into super-star chapters, and lets the
 * player browse the chapters and light the next template. OnShow sends a request and shows a
 * loading state. The GC_DESTINY reply sets currentId; UpdateData then works out the last, current
 * and next templates and fills the attribute labels, and ShowTemplate opens the chapter that holds
 * the next template. Lighting sends an open request, and the success notification plays a sound,
 * runs the chapter effect, refreshes the data and shows gain bubbles. Arrow clicks and horizontal
 * drags call ShowTemplate with a direction, and CreateChapter builds a fresh UIDestinyChapter that
 * slides in while the previous one slides out and is destroyed. UpdateData must run before
 * ShowTemplate, because ShowTemplate reads nextTemplate and currentTemplate.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Destiny;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.UI.Event;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Destiny {
    class WindowDestiny : UIWindow {
        Image bgImage;
        UITexture bg;
        UISprite destinySprite;
        IconButton leftArrow;
        IconButton rightArrow;
        UILabel attackLabel;
        UILabel hpLabel;
        UILabel phyDefLabel;
        UILabel magicDefLabel;
        GameObject canLightObj;
        SimpleButton lightBtn;
        SimpleLabel attrAddLabel;
        UILabel costLabel;
        UILabel costValueLabel;
        UIPlus costValuePlus;
        GameObject noActiveObj;
        GameObject finishObj;
        GameObject templateObj;
        Collider bollCollider;

        /// <summary>
        /// Templates before, at and after currentId, all set by UpdateData. At the end of the chain
        /// nextTemplate is the same object as currentTemplate, and ShowTemplate reads that as the
        /// finished state.
        /// </summary>
        DestinyTemplate lastTemplate;
        DestinyTemplate currentTemplate;
        DestinyTemplate nextTemplate;
        DestinyBaseTemplate baseTemplate;

        /// <summary>
        /// Current template id as sent by the server. While GetDestinyTemplate returns null for it,
        /// UpdateData treats the chain as not started yet.
        /// </summary>
        int currentId = 0;

        /// <summary>
        /// Super-star id of the chapter on screen, plus the ids of its neighbours. -1 means there
        /// is no neighbour on that side, which hides that arrow and makes OnLast or OnNext return
        /// early.
        /// </summary>
        int theCurrentSuperId = 0;
        int theLastSuperId = -1;
        int theNextSuperId = -1;

        /// <summary>
        /// Chapter view now on screen. Each CreateChapter call replaces it and destroys the old
        /// view.
        /// </summary>
        UIDestinyChapter currentChapter;

        protected override void OnInitComponents() {
            base.OnInitComponents();
            bgImage = FindChildComponent<Image>("Image_DestinyBg");
            destinySprite = FindChildComponent<UISprite>("Sprite_DestinyName");
            leftArrow = FindChildComponent<IconButton>("IconButton_LeftArrow");
            rightArrow = FindChildComponent<IconButton>("IconButton_RightArrow");
            attackLabel = FindChildComponent<UILabel>("Label_AttackValue");
            hpLabel = FindChildComponent<UILabel>("Label_HPValue");
            phyDefLabel = FindChildComponent<UILabel>("Label_PhyDefValue");
            magicDefLabel = FindChildComponent<UILabel>("Label_MagicDefValue");
            canLightObj = FindChild("CanLight");
            lightBtn = FindChildComponent<SimpleButton>("SimpleButton_Light");
            attrAddLabel = FindChildComponent<SimpleLabel>("SimpleLabel_AttrAdd");
            costLabel = FindChildComponent<UILabel>("Label_CostTip");
            costValueLabel = FindChildComponent<UILabel>("Label_CostTipValue");
            // The cost value label's UIPlus is kept so ShowTemplate can turn the "owned/needed"
            // text green or red.
            costValuePlus = costValueLabel.GetComponent<UIPlus>();
            noActiveObj = FindChild("NoActive");
            finishObj = FindChild("Finish");
            templateObj = FindChild("Template");
            bollCollider = FindChildComponent<Collider>("Collider");

            lightBtn.Label = Lang.GetValue(MoudleName.destinyWindow, "btnLight");
            attrAddLabel.Title = Lang.GetValue(MoudleName.destinyWindow, "lightTitle");

            AddMouseClickEvent(leftArrow.gameObject, OnLast);
            AddMouseClickEvent(rightArrow.gameObject, OnNext);
            AddMouseClickEvent(lightBtn.gameObject, OnLight);
            IconButton closeBtn = FindChildComponent<IconButton>("IconButton_Close");
            AddMouseClickEvent(closeBtn.gameObject, OnClose);
            AddMouseDragEvent(bollCollider.gameObject, OnDrag);

            NotificationManager.Instance.Subscribe(NotificationType.GC_DESTINY, GC_DESTINY);
            NotificationManager.Instance.Subscribe(NotificationType.GC_DESTINY_OPEN_SUCC, GC_DESTINY_OPEN_SUCC);
            NotificationManager.Instance.Subscribe(NotificationType.GC_DESTINY_CHANGE_TEMPLATE, GC_DESTINY_CHANGE_TEMPLATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_DESTINY_CHOOSE_REWARD, GC_DESTINY_CHOOSE_REWARD);
            NotificationManager.Instance.Subscribe(NotificationType.GC_DESTINY_RECIEVE_SUCC, GC_DESTINY_RECIEVE_SUCC);

            // Registers the light and close buttons, with their handlers, under fixed string keys
            // in UIModelLocator.
            UIModelLocator.Singleton.AddUI(
                "btn_destinylight", 
                new UIPointObject(lightBtn, OnLight, 0.2f));

            UIModelLocator.Singleton.AddUI(
                "btn_destinyclose",
                new UIPointObject(closeBtn.gameObject, OnClose, 0f));

            // All three state panels start hidden; each ShowTemplate call turns exactly one of
            // them back on.
            canLightObj.SetActive(false);
            noActiveObj.SetActive(false);
            finishObj.SetActive(false);
        }

        protected override void OnShow() {
            base.OnShow();
            // Asks the server for the destiny state; the loading overlay stays until GC_DESTINY
            // turns it off.
            DestinyCGMessage.CG_DESTINY();
            SetLoading(true, 5, true, false);
            bgImage.Source = DestinyManager.Singleton.GetDestinyBg;
        }

        void GC_DESTINY(MessageObject eb) {
            SetLoading(false, 5, true, false);
            // The message value is the player's current template id.
            currentId = (int)eb.MsgValue;
            UpdateData();
            // Opens the chapter that holds the next template to light, so the player lands where
            // the next action is.
            ShowTemplate(nextTemplate.SuperStarId);

        }

        void GC_DESTINY_OPEN_SUCC(MessageObject eb) {
            AudioManager.Instance.PlayEffectSound(EffectAudioDefine.AudioEffectSoundType.OnCardlevelup);
            // IsLight stays true while the light effect plays; the delayed callback in ShowEffect
            // resets it to false.
            DestinyManager.Singleton.IsLight = true;
            // ShowEffect runs before currentId and the templates are refreshed, so the effect
            // plays on the chapter built from the old data. Its 0.4 s callback then reads the
            // nextTemplate that UpdateData below has already refreshed.
            ShowEffect();
            currentId = (int)eb.MsgValue;
            RemindFlagManager.Singleton.DestinyCurrentId = currentId;
            RemindFlagManager.Singleton.DestinyFlagChange();
            UpdateData();
            // Runs after UpdateData, so lastTemplate and currentTemplate straddle the step just
            // lit and the bubbles show exactly that step's gain.
            ShowPropertyAddBubble();
        }

        void GC_DESTINY_CHANGE_TEMPLATE(MessageObject eb) {
            int templateId = (int)eb.MsgValue;
            // The template id from the message is passed straight to the star-level success
            // window.
            WindowManager.ToggleView(WindowType.WINDOW_STAR_LEVEL_SUCCESS, templateId);           
        }

        void GC_DESTINY_CHOOSE_REWARD(MessageObject eb) {
            int templateId = (int)eb.MsgValue;
            // The player picks one reward in the selection window, and the chosen index is sent
            // back with the same template id.
            Moudles.Bag.WindowSelectItemReward.Open(templateId, (int index) => {
                DestinyCGMessage.CG_DESTINY_RECIEVE(templateId, index);
            });
        }

        void GC_DESTINY_RECIEVE_SUCC(MessageObject eb) {
        }

        void ShowEffect() {
            currentChapter.ShowCurrentEffect();
            // After the effect's 0.4 s delay, the window moves to the chapter of the refreshed
            // next template, which may be a new chapter if the lit template was the last one in
            // its chapter.
            DelayManager.Callback callback = () => {
                ShowTemplate(nextTemplate.SuperStarId);
                DestinyManager.Singleton.IsLight = false;
            };
            GameUtils.DelayExcute(0.4f, callback);
        }

        void UpdateData() {
            // With no current template, the last template is looked up with id 0 and the next one
            // is the base template's BeginDestinyId. Otherwise both come from the current
            // template's PreId and NextId. For example, currentId 0 with no matching template
            // gives next = BeginDestinyId. A null next means the chain is complete, so next falls
            // back to current.
            baseTemplate = DestinyManager.Singleton.GetDestinyBaseTemplate;
            currentTemplate = DestinyManager.Singleton.GetDestinyTemplate(currentId);
            bool isFirst = currentTemplate == null;
            lastTemplate = DestinyManager.Singleton.GetDestinyTemplate(isFirst ? 0 : currentTemplate.PreId);
            nextTemplate = DestinyManager.Singleton.GetDestinyTemplate(isFirst ? baseTemplate.BeginDestinyId : currentTemplate.NextId);
            bool isLast = nextTemplate == null;
            if (isLast) {
                nextTemplate = currentTemplate;
            }
            //属性值
            Dictionary<int, double> attrDic = DestinyManager.Singleton.GetAddAttrs(currentTemplate);

            // Each of the four labels shows the total bonus for one attribute up to the current
            // template; a key missing from the dictionary counts as 0.
            int key = Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK;
            double value = attrDic.ContainsKey(key) ? attrDic[key] : 0;
            attackLabel.text = PropertiesType.GetAttrValue(key, value, true);

            key = Assets.Scripts.Game.Constant.RoleProperties.HERO_HP;
            value = attrDic.ContainsKey(key) ? attrDic[key] : 0;
            hpLabel.text = PropertiesType.GetAttrValue(key, value, true);

            key = Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE;
            value = attrDic.ContainsKey(key) ? attrDic[key] : 0;
            phyDefLabel.text = PropertiesType.GetAttrValue(key, value, true);

            key = Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE;
            value = attrDic.ContainsKey(key) ? attrDic[key] : 0;
            magicDefLabel.text = PropertiesType.GetAttrValue(key, value, true);
            
        }

        /// <summary>
        /// For each of the four attributes, compares the totals at lastTemplate and currentTemplate
        /// and shows a green bubble only when the value rose. For example, attack 100 before and
        /// 120 now bubbles tip1 with 20, and an equal or lower value shows nothing.
        /// </summary>
        void ShowPropertyAddBubble() {
            Dictionary<int, double> attrDicLast = DestinyManager.Singleton.GetAddAttrs(lastTemplate);
            Dictionary<int, double> attrDicCurrent = DestinyManager.Singleton.GetAddAttrs(currentTemplate);
            int key = Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK;
            double lastValue = attrDicLast.ContainsKey(key) ? attrDicLast[key] : 0;
            double currentValue = attrDicCurrent.ContainsKey(key) ? attrDicCurrent[key] : 0;
            if (currentValue > lastValue) {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.destinyWindow, "tip1", currentValue - lastValue), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }

            key = Assets.Scripts.Game.Constant.RoleProperties.HERO_HP;
            lastValue = attrDicLast.ContainsKey(key) ? attrDicLast[key] : 0;
            currentValue = attrDicCurrent.ContainsKey(key) ? attrDicCurrent[key] : 0;
            if (currentValue > lastValue) {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.destinyWindow, "tip2", currentValue - lastValue), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }

            key = Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE;
            lastValue = attrDicLast.ContainsKey(key) ? attrDicLast[key] : 0;
            currentValue = attrDicCurrent.ContainsKey(key) ? attrDicCurrent[key] : 0;
            if (currentValue > lastValue) {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.destinyWindow, "tip3", currentValue - lastValue), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }

            key = Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE;
            lastValue = attrDicLast.ContainsKey(key) ? attrDicLast[key] : 0;
            currentValue = attrDicCurrent.ContainsKey(key) ? attrDicCurrent[key] : 0;
            if (currentValue > lastValue) {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.destinyWindow, "tip4", currentValue - lastValue), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
        }

        /// <summary>
        /// dirction is 0 for a plain redraw, 1 from OnLast and -1 from OnNext; CreateChapter uses
        /// it to choose the slide. The panel choice compares the chapter shown with the next
        /// template's chapter. With next in chapter 3, viewing chapter 2 shows finished, viewing 4
        /// shows not active, and viewing 3 shows the light panel, unless current equals next (chain
        /// complete), which shows finished.
        /// </summary>
        void ShowTemplate(int SuperId, int dirction = 0) {
            theCurrentSuperId = SuperId;
            destinySprite.spriteName = DestinyManager.Singleton.GetNameByType(SuperId);
            canLightObj.SetActive(false);
            noActiveObj.SetActive(false);
            finishObj.SetActive(false);
            if (SuperId < nextTemplate.SuperStarId) {
                finishObj.SetActive(true);
            } else if (SuperId > nextTemplate.SuperStarId) {
                noActiveObj.SetActive(true);
            } else if (currentTemplate == nextTemplate) {
                finishObj.SetActive(true);
            } else {
                canLightObj.SetActive(true);
                attrAddLabel.Content = nextTemplate.Desc;
                // The cost compares how many of the base template's item the player owns with the
                // next template's CostItem. For example, 7 owned against 10 shows "7/10" in red,
                // and 12 against 10 shows "12/10" in green.
                int hasCount = ItemManager.Singleton.GetItemCountByTemplateId(baseTemplate.ItemId, ItemManager.ItemType.NormalItem);
                costLabel.text = Lang.GetValue(MoudleName.destinyWindow, "textCost");
                costValueLabel.text = string.Format("{0}/{1}", hasCount, nextTemplate.CostItem);
                if (hasCount >= nextTemplate.CostItem) {
                    costValuePlus.Color = CSS.Styles.STYLE_GREEN_TEXT_Label;
                } else {
                    costValuePlus.Color = CSS.Styles.STYLE_RED_TEXT_Label;
                }
            }

            // Neighbouring chapter ids come from DestinyManager, with false for the earlier one
            // and true for the later one. A result of -1 hides that arrow.
            theLastSuperId = DestinyManager.Singleton.GetSuperStarId(SuperId, false);
            theNextSuperId = DestinyManager.Singleton.GetSuperStarId(SuperId, true);
            leftArrow.gameObject.SetActive(theLastSuperId != -1);
            rightArrow.gameObject.SetActive(theNextSuperId != -1);
            CreateChapter(theCurrentSuperId, dirction);
        }

        /// <summary>
        /// Builds a new chapter on every call. With -1 the new chapter starts at x=1280 and tweens
        /// to 0 in 0.2 s while the old one tweens to -1280; with 1 the sides are mirrored. In both
        /// cases the old view is destroyed after 0.3 s, once its 0.2 s tween has ended. With 0 the
        /// new chapter is placed at the origin and the old one is destroyed at once.
        /// </summary>
        void CreateChapter(int SuperId, int dirction = 0) {
            int type = DestinyManager.Singleton.GetTemplateType(SuperId);
            UIDestinyChapter lastChapter = currentChapter;
            currentChapter = new UIDestinyChapter(type);
            currentChapter.SetData(currentId, SuperId);
            currentChapter.Show(templateObj.transform);
            if (dirction == -1) {
                currentChapter.LocalPostion = new Vector3(1280, 0, 0);
                TweenPosition.Begin(currentChapter.ViewRoot, 0.2f, Vector3.zero);
                if (lastChapter != null) {
                    TweenPosition.Begin(lastChapter.ViewRoot, 0.2f, new Vector3(-1280, 0, 0));
                    GameObject.Destroy(lastChapter.ViewRoot, 0.3f);
                }
            } else if (dirction == 1) {
                currentChapter.LocalPostion = new Vector3(-1280, 0, 0);
                TweenPosition.Begin(currentChapter.ViewRoot, 0.2f, Vector3.zero);
                if (lastChapter != null) {
                    TweenPosition.Begin(lastChapter.ViewRoot, 0.2f, new Vector3(1280, 0, 0));
                    GameObject.Destroy(lastChapter.ViewRoot, 0.3f);
                }
            } else {
                currentChapter.LocalPostion = new Vector3(0, 0, 0);
                if (lastChapter != null) {
                    GameObject.Destroy(lastChapter.ViewRoot);
                }
            }

        }

        void OnLight(System.Object sender, System.EventArgs e) {
            // Sends the open request for the next template; the window changes only when
            // GC_DESTINY_OPEN_SUCC arrives.
            DestinyCGMessage.CG_DESTINY_OPEN(nextTemplate.Id);
            DestinyManager.Singleton.InitStar();
        }

        void OnDrag(System.Object sender, System.EventArgs e) {
            // A drag with x delta above 1 pages to the previous chapter, below -1 to the next
            // chapter, and anything between -1 and 1 is ignored.
            DragEvent de = e as DragEvent;
            if (de.mDelta.x > 1) {
                OnLast(sender, e);
            } else if (de.mDelta.x < -1) {
                OnNext(sender, e);
            }
        }

        void OnLast(System.Object sender, System.EventArgs e) {
            if (theLastSuperId == -1) return;
            // Direction 1 makes the earlier chapter enter from the left.
            ShowTemplate(theLastSuperId, 1);
        }

        void OnNext(System.Object sender, System.EventArgs e) {
            if (theNextSuperId == -1) return;
            // Direction -1 makes the later chapter enter from the right.
            ShowTemplate(theNextSuperId, -1);
        }

        void OnClose(System.Object sender, System.EventArgs e) {
            Hide();
        }

        /// <summary>
        /// Removes the five subscriptions made in OnInitComponents.
        /// </summary>
        protected override void OnDestroy() {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_DESTINY, GC_DESTINY);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_DESTINY_OPEN_SUCC, GC_DESTINY_OPEN_SUCC);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_DESTINY_CHANGE_TEMPLATE, GC_DESTINY_CHANGE_TEMPLATE);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_DESTINY_CHOOSE_REWARD, GC_DESTINY_CHOOSE_REWARD);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_DESTINY_RECIEVE_SUCC, GC_DESTINY_RECIEVE_SUCC);
        }
    }
}
