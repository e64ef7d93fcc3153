/*
 * Shows a star leaderboard. OnData takes the rank type, and OnShow requests that ranking with
 * CG_RAID_RANK. RaidRankHandler then fills the recycled list with the returned rows, plus a
 * separate row for the player built from local properties. The loading overlay shown in
 * OnInitComponents is cleared when the reply arrives.
 */
using Assets.Scripts.Game.Constant;
namespace Assets.Scripts.Game.Moudles.Map
{
    using Assets.Scripts.Core.Audio;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Handler;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class WindowStarRanking : UIWindow
    {
        private UIList rankList;
        private Transform selfRankItemParent;
        private UIStarRankItem selfRankItem;
        private int type;
        private UILabel titlelabel;
        public WindowStarRanking()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            rankList = FindChildComponent<UIList>("OtherRankList", null);
            rankList.Initialize<UIStarRankItem>(20);
            selfRankItemParent = FindChildComponent<Transform>("SelfRankParent", null);
            SetLoading(true, 5, true, false);
            titlelabel=FindChildComponent<UILabel>("Title", null);
            titlelabel.text = Lang.GetValue(MoudleName.unique, "starRank");
            AddChildMouseClickEvent("Close", new EventHandler<EventArgs>(OnClose));
            // The subscription lasts until OnDestroy, so replies that arrive while the window is
            // hidden still update it.
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_RANK, new NotificationManager.MsgCallback(RaidRankHandler));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            selfRankItem = null;
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_RANK, new NotificationManager.MsgCallback(RaidRankHandler));
        }

        protected override void OnData()
        {
            base.OnData();
            // Data must be a boxed int; it is sent unchanged as the request type.
            type = (int) Data;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The reply's own type, not this field, decides the title and the star source.
            RaidCGMessage.CG_RAID_RANK(type);
        }

        private void RaidRankHandler(MessageObject eb)
        {
            // Payload layout: index 0 is the rank type as an int, index 1 the ranking rows, and
            // index 2 the player's own rank as an int.
            object[] payload = (object[]) eb.MsgValue;
            List<RaidRankData> datas = (List<RaidRankData>) payload[1];
            int rankType = (int) payload[0];
            rankList.SetDataProvider<RaidRankData>(datas, true, true);
            // The player's row is created once and then reused; its Bg child is switched off so
            // its background sprite is not drawn.
            if (selfRankItem == null)
            {
                selfRankItem = new UIStarRankItem();
                GameUtils.MoveToParent(selfRankItemParent, selfRankItem.ViewRoot.transform);
                selfRankItem.ViewRoot.transform.Find("Bg").gameObject.SetActive(false);
            }
            RaidRankData selfData = new RaidRankData {
                name = PlayerModelLocator.Singleton.GetStringProperty(RoleProperties.CHARACTER_NAME),
                level = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL),
                rank = (int) payload[2]
            };
            // Type 1 uses the character's raid stars, type 2 the top star count from
            // RaidHandler.UniqueInfo, and type 3 the elite stars, with the elite label appended to
            // the title. Any other type sets no star value and leaves the title unchanged.
            switch (rankType)
            {
                case 1:
                    selfData.star = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_RAID_STAR);
                    titlelabel.text = Lang.GetValue(MoudleName.unique, "starRank");
                    break;

                case 2:
                    selfData.star = RaidHandler.UniqueInfo.topStarNum;
                    titlelabel.text = Lang.GetValue(MoudleName.unique, "starRank");
                    break;

                case 3:
                    selfData.star = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ELITE_STAR);
                    titlelabel.text = Lang.GetValue(MoudleName.unique, "starRank") + "【" + Lang.GetValue(MoudleName.raid, "eliteContent") + "】";
                    break;
            }
            // Assigning Data fills the row through UIStarRankItem.OnData, which styles it as the
            // player's row because the name matches.
            selfRankItem.Data = selfData;
            SetLoading(false, 5, true, false);
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
