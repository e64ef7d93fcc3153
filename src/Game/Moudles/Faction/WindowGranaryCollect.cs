/*
 * Shows one guild granary's level, experience, collections left and the bonuses for this level and
 * the next, lets the player collect from it, and lists recent collections. OnShow reads the
 * granary from the window's Data, fills the panel through RefreshGrainfieldInfo and asks the
 * server for the collection history by granary id. The collect button sends a request only while
 * collections remain. The GC_GUILD_COLLECTION reply replaces GranaryData and, on success, plays a
 * rising fade-out animation and redraws the panel. The history reply is sorted newest first and
 * shown as ItemGranaryCollect rows, each labelled today, yesterday or older.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Common.Widget;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowGranaryCollect : UIWindow
    {
        UILabel titleLabel;
        UILabel descLabel;
        UILabel childTitleLabel;
        UILabel collectTimesLabel;
        UILabel currentTitleLabel;
        UILabel nextTitleLabel;
        SimpleLabel currentLiangCao;
        SimpleLabel currentGongXun;
        SimpleLabel nextLiangCao;
        SimpleLabel nextGongXun;
        UIList collectInfoList;
        UISprite granarySprite;
        SimpleLabel lvLabel;
        UILabel numberLabel;
        UINormalProgressBar progressBar;
        
        TweenAlpha tweenAlpha;
        TweenPosition tweenPosition;
        GameObject tweenObject;
        /// <summary>
        /// Layout position of TweenObject, read once at init; each collect animation moves toward a
        /// point above it.
        /// </summary>
        Vector3 beginPosition;
        SimpleButton collectButton;

        /// <summary>
        /// Granary currently on screen. It is set from Data in OnShow and replaced by every
        /// GC_GUILD_COLLECTION reply; while it is null, OnCollect only shows a tip.
        /// </summary>
        GrainfieldInfo GranaryData;

        public WindowGranaryCollect():base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "collectGranary");
            descLabel = FindChildComponent<UILabel>("Collect_DescLabel");
            descLabel.text = Lang.GetValue(MoudleName.faction,"collectTip");
            childTitleLabel = FindChildComponent<UILabel>("Label_ChildTitle");
            childTitleLabel.text = Lang.GetValue(MoudleName.faction, "collectInfo");
            currentTitleLabel = FindChildComponent<UILabel>("Current_Title");
            currentTitleLabel.text = Lang.GetValue(MoudleName.faction, "collectCurrent");
            nextTitleLabel = FindChildComponent<UILabel>("Next_Title");
            nextTitleLabel.text = Lang.GetValue(MoudleName.faction, "collectNext");
            currentLiangCao = FindChildComponent<SimpleLabel>("Current_LiangCao");
            currentLiangCao.Title = Lang.GetValue(MoudleName.faction, "factionFood");
            currentGongXun = FindChildComponent<SimpleLabel>("Current_GongXun");
            currentGongXun.Title = Lang.GetValue(MoudleName.faction, "selfGongXun");
            nextLiangCao = FindChildComponent<SimpleLabel>("Next_LiangCao");
            nextLiangCao.Title = Lang.GetValue(MoudleName.faction, "factionFood");
            nextGongXun = FindChildComponent<SimpleLabel>("Next_GongXun");
            nextGongXun.Title = Lang.GetValue(MoudleName.faction, "selfGongXun");
            granarySprite = FindChildComponent<UISprite>("Sprite_granary");
            lvLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Lv");
            numberLabel = FindChildComponent<UILabel>("numberLabel");
            progressBar = FindChildComponent<UINormalProgressBar>("ProgressBar");

            tweenObject = FindChild("TweenObject");
            // Read before the object is hidden, and never read again, so TweenBegin always aims 60
            // units above this original spot.
            beginPosition = tweenObject.transform.localPosition;
            tweenObject.SetActive(false);
            collectButton = FindChildComponent<SimpleButton>("SimpleButton_Collect");
            collectButton.Label = Lang.GetValue(MoudleName.faction, "collectV");
            collectTimesLabel = FindChildComponent<UILabel>("Collect_timesLabel");
            collectInfoList = FindChildComponent<UIList>("CollectInfoList");
            collectInfoList.Initialize<ItemGranaryCollect>(3);
            AddMouseClickEvent(collectButton.gameObject, OnCollect);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            // Both server replies arrive through these handlers rather than as return values of
            // the CG calls. They stay registered until the matching UnSubscribe calls in
            // OnDestroy.
            NotificationManager.Instance.Subscribe("GC_GUILD_COLLECTION", GC_GUILD_COLLECTION);
            NotificationManager.Instance.Subscribe("GC_GUILD_GRAINFIELD_COLLECTION_INFO", GC_GUILD_GRAINFIELD_COLLECTION_INFO);
        }

        protected override void OnShow()
        {
            base.OnShow();
            GranaryData = Data as GrainfieldInfo;
            // With no GrainfieldInfo in Data, the window keeps whatever it showed before and sends
            // no history request.
            if (GranaryData == null)
            {
                return;
            }
            RefreshGrainfieldInfo();

            // Sent after the local refresh, so the history list fills in later, when
            // GC_GUILD_GRAINFIELD_COLLECTION_INFO arrives.
            GuildCGMessage.CG_GUILD_GRAINFIELD_COLLECTION_INFO(GranaryData.id);

        }

        private void RefreshGrainfieldInfo()
        {
            numberLabel.text = GranaryData.id.ToString();
            lvLabel.Content = GranaryData.level.ToString();
            // Template for the current level. It is used below without a null check, so a template
            // must exist for every level the server can send.
            GuildGrainfieldConfigTemplate templateData = GuildManager.Singleton.GetGuildGrainfieldConfigTemplatesByLevel(GranaryData.level);
            // Zero or negative remaining collections switch to the empty-granary sprite; any
            // positive count shows the other one.
            if (GranaryData.collectionTimes <= 0)
            {
                granarySprite.spriteName = "granary_none";
            }
            else
            {
                granarySprite.spriteName = "granary_pre";
            }
            // Shows remaining collections against the level's maximum, for example 2 and 5 when
            // collectionTimes is 2 and CollectionTimesMax is 5.
            collectTimesLabel.text = Lang.GetValue(MoudleName.faction, "collectTimesValue", GranaryData.collectionTimes, templateData.CollectionTimesMax);
            progressBar.CurrentValue = GranaryData.exp;
            progressBar.MaxValue = templateData.ExpMax;
            currentLiangCao.Content = templateData.GuildProvisonsBonus.ToString();
            currentGongXun.Content = templateData.PersonalHonorBonus.ToString();
            // Looks up level + 1 to preview the next level's bonuses. A null result means no
            // further level is configured, and both preview fields show dashes instead.
            GuildGrainfieldConfigTemplate nextTemplateData = GuildManager.Singleton.GetGuildGrainfieldConfigTemplatesByLevel(GranaryData.level + 1);
            if (nextTemplateData != null)
            {
                nextLiangCao.Content = nextTemplateData.GuildProvisonsBonus.ToString();
                nextGongXun.Content = nextTemplateData.PersonalHonorBonus.ToString();
            }
            else
            {
                nextLiangCao.Content = "--";
                nextGongXun.Content = "--";
            }
        }
        private void GC_GUILD_COLLECTION(MessageObject msgObj)
        {
            // The payload is an object array: [0] a byte result, [1] the updated GrainfieldInfo,
            // [2] a tip string. The casts throw if the message is packed any other way.
            object[] objValues = (object[])msgObj.MsgValue;
            byte result  = (byte)objValues[0];
            // GranaryData is replaced whatever the result, but the panel is only redrawn when
            // result is 1. On any other result the stored data changes without a redraw.
            GranaryData = (GrainfieldInfo)objValues[1];
            string tips = (string)objValues[2];
            if (result == 1)
            {
                TweenBegin();
                RefreshGrainfieldInfo();
            }
            // The server's tip string is shown for success and failure alike.
            TipManager.Instance.Bubble(tips);
        }

        private void GC_GUILD_GRAINFIELD_COLLECTION_INFO(MessageObject msgObj)
        {
            List<GrainfieldCollectionInfo> infoList = (List<GrainfieldCollectionInfo>)msgObj.MsgValue;
            // Sorts the received list in place with SortByTime, so the newest collection is the
            // first row.
            infoList.Sort(SortByTime);
            collectInfoList.SetDataProvider(infoList);
        }

        /// <summary>
        /// Comparer for List.Sort that orders by time, descending. For times 200 and 100 it returns
        /// -1 for (200, 100), putting 200 first. Equal times return 0; List.Sort is not stable, so
        /// such rows keep no fixed order.
        /// </summary>
        public static int SortByTime(GrainfieldCollectionInfo left, GrainfieldCollectionInfo right)
        {
            long leftValue = left.time;
            long rightValue = right.time;

            if (leftValue > rightValue)
            {
                return -1;
            }
            else if (leftValue < rightValue)
            {
                return 1;
            }
            return 0;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes both subscriptions made in OnInitComponents, so the notification manager no
            // longer calls into a destroyed window.
            NotificationManager.Instance.UnSubscribe("GC_GUILD_COLLECTION", GC_GUILD_COLLECTION);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_GRAINFIELD_COLLECTION_INFO", GC_GUILD_GRAINFIELD_COLLECTION_INFO);
        }

        private void OnCollect(object sender, EventArgs e)
        {
            // Collecting needs a loaded granary with at least one collection left. The count comes
            // from the last OnShow or server reply, and the server's GC_GUILD_COLLECTION reply
            // reports the outcome.
            if (GranaryData != null && GranaryData.collectionTimes > 0)
            {
                GuildCGMessage.CG_GUILD_COLLECTION(GranaryData.id);
            }
            else
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "currentCollectTimesNone"));
            }
        }

        /// <summary>
        /// Shows the floating TweenObject and runs two 1.2-second tweens at once: a move to 60
        /// units above beginPosition and a fade of alpha to 0. OnTweenFinished is hooked to the end
        /// of the alpha tween.
        /// </summary>
        public void TweenBegin()
        {
            tweenObject.SetActive(true);
            tweenPosition = TweenPosition.Begin(tweenObject, 1.2f, beginPosition + Vector3.up * 60);
            tweenAlpha = TweenAlpha.Begin(tweenObject,1.2f,0f);
            EventDelegate.Add(tweenAlpha.onFinished, OnTweenFinished);
        }

        void OnTweenFinished()
        {
            // Unhooks itself first, so the handler added by each TweenBegin call runs once per
            // animation. It then hides the object and resets both tweens to their starting values
            // for the next collection.
            EventDelegate.Remove(tweenAlpha.onFinished, OnTweenFinished);
            tweenObject.SetActive(false);
            tweenAlpha.ResetToBeginning();
            tweenPosition.ResetToBeginning();
        }

        void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }
    }

    /// <summary>
    /// Row for one history entry, built from the Faction/ItemGranaryCollect prefab loaded in the
    /// constructor.
    /// </summary>
    public class ItemGranaryCollect : ListItem
    {
        UILabel titleLabel;
        UILabel descLabel1;
        UILabel descLabel2;
        SimpleLabel rewardLabel;

        public ItemGranaryCollect()
            : base()
        {
            Load("Faction/ItemGranaryCollect");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("TimeLabel");
            descLabel1 = FindChildComponent<UILabel>("Desc_Label1");
            descLabel2 = FindChildComponent<UILabel>("Desc_Label2");
            rewardLabel = FindChildComponent<SimpleLabel>("Label_reward");
        }

        protected override void OnData()
        {
            base.OnData();
            GrainfieldCollectionInfo info = Data as GrainfieldCollectionInfo;
            // Rows given any other data type keep their previous text.
            if (info == null)
            {
                return;
            }
            titleLabel.text = TimeToDays(info.time);
            rewardLabel.Content = info.guildProvisions.ToString();
            descLabel1.text = Lang.GetValue(MoudleName.faction, "collectDesc1",info.name,info.collectionTimes);
            descLabel2.text = Lang.GetValue(MoudleName.faction, "collectDesc2", info.grainfieldexp);
        }

        /// <summary>
        /// Turns a server timestamp into a coarse age label. It compares calendar year, month and
        /// day with the current server time, not the hours that have passed.
        /// </summary>
        string TimeToDays(long time)
        {
            string result = string.Empty;
            DateTime dt = TimeUtils.GET_DATETIME(time);
            int timeYear = dt.Year;
            int timeMonth = dt.Month;
            int timeDay = dt.Day;
            dt = TimeUtils.GET_DATETIME(TimeUtils.GetServerTimeStampNow);
            int nowYear = dt.Year;
            int nowMonth = dt.Month;
            int nowDay = dt.Day;
            // Counts every month as 30 days; the expression reduces to ((nowYear - timeYear) * 12
            // + nowMonth - timeMonth) * 30 + nowDay - timeDay. An entry on day 9 of the same
            // month, read on day 10, gives 1 ("yesterday"). Day 9 of the previous month, read on
            // day 10, gives 31 ("twoDaysAgo").
            int totalDay = ((nowYear - 1 - timeYear) * 12 + 12 + nowMonth - timeMonth) * 30 + nowDay - timeDay;
            // Zero or negative totals map to today; this covers the same day and timestamps ahead
            // of server time. Exactly 1 maps to yesterday, and 2 or more to the two-days-ago
            // label.
            if (totalDay < 1)
            {
                result = Lang.GetValue(MoudleName.faction, "today");
            }
            else if (totalDay >= 1 && totalDay < 2)
            {
                result = Lang.GetValue(MoudleName.faction, "yesterday");
            }
            else
            {
                result = Lang.GetValue(MoudleName.faction, "twoDaysAgo");
            }
            return result;
        }
    }
}
