/*
 * Shows a guild granary window with five granary slots, guild and personal grain, personal merit,
 * guild contribution, the extra-collection purchase offer and the grain-distribution cooldown. On
 * init it binds the child widgets, wraps slots "Parent0" to "Parent4" in ItemGranary objects,
 * wires the buttons and subscribes ten server notifications. Each OnShow sends
 * CG_GUILD_GRANARYINFO, and its GC_GUILD_GRANARYINFO reply fills GrainfieldInfos, the buy count,
 * isEnough and CD before RefreshUI redraws everything and starts the cooldown timer. The other
 * reply handlers patch parts of that shared state. Most of them index GrainfieldInfos, so that
 * reply must arrive first. OnDestroy undoes the subscriptions and the timer.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    /// <summary>
    /// 公会粮仓
    /// </summary>
    public class WindowFactionGranary : UIWindow
    {
        /// <summary>
        /// 窗体标题
        /// </summary>
        private UILabel titleLabel;

        /// <summary>
        /// 公会建筑等级
        /// </summary>
        private SimpleLabel labelLevel;

        /// <summary>
        /// 额外购买提示
        /// </summary>
        private UILabel tipsLabel;

        /// <summary>
        /// 每日领取
        /// </summary>
        private UILabel distributeTipLabel;

        /// <summary>
        /// 每日领取CD
        /// </summary>
        private UILabel CDLabel;

        /// <summary>
        /// 额外购买Btn
        /// </summary>
        private SimpleButton buyButton;

        /// <summary>
        /// 一键领取Btn
        /// </summary>
        private SimpleButton collectButton;

        /// <summary>
        /// 按钮组
        /// </summary>
        private UIGrid btnGrid;

        /// <summary>
        /// 公会军粮
        /// </summary>
        private SimpleLabel factionGranaryLab;

        /// <summary>
        /// 下级升级还需要贡献
        /// </summary>
        private SimpleLabel levelNeedLab;

        /// <summary>
        /// 我的军粮
        /// </summary>
        private SimpleLabel myGranaryLab;

        /// <summary>
        /// 我的公勋
        /// </summary>
        private SimpleLabel myGongxunLab;

        /// <summary>
        /// 购买花费
        /// </summary>
        private SimpleLabel buyCostLabel;

        /// <summary>
        /// 可领取公会总贡献
        /// </summary>
        private SimpleLabel totalFactionLab;

        /// <summary>
        /// 大丰收按钮
        /// </summary>
        private UISprite bigHarvest;

        /// <summary>
        /// 小丰收按钮
        /// </summary>
        private UISprite smallHarvest;

        /// <summary>
        /// 粮仓默认数量是5
        /// </summary>
        private int GranaryCount = 5;

        /// <summary>
        /// 粮仓实体列表
        /// </summary>
        private List<ItemGranary> GranaryList;

        /// <summary>
        /// 粮仓信息
        /// </summary>
        private List<GrainfieldInfo> GrainfieldInfos;

        /// <summary>
        /// 当前购买次数
        /// </summary>
        private int CurrentBuyTimes;

        /// <summary>
        /// 购买花费
        /// </summary>
        private int BuyCostCount;

        /// <summary>
        /// 是否可领取公会军粮
        /// </summary>
        private bool isEnough;

        /// <summary>
        /// 公会领取军粮的CD
        /// </summary>
        private long CD;

        /// <summary>
        /// 公会领取军粮的时钟
        /// </summary>
        private TimerClock CDTimerClock;

        /// <summary>
        /// One fixed id links the TimerManager.Add call in AddDistributeCD to the Remove calls in
        /// OnUpdateCDClock and OnDestroy, so all three act on the same timer entry.
        /// </summary>
        private string CDTimerId = "granary_ditribute_call_clock";

        public WindowFactionGranary()
        {
        }

        /// <summary>
        /// Child lookups go by exact object name, and the labels take their text from the faction
        /// language table. Clicks send requests or open other windows, and the results come back
        /// through the handlers subscribed at the end of this method.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            btnGrid = FindChildComponent<UIGrid>("Grid");
            titleLabel = FindChildComponent<UILabel>("TitleLabel");
            labelLevel = FindChildComponent<SimpleLabel>("SimpleLabel_lv");
            tipsLabel = FindChildComponent<UILabel>("TipsLabel");
            CDLabel = FindChildComponent<UILabel>("CDLabel");
            distributeTipLabel = FindChildComponent<UILabel>("DistributeTipLabel");
            buyButton = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            collectButton = FindChildComponent<SimpleButton>("SimpleButton_Collect");

            buyButton.Label = Lang.GetValue(MoudleName.faction, "buyCollect");
            collectButton.Label = Lang.GetValue(MoudleName.faction, "collectAll");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "granaryTitle");

            //初始化粮仓
            GranaryList = new List<ItemGranary>();

            // Slot i is bound to child "Parent" + i. The handlers assume that GranaryList[i] and
            // GrainfieldInfos[i] describe the same granary, so list order must follow this index.
            for (int i = 0; i < GranaryCount; i++)
            {
                Transform parent = FindChildComponent<Transform>("Parent" + i);
                GranaryList.Add(new ItemGranary(parent));
            }

            factionGranaryLab = FindChildComponent<SimpleLabel>("SimpleLabel_FactionGranary");
            levelNeedLab = FindChildComponent<SimpleLabel>("SimpleLabel_levelNeed");
            myGranaryLab = FindChildComponent<SimpleLabel>("SimpleLabel_MyGranary");
            myGongxunLab = FindChildComponent<SimpleLabel>("SimpleLabel_MyGongxun");
            factionGranaryLab.Title = Lang.GetValue(MoudleName.faction, "factionFood");
            levelNeedLab.Title = Lang.GetValue(MoudleName.faction, "labelLevelUpNeedTitle");
            myGranaryLab.Title = Lang.GetValue(MoudleName.faction, "myFood");
            myGongxunLab.Title = Lang.GetValue(MoudleName.faction, "myGongXun");

            buyCostLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Cost");

            bigHarvest = FindChildComponent<UISprite>("IconButton_BigHarvest");
            smallHarvest = FindChildComponent<UISprite>("IconButton_SmallHarvest");

            totalFactionLab = FindChildComponent<SimpleLabel>("SimpleLabel_TotalFction");
            totalFactionLab.Title = Lang.GetValue(MoudleName.faction, "labelContribTitle");

            // The first five buttons are found by child name, while buy and collect are bound
            // through the SimpleButton objects found above.
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("IconButton_Dispense", OnGranaryDispense);
            AddChildMouseClickEvent("IconButton_Exchange", OnGranaryExchange);
            AddChildMouseClickEvent("IconButton_BigHarvest", OnBigHarvest);
            AddChildMouseClickEvent("IconButton_SmallHarvest", OnSmallHarvest);
            AddMouseClickEvent(buyButton.gameObject, OnBuyCollect);
            AddMouseClickEvent(collectButton.gameObject, OnCollectOnece);

            // Each topic here has a matching UnSubscribe in OnDestroy. A topic added here needs
            // one there too, or the handler stays attached after the window is gone.
            NotificationManager.Instance.Subscribe("GC_GUILD_GRANARYINFO", GC_GUILD_GRANARYINFO);
            NotificationManager.Instance.Subscribe("GC_GUILD_COLLECTION", GC_GUILD_COLLECTION);
            NotificationManager.Instance.Subscribe("GC_GUILD_COLLECTION_ALL", GC_GUILD_COLLECTION_ALL);
            NotificationManager.Instance.Subscribe("GC_GUILD_COLLECTION_BUY", GC_GUILD_COLLECTION_BUY);
            NotificationManager.Instance.Subscribe("GC_GUILD_GIVE_PROVISIONS", GC_GUILD_GIVE_PROVISIONS);
            NotificationManager.Instance.Subscribe("GC_GUILD_BIG_HARVEST", GC_GUILD_BIG_HARVEST);
            NotificationManager.Instance.Subscribe("GC_GUILD_SMALL_HARVEST", GC_GUILD_SMALL_HARVEST);
            NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_COLLECTIONTIMES", GC_UPDATE_GUILD_COLLECTIONTIMES);
            NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_PERSONAL_PROVISIONS", GC_UPDATE_GUILD_PERSONAL_PROVISIONS);
            NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);
        }

        /// <summary>
        /// The payload is only checked for null. The total contribution is read from the guild
        /// model, which must already hold the new value.
        /// </summary>
        private void GC_UPDATE_GUILD_PROP(MessageObject eb)
        {
            if(eb == null)
            {
                return;
            }
            //刷新公会总贡献
            totalFactionLab.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);
        }

        /// <summary>
        /// 公会粮仓信息
        /// </summary>
        /// <param name="msgObj"></param>
        private void GC_GUILD_GRANARYINFO(MessageObject msgObj)
        {
            // Payload layout: guild grain, personal grain, personal merit, slot list, purchases
            // made, isEnough and the cooldown in milliseconds, which AddDistributeCD divides by
            // 1000. The unboxing casts need those exact types and throw InvalidCastException
            // otherwise.
            object[] content = (object[])msgObj.MsgValue;
            //公会军粮
            GuildModelLocator.Singleton.GuildProvisions = (int)content[0];
            //个人军粮
            GuildModelLocator.Singleton.PersonalProvisions = (int)content[1];
            //个人公勋
            GuildModelLocator.Singleton.PersonalHonor = (int)content[2];

            // The previous slot list is emptied and dropped before the message's list becomes the
            // shared state that the other handlers index.
            if (GrainfieldInfos != null) { GrainfieldInfos.Clear(); GrainfieldInfos = null; }
            GrainfieldInfos = (List<GrainfieldInfo>)content[3];

            // The count of purchases already made sets both the remaining-purchase tip and the
            // price of the next purchase.
            CurrentBuyTimes = (int)content[4];
            isEnough = (bool)content[5];
            CD = (long)content[6];

            RefreshUI();
        }

        /// <summary>
        /// 公会粮仓领取收益
        /// </summary>
        /// <param name="msgObj"></param>
        private void GC_GUILD_COLLECTION(MessageObject msgObj)
        {
            // Index 5 is not read. Guild grain and merit at indexes 6 and 7 are written to the
            // model before the result is checked, so they change even when the collection failed.
            object[] content = (object[])msgObj.MsgValue;
            //操作结果
            byte result = (byte)content[0];
            //粮仓信息
            GrainfieldInfo info = (GrainfieldInfo)content[1];
            //错误Tip
            string errorTip = (string)content[2];
            //获取到的军粮
            int food = (int)content[3];
            //获取到的公勋
            int honor = (int)content[4];
            //公会军粮
            GuildModelLocator.Singleton.GuildProvisions = (int)content[6];
            //个人公勋
            GuildModelLocator.Singleton.PersonalHonor = (int)content[7];

            // A result of 1 means success. The slot whose id matches the returned info is
            // animated, redrawn and replaced in the cache. The search stops at the first match,
            // and with no match no slot changes.
            if (result == 1)
            {
                //更新粮仓信息
                for (int i = 0; i < GranaryCount; i++)
                {
                    GrainfieldInfo tempInfo = GrainfieldInfos[i];
                    if (tempInfo.id == info.id)
                    {
                        ItemGranary granary = GranaryList[i];
                        granary.TweenBegin();
                        granary.SetData(info);
                        GrainfieldInfos[i] = info;

                        break;
                    }
                }
                UpdateGranaryProps();

                // The tip is formatted with a fixed 1, then the merit and grain gained.
                string tipMessage = Lang.GetValue(MoudleName.faction, "granaryGetTip", 1, honor, food);
                TipManager.Instance.Bubble(tipMessage, null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
            else
            {
                // On failure only the server's error text is shown, and the slots are left as they
                // were.
                TipManager.Instance.Bubble(errorTip, null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
        }

        /// <summary>
        /// 公会粮仓一键领取
        /// </summary>
        /// <param name="msgObj"></param>
        private void GC_GUILD_COLLECTION_ALL(MessageObject msgObj)
        {
            // The cached list is replaced before the result is checked, so on failure it changes
            // while the slot widgets keep showing the old data.
            object[] content = (object[])msgObj.MsgValue;
            //操作结果
            byte result = (byte)content[0];
            //仓库信息
            GrainfieldInfos = (List<GrainfieldInfo>)content[1];
            //错误Tip
            string errorTip = (string)content[2];
            //获得数量
            int food = (int)content[3];
            int honor = (int)content[4];
            int contrib = (int)content[5];
            //没有贡献了
            List<int> noContribInfos = (List<int>)content[6];
            //公会军粮
            GuildModelLocator.Singleton.GuildProvisions = (int)content[7];
            //个人公勋
            GuildModelLocator.Singleton.PersonalHonor = (int)content[8];

            // On success every slot is animated and redrawn from the new list at the same index,
            // which must hold at least GranaryCount entries.
            if (result == 1)
            {
                //更新粮仓信息
                for (int i = 0; i < GranaryCount; i++)
                {
                    ItemGranary granary = GranaryList[i];
                    granary.TweenBegin();
                    granary.SetData(GrainfieldInfos[i]);
                }
                UpdateGranaryProps();

                #region 领取提示
                // Holds one summary tip plus one tip per entry in the no-contribution list. For
                // example, two entries give three tips, shown at 0, 0.5 and 1.0 seconds.
                string[] tips = new string[noContribInfos.Count + 1];
                int currentIndex = 0;
                // Every delayed call shares this closure and its counter. Each call shows
                // tips[currentIndex] and then advances it, so the tips appear in the order the
                // callbacks fire.
                DelayManager.Callback HideTip = () =>
                {
                    TipManager.Instance.Bubble(tips[currentIndex], null, CSS.Styles.STYLE_GREEN_TIP_Label);
                    currentIndex++;
                };

                // tips[n] is written before its callback is scheduled, so the string is already in
                // place even when the zero delay for n = 0 fires at once.
                for (int n = 0; n < noContribInfos.Count + 1; n++)
                {
                    if (n == 0)
                    {
                        tips[n] = Lang.GetValue(MoudleName.faction, "collectGetTip", food, honor, contrib);
                    }
                    else
                    {
                        // The follow-up tip takes the one-based position n and the matching entry,
                        // noContribInfos[n - 1].
                        tips[n] = Lang.GetValue(MoudleName.faction, "collectGetTip2", n, noContribInfos[n - 1]);
                    }
                    GameUtils.DelayExcute(0.5f * n, HideTip);
                }
                #endregion
            }
            else
            {
                TipManager.Instance.Bubble(errorTip, null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
        }

        /// <summary>
        /// 网路返回获得额外领取次数
        /// </summary>
        /// <param name="msgObj"></param>
        private void GC_GUILD_COLLECTION_BUY(MessageObject msgObj)
        {
            // Payload layout: result, per-slot collection counts, purchases made and a tip.
            // CurrentBuyTimes takes the server value even when the purchase failed.
            object[] content = (object[])msgObj.MsgValue;
            //操作结果
            byte result = (byte)content[0];
            //领取次数记录
            List<int> infos = (List<int>)content[1];
            //已购买次数
            CurrentBuyTimes = (int)content[2];
            //Tip信息
            string tip = (string)content[3];

            if (result == 1)
            {
                //更新粮仓信息
                for (int i = 0; i < GranaryCount; i++)
                {
                    ItemGranary granary = GranaryList[i];
                    // Both the widget and the cached info are updated, so later sums in
                    // OnCollectOnece use the new counts. The list must have at least GranaryCount
                    // entries.
                    granary.UpdateCollectTimes(infos[i]);
                    GrainfieldInfos[i].collectionTimes = infos[i];
                }
                //刷新提示信息
                UpdateBuyTimesTip();
            }
            // The server tip is shown on success and on failure alike.
            TipManager.Instance.Bubble(tip, null, CSS.Styles.STYLE_GREEN_TIP_Label);
        }

        /// <summary>
        /// 分配军粮
        /// </summary>
        /// <param name="msgObj"></param>
        private void GC_GUILD_GIVE_PROVISIONS(MessageObject msgObj)
        {
            // Payload layout: result and tip text.
            object[] content = (object[])msgObj.MsgValue;
            //操作结果
            byte result = (byte)content[0];
            //返回Tip
            string tip = (string)content[1];

            if (result == 1)
            {
                // On success the cooldown restarts from the template's GiveProvisionsCD in hours,
                // converted to milliseconds. For example, 8 hours gives 28,800,000 ms, which
                // AddDistributeCD turns into a 28,800-second timer. Nothing restarts when the
                // template is null.
                GuildTemplate guildTemplate = GuildManager.Singleton.GetGuildTemplate();
                if (guildTemplate != null)
                {
                    CD = guildTemplate.GiveProvisionsCD * 3600 * 1000;
                    AddDistributeCD();
                }
            }
            TipManager.Instance.Bubble(tip, null, CSS.Styles.STYLE_GREEN_TIP_Label);
        }

        /// <summary>
        /// 公会大丰收
        /// </summary>
        /// <param name="msgObj"></param>
        private void GC_GUILD_BIG_HARVEST(MessageObject msgObj)
        {
            // Only the server tip is shown, whatever the result. No window state changes here.
            object[] content = (object[])msgObj.MsgValue;
            //操作结果
            byte result = (byte)content[0];
            //Tip信息
            string tip = (string)content[1];
            //消耗军粮
            int costFood = (int)content[2];

            TipManager.Instance.Bubble(tip, null, CSS.Styles.STYLE_GREEN_TIP_Label);
        }

        /// <summary>
        /// 公会小丰收
        /// </summary>
        /// <param name="msgObj"></param>
        private void GC_GUILD_SMALL_HARVEST(MessageObject msgObj)
        {
            // As with the big harvest reply, only the server tip is shown and no state changes.
            object[] content = (object[])msgObj.MsgValue;
            //操作结果
            byte result = (byte)content[0];
            //Tip信息
            string tip = (string)content[1];
            //消耗军粮
            int costFood = (int)content[2];

            TipManager.Instance.Bubble(tip, null, CSS.Styles.STYLE_GREEN_TIP_Label);
        }

        /// <summary>
        /// BC广播各个粮仓最新的领取次数
        /// </summary>
        /// <param name="msgObj"></param>
        private void GC_UPDATE_GUILD_COLLECTIONTIMES(MessageObject msgObj)
        {
            // The broadcast payload is a bare list of per-slot collection counts, not an object
            // array. Both the widgets and the cached infos are kept in step.
            List<int> infos = (List<int>)msgObj.MsgValue;

            for (int i = 0; i < GranaryCount; i++)
            {
                ItemGranary granary = GranaryList[i];
                granary.UpdateCollectTimes(infos[i]);
                GrainfieldInfos[i].collectionTimes = infos[i];
            }
        }

        /// <summary>
        /// 个人军粮变更
        /// </summary>
        /// <param name="msgObj"></param>
        private void GC_UPDATE_GUILD_PERSONAL_PROVISIONS(MessageObject msgObj)
        {
            // The value shown comes from the guild model, not from the message, so the model must
            // already be updated when this notification fires.
            myGranaryLab.Content = GuildModelLocator.Singleton.PersonalProvisions.ToString();

            UpdateGranaryProps();
        }

        /// <summary>
        /// Data is requested again on every show. Labels and slots stay as they were until the
        /// GC_GUILD_GRANARYINFO reply runs RefreshUI.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            //请求粮仓相关信息
            GuildCGMessage.CG_GUILD_GRANARYINFO();

            //小丰收 (军阶小于等于2时显示)
            if (GuildModelLocator.Singleton.GuildRank <= 2)
            {
                // Only a guild rank of 2 or lower shows the small harvest button.
                smallHarvest.gameObject.SetActive(true);
            }
            else
            {
                smallHarvest.gameObject.SetActive(false);
            }
            //大丰收 (VIP到达指定VIP等级开启)
            if (PlayerModelLocator.Singleton.GetProperty(418) >= GuildManager.Singleton.GetGuildTemplate().BigHarvestNeedVipLv)
            {
                // The big harvest button appears when player property 418 reaches the template's
                // BigHarvestNeedVipLv.
                bigHarvest.gameObject.SetActive(true);
            }
            else
            {
                bigHarvest.gameObject.SetActive(false);
            }

            //刷新格子多寡
            btnGrid.Reposition();
        }

        /// <summary>
        /// Runs on each timer tick. While time remains, the label shows the localized prefix plus
        /// the remaining time. At zero the label is cleared and the handler is detached before the
        /// timer is stopped and removed, so it stops updating.
        /// </summary>
        private void OnUpdateCDClock(float t)
        {
            if (CDTimerClock.LeftTime > 0)
            {
                CDLabel.text = Lang.GetValue(MoudleName.faction, "distributeCD") + CDTimerClock.LeftTimeString;
            }
            else
            {
                CDLabel.text = string.Empty;
                CDTimerClock.OnUpdate -= OnUpdateCDClock;
                CDTimerClock.Stop();
                TimerManager.Instance.Remove(CDTimerId);
            }
        }

        //刷新图表数据
        private void RefreshUI()
        {
            // Shows the granary building level and the contribution needed for the next level,
            // both looked up from the building's current level.
            int level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Granary);
            labelLevel.Content = level.ToString();
            levelNeedLab.Content = GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(FactionBuildingType.Faction_Granary, level).BuildingLevelUpNeedContrib.ToString();
            myGranaryLab.Content = GuildModelLocator.Singleton.PersonalProvisions.ToString();
            totalFactionLab.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);

            //公会粮仓 我的公勋
            UpdateGranaryProps();

            //额外购买次数提示
            UpdateBuyTimesTip();

            //刷新粮仓格子
            for (int i = 0; i < GranaryCount; i++) GranaryList[i].SetData(GrainfieldInfos[i]);

            // isEnough true hides the distribution tip. Otherwise the tip shows the template's
            // AfterJoinedHours, or keeps its old text when the template is null.
            if (isEnough)
            {
                distributeTipLabel.gameObject.SetActive(false);
            }
            else
            {
                distributeTipLabel.gameObject.SetActive(true);
                GuildTemplate guildTemp = GuildManager.Singleton.GetGuildTemplate();
                if (guildTemp != null)
                {
                    distributeTipLabel.text = Lang.GetValue(MoudleName.faction, "distributeGetTip", guildTemp.AfterJoinedHours);
                }
            }

            // The cooldown timer is restarted from the current CD on every refresh.
            AddDistributeCD();
        }

        /// <summary>
        /// 添加分配CD
        /// </summary>
        private void AddDistributeCD()
        {
            // CD is in milliseconds, so 90,000 gives a 90-second timer. The label starts empty and
            // the first tick fills it.
            CDTimerClock = TimerManager.Instance.Add(CDTimerId, CD / 1000.0f, -1, 1, 1000);
            CDLabel.text = string.Empty;

            // The handler is removed before it is added, so it stays attached only once even if
            // the same clock object comes back from an earlier call.
            CDTimerClock.OnUpdate -= OnUpdateCDClock;
            CDTimerClock.OnUpdate += OnUpdateCDClock;
        }

        /// <summary>
        /// 更新粮仓的属性值
        /// </summary>
        private void UpdateGranaryProps()
        {
            // Capacity comes from Param1st of the current level's building effect, parsed as an
            // int; int.Parse throws on non-numeric text. The label shows "current/max", and it
            // keeps its old text if the template is null.
            int level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Granary);
            Template.guild.GuildBuildingLevelUpTemplate levelUpTemplate = GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(FactionBuildingType.Faction_Granary, level);
            if (levelUpTemplate != null)
            {
                int granaryMaxNum = int.Parse(levelUpTemplate.BuildingEffect.Param1st);
                factionGranaryLab.Content = string.Format("{0}/{1}", DataTypeHelper.formatRound(GuildModelLocator.Singleton.GuildProvisions), DataTypeHelper.formatRound(granaryMaxNum));
            }
            //个人公勋
            myGongxunLab.Content = GuildModelLocator.Singleton.PersonalHonor.ToString();
        }

        /// <summary>
        /// 刷新购买额外领取次数提示信息
        /// </summary>
        private void UpdateBuyTimesTip()
        {
            //今日可购买领取次数
            int todayTotalTimes = GuildManager.Singleton.GetGranaryCollectTotalBuyTimes();
            // Remaining purchases are clamped at zero. With 3 allowed and 5 already bought, the
            // tip shows 0 of 3.
            int canBuyTimes = todayTotalTimes - CurrentBuyTimes;
            canBuyTimes = canBuyTimes < 0 ? 0 : canBuyTimes;

            // The next purchase is priced by the number already bought, using the same lookup
            // OnBuyCollect uses, so the displayed cost matches the confirmation.
            tipsLabel.text = Lang.GetValue(MoudleName.faction, "todayCanBuy", canBuyTimes, todayTotalTimes);
            //购买花费
            buyCostLabel.Content = GuildManager.Singleton.GetGranaryBuyCollectionCostByTimes(CurrentBuyTimes).ToString();
        }

        /// <summary>
        /// All ten subscriptions are removed. The timer is stopped only while it is running,
        /// because one that reached zero was already removed in OnUpdateCDClock.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe("GC_GUILD_GRANARYINFO", GC_GUILD_GRANARYINFO);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_COLLECTION", GC_GUILD_COLLECTION);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_COLLECTION_ALL", GC_GUILD_COLLECTION_ALL);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_COLLECTION_BUY", GC_GUILD_COLLECTION_BUY);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_GIVE_PROVISIONS", GC_GUILD_GIVE_PROVISIONS);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BIG_HARVEST", GC_GUILD_BIG_HARVEST);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_SMALL_HARVEST", GC_GUILD_SMALL_HARVEST);
            NotificationManager.Instance.UnSubscribe("GC_UPDATE_GUILD_COLLECTIONTIMES", GC_UPDATE_GUILD_COLLECTIONTIMES);
            NotificationManager.Instance.UnSubscribe("GC_UPDATE_GUILD_PERSONAL_PROVISIONS", GC_UPDATE_GUILD_PERSONAL_PROVISIONS);
            NotificationManager.Instance.UnSubscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);

            if (CDTimerClock != null && CDTimerClock.IsRunning)
            {
                CDTimerClock.OnUpdate -= OnUpdateCDClock;
                CDTimerClock.Stop();
                TimerManager.Instance.Remove(CDTimerId);
            }
        }

        /// <summary>
        /// 分配军粮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGranaryDispense(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_GRANARY_DISTRIBUTE);
        }

        /// <summary>
        /// 军粮兑换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGranaryExchange(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_GRANARY_SHOP);
        }

        /// <summary>
        /// 公会大丰收
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBigHarvest(object sender, System.EventArgs e)
        {
            // Each of these buttons only toggles another window. The harvest replies handled above
            // then arrive through the subscriptions made here.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_GRANARY_HARVEST_BIG);
        }

        /// <summary>
        /// 公会小丰收
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSmallHarvest(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_GRANARY_HARVEST_SMALL);
        }

        /// <summary>
        /// 额外购买
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBuyCollect(object sender, System.EventArgs e)
        {
            // Three checks run in order. If the daily limit is reached, a tip is shown. If gold is
            // short, an alert opens the recharge window only when confirmed. Otherwise a gold
            // confirmation sends CG_GUILD_COLLECTION_BUY, whose reply is handled by
            // GC_GUILD_COLLECTION_BUY.
            int totalTimes = GuildManager.Singleton.GetGranaryCollectTotalBuyTimes();

            if (CurrentBuyTimes >= totalTimes)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "collectBuyTimesNone"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            // The price is looked up by purchases already made. It uses the local count, which
            // changes only through server replies.
            int costGold = GuildManager.Singleton.GetGranaryBuyCollectionCostByTimes(CurrentBuyTimes);
            if (PlayerModelLocator.Singleton.TotalGold < costGold)
            {
                TipManager.Instance.GameAlert(-1,
                              Lang.GetValue(MoudleName.shop, "smYuanbaoShort"),
                             ResourcePath.GetCharHalfBody("npc6"),
                             true,
                             (bool isOk) =>
                             {
                                 if (isOk)
                                 {
                                     WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
                                 }
                             },
                             null,
                             null);

                return;
            }

            GameUtils.CostGoldConfirmDelegate callback = () =>
            {
                GuildCGMessage.CG_GUILD_COLLECTION_BUY();
            };
            string tip = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowGanaryDes"), costGold);
            string title = Lang.GetValue(MoudleName.gamealertConfirm, "windowGanaryTitle");
            GameUtils.CostGoldConfirm(tip, title, callback);
        }

        /// <summary>
        /// 一键领取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCollectOnece(object sender, System.EventArgs e)
        {
            // Remaining collections are summed over every cached slot. When the total is zero or
            // less, a tip is shown and no request is sent. The sum needs GrainfieldInfos to be
            // loaded first.
            int times = 0;
            foreach (var info in GrainfieldInfos) times += info.collectionTimes;
            if (times <= 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "collectTimesNone"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            GuildCGMessage.CG_GUILD_COLLECTION_ALL();
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            // Hiding keeps the window, so its subscriptions and any running cooldown timer stay
            // active until OnDestroy.
            Hide();
        }
    }
}
