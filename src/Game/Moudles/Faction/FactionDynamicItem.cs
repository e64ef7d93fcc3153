/*
 * A list row for one guild record. It loads its prefab, wraps eleven child objects in content
 * views, and on each data update shows the time, activates only the view for the record's type and
 * passes the record's parameters to that view's SetData. The order of the contents list fixes
 * which view answers to which type, so it must match the index logic in OnData.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class FactionDynamicItem : ListItem
    {
        private UILabel timeLabel;

        private ContentGuanGongDian contentGuanGongDian;
        private ContentJianShe contentJianShe;
        private ContentLevelUp contentLevelUp;
        private ContentJoinIn contentJoinIn;
        private ContentLeave contentLeave;
        private ContentOut contentOut;
        private ContentToLeader contentToLeader;
        private ContentToDeputy contentToDeputy;
        private ContentRecall contentRecall;
        private ContentCourage contentCourage;
        private ContentImpeach contentImpeach;

        /// <summary>
        /// Index i serves record type i + 1 for types 1 to 8. Indices 8, 9 and 10 serve types 10,
        /// 11 and 12 through the overrides in OnData.
        /// </summary>
        private List<UIWindow> contents = new List<UIWindow>();

        public FactionDynamicItem()
            : base()
        {
            // Load builds the view that OnInitComponents then searches for the child objects named
            // below.
            Load("Faction/FactionDynamicItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            timeLabel = FindChildComponent<UILabel>("Label_Time");

            contentGuanGongDian = new ContentGuanGongDian(FindChild("Content_guangongdian"));
            contentJianShe = new ContentJianShe(FindChild("Content_jianshe"));
            contentLevelUp = new ContentLevelUp(FindChild("Content_levelUp"));
            contentJoinIn = new ContentJoinIn(FindChild("Content_factionJoin"));
            contentLeave = new ContentLeave(FindChild("Content_factionLeave"));
            contentOut = new ContentOut(FindChild("Content_digOut"));
            contentToLeader = new ContentToLeader(FindChild("Content_upToLeader"));
            contentToDeputy = new ContentToDeputy(FindChild("Content_upToDeputy"));
            contentRecall = new ContentRecall(FindChild("Content_reCall"));
            contentCourage = new ContentCourage(FindChild("Content_Courage"));
            contentImpeach = new ContentImpeach(FindChild("Content_Impeach"));

            // The order is significant: OnData addresses views by position, so contents[8] must be
            // the recall view, contents[9] courage and contents[10] impeach.
            contents.Add(contentGuanGongDian);
            contents.Add(contentJianShe);
            contents.Add(contentLevelUp);
            contents.Add(contentJoinIn);
            contents.Add(contentLeave);
            contents.Add(contentOut);
            contents.Add(contentToLeader);
            contents.Add(contentToDeputy);
            contents.Add(contentRecall);
            contents.Add(contentCourage);
            contents.Add(contentImpeach);
        }

        protected override void OnData()
        {
            base.OnData();
            // A row whose Data is not a GuildRecordInfo returns early and keeps whatever it showed
            // before.
            GuildRecordInfo info = Data as GuildRecordInfo;
            if(info == null)
            {
                return;
            }

            //显示时间
            timeLabel.text = TimeUtils.GET_Y_M_D_H_M_S(info.createTime);

            //1：关公殿祭祀，2:建设， 3：升级建筑，4：加入，5：退出，6：开除
            //7：转移会长， 8：任命副会长，10：召回佣兵，11：勇气保护， 12：弹劾

            //隐藏所有内容

            for (int i = 0; i < contents.Count; i++)
            {
                // Each pass activates only the view whose index equals the type minus one and
                // hides the others.
                if(info.recordType == i+1)
                {
                    contents[i].ViewRoot.SetActive(true);
                }
                else
                {
                    contents[i].ViewRoot.SetActive(false);
                }
                // These overrides run on every pass, so after the last pass they decide indices 8
                // to 10. For type 11, pass i = 10 first turns contents[10] on by the i + 1 rule;
                // the override in that same pass then turns it off and turns contents[9] on.
                if (info.recordType == 10)
                {
                    contents[8].ViewRoot.SetActive(true);
                    contents[9].ViewRoot.SetActive(false);
                    contents[10].ViewRoot.SetActive(false);
                }

                if (info.recordType == 11)
                {
                    contents[8].ViewRoot.SetActive(false);
                    contents[9].ViewRoot.SetActive(true);
                    contents[10].ViewRoot.SetActive(false);
                }

                if (info.recordType == 12)
                {
                    contents[8].ViewRoot.SetActive(false);
                    contents[9].ViewRoot.SetActive(false);
                    contents[10].ViewRoot.SetActive(true);
                }

            }

            //记录
            switch (info.recordType)
            {
                case 1:
                    contentGuanGongDian.SetData(info.guildRecordParams);
                    break;
                case 2:
                    contentJianShe.SetData(info.guildRecordParams);
                    break;
                case 3:
                    contentLevelUp.SetData(info.guildRecordParams);
                    break;
                case 4:
                    contentJoinIn.SetData(info.guildRecordParams);
                    break;

                case 5:
                    contentLeave.SetData(info.guildRecordParams);
                    break;

                case 6:
                    contentOut.SetData(info.guildRecordParams);
                    break;

                case 7:
                    contentToLeader.SetData(info.guildRecordParams);
                        break;
                        case 8:
                    contentToDeputy.SetData(info.guildRecordParams);
                        break;

                case 10:
                    contentRecall.SetData(info.guildRecordParams);
                        break;

                case 11:
                    contentCourage.SetData(info.guildRecordParams);
                        break;
                case 12:
                    contentImpeach.SetData(info.guildRecordParams);
                        break;
            }
        }
    }
}
