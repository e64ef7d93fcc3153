/*
 * Shows faction war rankings in one window with two tabs, guild and personal, chosen by the
 * FactionWarRankType passed as window data. OnShow switches the visible panel and title and sends
 * CG_GUILD_BATTLE_RANK for that tab. The reply arrives as a GC_GUILD_BATTLE_RANK notification,
 * which fills the matching list and the guild's or player's own summary. The subscription is made
 * once in OnInitComponents and removed in OnDestroy, so replies are handled for the whole life of
 * the window, whether it is shown or hidden.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Message.ModelLocator;

namespace  Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    public class WindowFactionWarRank : UIWindow
    {
        UILabel titleLabel;

        GameObject factionObj; // 战队排行obj
        GameObject personalObj; // 个人排行obj

        UILabel guildTitle;
        UILabel guildValue;
        UILabel guildRankTitle;
        UILabel guildRankValue;
        UILabel guildPrizeTitle;
        UILabel guildPrizeValue;
        UILabel winTimesTitle;
        UILabel winTimesValue;

        UILabel personalRankTitle;
        UILabel personalRankValue;
        UILabel prizeTitle;
        UILabel prizeValue;
        UILabel timesAddTitle;
        UILabel timesAddValue;
        UILabel timesAddTip;

        UIList rankFactionList;
        UIList rankPersonalList;

        public WindowFactionWarRank()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.titleLabel = this.FindChildComponent<UILabel>("Title");
            this.factionObj = this.FindChild("RankFaction");
            this.personalObj = this.FindChild("RankPersonal");

            this.guildTitle = this.FindChildComponent<UILabel>("guildTitle");
            this.guildTitle.text = Lang.GetValue(MoudleName.factionWar, "myGuildName");
            this.guildValue = this.FindChildComponent<UILabel>("guildValue");
            this.guildRankTitle = this.FindChildComponent<UILabel>("guildRankTitle");
            this.guildRankTitle.text = Lang.GetValue(MoudleName.factionWar, "myGuildRank");
            this.guildRankValue = this.FindChildComponent<UILabel>("guildRankValue");
            this.guildPrizeTitle = this.FindChildComponent<UILabel>("guildPrizeTitleLbl");
            this.guildPrizeTitle.text = Lang.GetValue(MoudleName.factionWar, "getResource");
            this.guildPrizeValue = this.FindChildComponent<UILabel>("guildPrizeValueLbl");
            this.winTimesTitle = this.FindChildComponent<UILabel>("winTimesTitle");
            this.winTimesTitle.text = Lang.GetValue(MoudleName.factionWar,"winTimes");
            this.winTimesValue = this.FindChildComponent<UILabel>("winTimesValue");

            this.personalRankTitle = this.FindChildComponent<UILabel>("personalRankTitle");
            this.personalRankTitle.text = Lang.GetValue(MoudleName.rank, "myRank");
            this.personalRankValue = this.FindChildComponent<UILabel>("personalRankValue");
            this.prizeTitle = this.FindChildComponent<UILabel>("prizeTitleLbl");
            this.prizeTitle.text = Lang.GetValue(MoudleName.factionWar, "getResource");
            this.prizeValue = this.FindChildComponent<UILabel>("prizeValueLbl");
            this.timesAddTitle = this.FindChildComponent<UILabel>("timesAddTitle");
            this.timesAddTitle.text = Lang.GetValue(MoudleName.factionWar, "timesReward");
            this.timesAddValue = this.FindChildComponent<UILabel>("timesAddValue");
            this.timesAddTip = this.FindChildComponent<UILabel>("timesAddTip");
            this.timesAddTip.text = Lang.GetValue(MoudleName.factionWar, "timesRewardTip");

            this.rankFactionList = this.FindChildComponent<UIList>("RankFactionList");
            // Each list gets its own row view type: ItemRankGuild for the guild tab and
            // ItemRankPersonal for the personal tab.
            this.rankFactionList.Initialize<ItemRankGuild>(5);
            this.rankPersonalList = this.FindChildComponent<UIList>("RankPersonalList");
            this.rankPersonalList.Initialize<ItemRankPersonal>(5);

            this.AddChildMouseClickEvent("Sprite_Exit", OnClose);

            // The handler stays registered while the window is hidden and is removed only in
            // OnDestroy.
            NotificationManager.Instance.Subscribe("GC_GUILD_BATTLE_RANK", this.GC_GUILD_BATTLE_RANK);
        }

        private void GC_GUILD_BATTLE_RANK(MessageObject msgObj)
        {
            // The payload is a nine-element object array in fixed positions: rank type, rank list,
            // personal rank, personal resources, extra times for the next round, guild name, guild
            // rank, guild resources and guild wins. Every element is cast whatever the rank type,
            // so the sender must fill all nine.
            object[] o = (object[])msgObj.MsgValue;
            int rankType = (int)o[0];
            List<GuildBattleRankInfo> rankInfo = (List<GuildBattleRankInfo>)o[1];
            int myRank = (int)o[2]; // 个人
            int myRes = (int)o[3];  // 个人
            int nextRoundExtroTimes = (int)o[4];
            string guildName = (string)o[5];
            int guildRank = (int)o[6];
            int guildRes = (int)o[7];
            int guildWinTimes = (int)o[8];

            // Type 2 fills the guild list and guild summary and type 1 fills the personal ones;
            // any other value is ignored. The other panel is left untouched, so a tab shows its
            // previous rows until its own reply arrives.
            if (rankType == 2)
            {
                // 战队
                this.rankFactionList.SetDataProvider(rankInfo,true,true);
                this.SetGuildObjDatas(guildName, guildRank, guildRes, guildWinTimes);
            }
            else if(rankType ==1)
            {
                this.rankPersonalList.SetDataProvider(rankInfo,true,true);
                this.SetPersonalObjDatas(myRank, myRes, nextRoundExtroTimes);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Data must be the FactionWarRankType sent by the rank buttons in FactionWarPrepare;
            // it is unboxed through int before the enum cast.
            FactionWarRankType rankType = (FactionWarRankType)(int)this.Data;

            if (rankType == FactionWarRankType.Guild)
            {
                this.titleLabel.text = Lang.GetValue(MoudleName.factionWar, "guildRankBang");
                this.factionObj.SetActive(true);
                this.personalObj.SetActive(false);

                // The request carries the tab's own enum value, and the reply's rankType then
                // selects which panel gets filled.
                GuildbattleCGMessage.CG_GUILD_BATTLE_RANK((int)FactionWarRankType.Guild);

            }
            else if (rankType == FactionWarRankType.Personal)
            {
                this.titleLabel.text =  Lang.GetValue(MoudleName.factionWar, "personalRankBang");
                this.factionObj.SetActive(false);
                this.personalObj.SetActive(true);

                GuildbattleCGMessage.CG_GUILD_BATTLE_RANK((int)FactionWarRankType.Personal);
            }
        }

        private void SetGuildObjDatas(string guildName, int guildRank, int guildRes, int guildWinTimes)
        {
            this.guildValue.text = guildName;
            // A rank of 0 shows the localized weiShangbang text instead of a number, while for
            // example rank 3 shows "3"; the personal rank follows the same rule.
            this.guildRankValue.text = guildRank == 0 ? Lang.GetValue(MoudleName.rank, "weiShangbang") : guildRank.ToString();
            this.guildPrizeValue.text = guildRes.ToString();
            this.winTimesValue.text = guildWinTimes.ToString();
        }

        private void SetPersonalObjDatas(int myRank, int myRes, int nextRoundExtroTimes)
        {
            this.personalRankValue.text = myRank == 0 ? Lang.GetValue(MoudleName.rank, "weiShangbang") : myRank.ToString();
            this.prizeValue.text = myRes.ToString();
            this.timesAddValue.text = nextRoundExtroTimes.ToString();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribing with the same handler that was subscribed stops further rank replies
            // from reaching this window.
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BATTLE_RANK", this.GC_GUILD_BATTLE_RANK);
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

    }
}
