/*
 * Lists world boss rank bonuses that have not yet been gained and offers a one-key claim button.
 * OnShow filters the cached WorldBossLocator.rankBonusInfo. The GC_WORLD_BOSS_RANK_BONUS handler
 * replaces the list with the message's own data, but only while init is true. OnShow sets init and
 * the close handler clears it. In both paths the claim button is enabled only when at least one
 * entry passes the filter.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Boss.Item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Boss
{
    public class WindowBossAward:UIWindow
    {
        UILabel titleLabel;
        UIList awardList;
        SimpleButton getAwardButton;
        /// <summary>
        /// Gates the notification handler. It is false between init and the first show, and again
        /// after the close button, so messages arriving then are ignored.
        /// </summary>
        bool init;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Title");
            titleLabel.text = Lang.GetValue(MoudleName.worldboss, "awardName");
            awardList = FindChildComponent<UIList>("RankList");
            awardList.Initialize<BossAwardItem>(5);
            getAwardButton = FindChildComponent<SimpleButton>("AwardButton");
            getAwardButton.Label = Lang.GetValue(MoudleName.worldboss, "oneKeyAward");
            AddMouseClickEvent(getAwardButton.gameObject, OnGetAwardHandler);

            AddChildMouseClickEvent("Sprite_Exit", OnCloseHandler);

            init = false;
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_RANK_BONUS", GC_WORLD_BOSS_RANK_BONUS);
        }
        void GC_WORLD_BOSS_RANK_BONUS(MessageObject eb)
        {
            if (!init)
            {
                return;
            }
            // data[0] must be a List<RankBonusMsgInfoData>; any other element type throws
            // InvalidCastException.
            object[] data = (object[])eb.MsgValue;
            List<RankBonusMsgInfoData> rewrdInfos = (List<RankBonusMsgInfoData>)data[0];
            // Rank type 4 rows are kept only for rankIndex 1–3 with gainState 0. Other rows are
            // kept for any rankIndex except int.MaxValue, with gainState 0. Example: type 4 with
            // index 5 is dropped, and type 1 with index 5 and state 0 is kept.
            List<RankBonusMsgInfoData> unGetInfos = rewrdInfos.FindAll(s => s.rankType == 4 ? s.rankIndex <= 3 && s.gainState == 0 :
                                                                        s.rankIndex != int.MaxValue && s.gainState == 0);
            awardList.SetDataProvider(unGetInfos);
            getAwardButton.isEnabled = unGetInfos.Count > 0;
        }
        protected override void OnShow()
        {
            base.OnShow();
            init = true;
            // Must stay the same filter as the one in the notification handler, or the list would
            // change content between show and update.
            List<RankBonusMsgInfoData> unGetInfos = Message.ModelLocator.WorldBossLocator.Instance.rankBonusInfo.FindAll(s => s.rankType == 4 ? s.rankIndex <= 3 && s.gainState == 0 :
                                            s.rankIndex != int.MaxValue && s.gainState == 0);
            awardList.SetDataProvider(unGetInfos);
            getAwardButton.isEnabled = unGetInfos.Count > 0;
        }

        void OnGetAwardHandler(object sender, EventArgs e)
        {
            // Only sends the request. The list changes only when a later GC_WORLD_BOSS_RANK_BONUS
            // message passes the init check.
            WorldbossCGMessage.CG_WORLD_BOSS_GAIN_RANK(0);
        }
        void OnCloseHandler(object sender, EventArgs e)
        {
            init = false;
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_RANK_BONUS", GC_WORLD_BOSS_RANK_BONUS);
        }
    }
}
