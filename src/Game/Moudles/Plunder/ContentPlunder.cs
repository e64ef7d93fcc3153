/*
 * Drives the treasure compose panel of the plunder module. SetData fills in the treasure's image,
 * name and type, and lays out up to six fragment slots around it. The compose button sends a
 * generate request when PlunderManager reports that composing is possible. The server's
 * GC_GENERATE_RESULT notification then removes the treasure from PlunderManager, locks the guide
 * stage and plays staggered fragment and shine effects; a coroutine later clears them, re-requests
 * plunder info and unlocks the guide. Separately, a countdown built from buff 1's deadline shows
 * the avoid-battle time in place of the protect button, and it is refreshed by SetData and by buff
 * add and remove notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Message.ModelLocator;
using static CSS;

namespace Assets.Scripts.Game.Moudles.Plunder
{
    /// <summary>
    /// All child views are created in OnInitComponents, which SetData relies on. itemTemplate is
    /// stored by SetData and read later by the compose handler, the detail handler and the effect
    /// methods.
    /// </summary>
    class ContentPlunder : UIWindow
    {
        // Item列表
        private List<UIComposeItem> composeList;
        // 合成物框图
        private Image composeImage;
        // 合成物名字
        private UIPlus composeLabel;
        // 合成物类型
        private UILabel typeLabel;
        // 合成按钮
        private SimpleButton composeBtn;
        // 避战按钮
        private IconButton protectBtn;
        // 避战时间
        private SimpleLabel timeLabel;
        // 合成物
        private GameObject composeObj;
        // 合成物特效
        private UIEffect uiEffect;
        // 碎片间特效
        private UIEffect[] itemEffect = new UIEffect[6];
        // 合成特效
        private UIEffect composeEffect;
		// 当前合成的Item
		private TreasureItemTemplate itemTemplate;

        // 三个碎片显示坐标
        private Vector3[] threePos = {new Vector3(0, 205), new Vector3(230, -70), new Vector3(-230, -70)};
        // 四个碎片显示坐标
        private Vector3[] fourPos = {new Vector3(190, 150), new Vector3(225, -95), new Vector3(-225, -95), new Vector3(-190, 150) };
        // 五个碎片显示坐标
        private Vector3[] fivePos = {new Vector3(0, 205), new Vector3(212, 110), new Vector3(220, -110), new Vector3(-220, -110), new Vector3(-212, 110)};
        // 六个碎片显示坐标
        private Vector3[] sixPos = {new Vector3(180, 160), new Vector3(245, -10), new Vector3(200, -180), new Vector3(-200, -180), new Vector3(-245, -10), new Vector3(-180, 160)};
        // 最多6个碎片
		private int maxCount = 6;

        /// <summary>
        /// Countdown for the avoid-battle time, added to TimerManager under the key
        /// PLUNDER_AVOID_CLOCK; it stays null until a positive remaining time is first seen.
        /// </summary>
        private TimerClock clock;
        public ContentPlunder(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            composeList = new List<UIComposeItem>();

            // Every slot, UIComposeItem0 to UIComposeItem5, is created up front; SetData only
            // shows, moves or hides them. SetIndex registers each slot by its index.
            for (int i = 0; i < maxCount; i++)
            {
                UIComposeItem item = new UIComposeItem(FindChild(string.Format("UIComposeItem{0}", i)));
                item.SetIndex(i);
                composeList.Add(item);
            }

            composeImage = FindChildComponent<Image>("Image_Compose");
            composeLabel = FindChildComponent<UIPlus>("Label_ComposeName");
            typeLabel = FindChildComponent<UILabel>("Label_ComposeType");
            composeBtn = FindChildComponent<SimpleButton>("SimpleButton_Compose");
            protectBtn = FindChildComponent<IconButton>("IconButton_OpenProtect");
            timeLabel = FindChildComponent<SimpleLabel>("SimpleLabel_ProtectTime");

            composeBtn.Label = UI.Lang.GetValue(MoudleName.plunder, "btnCompose");
            timeLabel.Title = UI.Lang.GetValue(MoudleName.plunder, "protectTime");

            composeObj = FindChild("Compose");
            uiEffect = new UIEffect(FindChild("UIEffect").transform);

            // One frame effect per possible fragment, indexed like composeList, and later loaded
            // one by one in PlayComposeEffect.
            for (int i = 0; i < 6; i++)
            {
                string name = string.Format("ItemEffect{0}", i);
                itemEffect[i] = new UIEffect(FindChild(name).transform);
            }

            composeEffect = new UIEffect(FindChild("ComposeEffect").transform);

            AddMouseClickEvent(protectBtn.gameObject, OnOpenProtect);
            AddMouseClickEvent(composeBtn.gameObject, OnCompose);
            AddMouseClickEvent(composeImage.gameObject, OnTreasureDetail);
            // OnDestroy undoes these subscriptions with the same keys. The buff keys concatenate
            // to GC_BUFF_ADD1 and GC_BUFF_REMOVE1, which match buff id 1 read in UpdateAvoidTime.
            NotificationManager.Instance.Subscribe(NotificationType.GC_GENERATE_RESULT, GC_GENERATE_RESULT);
            NotificationManager.Instance.Subscribe("GC_BUFF_ADD" + 1, UpdateAvoidTime);
            NotificationManager.Instance.Subscribe("GC_BUFF_REMOVE" + 1, UpdateAvoidTime);
        }

        public void SetData(TreasureItemTemplate itemTemplate)
        {
            this.itemTemplate = itemTemplate;
            composeImage.Source = ResourcePath.GetItemImage(itemTemplate.IconId.ToString());
            composeLabel.Text = itemTemplate.Name;
            composeLabel.Color = ColorType.GetColorByStar(itemTemplate.Star);
            typeLabel.text = EquipType.GetEquipNameBySubType(itemTemplate.SubType);

            // The glow effect is visible only while the treasure can be composed, and it is loaded
            // and given a fixed render queue only in that case.
            bool canCompose = PlunderManager.Singleton.IsCanCompose(itemTemplate);
            uiEffect.IsActive = canCompose;

            if (canCompose)
            {
                uiEffect.Load("eff_533_duobao", UIEffect.EffectLayerType.UI);
                uiEffect.SetShaderRenderQueue(3500);
            }

            // Caps the count at maxCount so it never indexes past the six slots or the position
            // tables; for example, 8 fragments would show only the first 6.
            int count = itemTemplate.Debris.Count;
            count = count > maxCount ? maxCount : count;

            for (var i = 0; i < maxCount; i ++)
            {
                var item = composeList[i];

                if (i < count)
                {
                    item.IsActive = true;

                    // The layout table is picked by the total shown count, not by i: with 4
                    // fragments, slots 0 to 3 take fourPos[0] to fourPos[3]. Counts below 3 fall
                    // to default and use the first entries of threePos.
                    switch(count)
                    {
                        case 3:
                        default:
                            item.LocalPostion = this.threePos[i];
                            break;
                        case 4:
                            item.LocalPostion = this.fourPos[i];
                            break;
                        case 5:
                            item.LocalPostion = this.fivePos[i];
                            break;
                        case 6:
                            item.LocalPostion = this.sixPos[i];
                            break;
                    }

                    item.SetData(itemTemplate.Debris[i]);
                }
                else
                {
                    item.IsActive = false;
                }
            }

            // Registers the compose button under the key btn_plundercompose, with OnCompose as its
            // action. The extra callback re-checks the current template and hides the plunder list
            // window when it cannot be composed.
            UIModelLocator.Singleton.AddUI("btn_plundercompose", new UIPointObject(composeBtn, OnCompose, 0.2f, false, delegate(object o)
            {
                if (!PlunderManager.Singleton.IsCanCompose(itemTemplate))
                {
                    WindowManager.HideWindow(WindowType.WINDOW_PLUNDER_LIST);
                }
                return;
            }));

            // Refreshes the countdown each time new data is shown, not only on buff notifications.
            UpdateAvoidTime(null);
        }

        /// <summary>
        /// 更新避战时间
        /// </summary>
        /// <param name="eb"></param>
        private void UpdateAvoidTime(MessageObject eb = null)
        {
            // A missing buff counts as zero remaining time, which hides the label and shows the
            // protect button. The difference is treated as milliseconds below.
            BuffMsgData msgData = PlayerModelLocator.Singleton.GetBuffMsgData(1);

            long remainTime = msgData != null ? msgData.deadLine - TimeUtils.GetServerTimeStampNow : 0;

            timeLabel.IsActive = remainTime > 0;
            protectBtn.gameObject.SetActive(remainTime <= 0);

            // Detaches the handlers from the previous clock first, so a repeat call does not leave
            // the old clock also updating this label or firing a stale completion.
            if (clock != null)
            {
                clock.OnUpdate -= new Action<float>(this.OnUpdateHandler);
                clock.OnComplete -= new Action(this.OnCompleteHandler);
            }

            if (remainTime > 0)
            {

                // Converts milliseconds to seconds for the timer; for example, 90000 ms left gives
                // a 90 s countdown. The label is filled at once instead of waiting for the first
                // tick.
                clock = TimerManager.Instance.Add("PLUNDER_AVOID_CLOCK", remainTime * 0.001f, -1, 1, 1000);
                clock.OnUpdate += new Action<float>(this.OnUpdateHandler);
                clock.OnComplete += new Action(this.OnCompleteHandler);
                timeLabel.Content = clock.LeftTimeString;
            }
            else
            {
                // With no time left, the panel goes straight to its finished state: label hidden,
                // protect button shown.
                OnCompleteHandler();
            }
        }

        /// <summary>
        /// 更新Update
        /// </summary>
        /// <param name="obj"></param>
        private void OnUpdateHandler(float obj)
        {
            // Ignores the tick argument and reads the formatted remaining time from the clock.
            timeLabel.Content = clock.LeftTimeString;
        }

        /// <summary>
        /// 更新Complete
        /// </summary>
        private void OnCompleteHandler()
        {
            timeLabel.IsActive = false;
            protectBtn.gameObject.SetActive(true);
        }

        /// <summary>
        /// 合成宝物成功
        /// </summary>
        /// <param name="eb"></param>
        private void GC_GENERATE_RESULT(MessageObject eb)
        {
            // MsgValue carries the composed treasure's template id. The guide stage lock set below
            // is released only at the end of ComposeEffect.
            int templateId = (int)eb.MsgValue;

            TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(templateId);
            PlunderManager.Singleton.Remove(template);

            GuideManager.Singleton.EffectStageLock(true);
            // PlayComposeEffect schedules the visuals through delays, while the coroutine waits
            // for their total length before cleaning up. Both compute the same capped fragment
            // count, so their timings line up.
            PlayComposeEffect(template);
            StartCoroutine(ComposeEffect(template));
        }

        private void PlayComposeEffect(TreasureItemTemplate theItemTemplate)
        {
            // The count comes from the panel's current itemTemplate, capped at six, and sets how
            // many frame effects play.
            int count = itemTemplate.Debris.Count;
            count = count > maxCount ? maxCount : count;

            int index = 0;

            // One shared callback is scheduled count times. Each run loads the effect at the
            // captured index and then advances it, so the calls firing at 0, 0.2 and 0.4 s fill
            // itemEffect[0], [1] and [2] in order.
            DelayManager.Callback callback = () =>
            {
                itemEffect[index].Load("eff_516_bwhc_kuang", UIEffect.EffectLayerType.TransparentFX);
                index++;
            };

            for (int i = 0; i < count; i++)
            {
                GameUtils.DelayExcute(0.2f * i, callback);
            }

            DelayManager.Callback callbackx = () =>
                {
                composeEffect.Load("eff_516_bwhc_junguang", UIEffect.EffectLayerType.TransparentFX);

                GameUtils.DelayExcute(1f, () =>
                {
                    AudioManager.Instance.PlayEffectSound(EffectAudioDefine.AudioEffectSoundType.OnCardlevelup);
                    TipManager.Instance.Bubble(string.Format(UI.Lang.GetValue(MoudleName.plunder, "composeSuccess"), ColorType.GetColorByStar(theItemTemplate.Star, theItemTemplate.Name)), null, Styles.STYLE_WHITE_OUTLINE_BLACK_Label);
                });
            };

            // The shine starts just after the last frame effect, and the sound and success bubble
            // follow one second later. For example, with 6 fragments the frames play from 0 to 1.0
            // s, the shine at 1.2 s and the bubble at 2.2 s.
            GameUtils.DelayExcute(0.2f * count, callbackx);
        }

        private IEnumerator ComposeEffect(TreasureItemTemplate theItemTemplate)
        {
            // The ready glow is hidden as soon as the compose result arrives.
            uiEffect.IsActive = false;

            int count = itemTemplate.Debris.Count;
            count = count > maxCount ? maxCount : count;

            // Waits 0.2 s per fragment plus 1.8 s, which is 3.0 s for six fragments and so later
            // than the bubble at 2.2 s, before clearing every effect slot.
            yield return new WaitForSeconds(0.2f * count + 1.8f);

            for (int i = 0; i < 6; i++)
            {
                itemEffect[i].Clear();
            }

            composeEffect.Clear();

            // 标志下达到过夺宝战斗结果页面
            PlunderManager.Singleton.IsPlunderResult = true;

            // 重新请求夺宝信息
            PlunderCGMessage.CG_REQ_PLUNDER_INFO();

            RemindFlagManager.Singleton.PlunderFlagChange();
            // Unlocks the guide stage that GC_GENERATE_RESULT locked, and only after cleanup and
            // the info request.
            GuideManager.Singleton.EffectStageLock(false);
        }

        /// <summary>
        /// 点击合成宝物
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCompose(object sender, EventArgs e)
        {
            // Re-checks the fragments at click time, not the state seen at SetData. If composing
            // is not possible, no request is sent.
            bool canCompose = PlunderManager.Singleton.IsCanCompose(itemTemplate);

            if (canCompose)
            {
                // 合成宝物请求
                PlunderCGMessage.CG_GENERATE_TREASURE(itemTemplate.Id);
            }
            else
            {
                // 碎片不足
                TipManager.Instance.Bubble(UI.Lang.GetValue(MoudleName.plunder, "composeTip"), null, Styles.STYLE_GREEN_TIP_Label);
            }
        }

        /// <summary>
        /// 打开避战守护界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpenProtect(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_PLUNDER_PROTECT, null);
        }

        private void OnTreasureDetail(object sender, EventArgs e)
        {
            // Clicking the treasure image opens the detail view for the template last passed to
            // SetData.
            TreasureDetailManager.Singleton.OpenTreasureDetail(null, itemTemplate);
        }

        protected override void OnHide()
        {
            base.OnHide();

            // The null checks let hiding run even if the effects were never created.
            for (int i = 0; i < itemEffect.Length; i++)
            {
                if (itemEffect[i] != null)
                {
                    itemEffect[i].Clear();
                }
            }

            if (composeEffect != null)
            {
                composeEffect.Clear();
            }
        }

        #region 处理毁灭操作
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Removes the countdown by the same key it was added with, and drops the three
            // subscriptions made in OnInitComponents so that their notifications no longer reach
            // this panel.
            TimerManager.Instance.Remove("PLUNDER_AVOID_CLOCK");
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GENERATE_RESULT, GC_GENERATE_RESULT);
            NotificationManager.Instance.UnSubscribe("GC_BUFF_ADD" + 1, UpdateAvoidTime);
            NotificationManager.Instance.UnSubscribe("GC_BUFF_REMOVE" + 1, UpdateAvoidTime);

            uiEffect.Clear();
        }
        #endregion
    }
}
