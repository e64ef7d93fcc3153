/*
 * Shows a guild's member list and its join-applicant list as two tabs of one window, and keeps
 * both in step with server replies. Changing tab, on show or through the toggle group, shows one
 * panel and sends a request for that tab's list. The reply arrives as a notification whose handler
 * stores the list in MemberDatas or ApplyDatas and rebinds the matching UIList. Replies for
 * accept, reject, reject-all, kick, sort, quit, leader transfer, rank level-up and impeach then
 * edit those stored lists in place, or ask the server for a fresh member list. Handlers are
 * subscribed during component setup and removed on destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Message;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionMembers: UIWindow
    {

        private UILabel titleLabel;
        private ToggleGroup menuGroup;
        private GameObject memberObj;
        private GameObject verifyObj;

        private UIList memberList;
        private UIList verifyList;

        private SimpleButton sortButton;
        private SimpleButton refuseButton;
        /// <summary>
        /// Taken in hierarchy order from the toggle group: index 0 is the member tab and index 1
        /// the applicant tab, matching SelectIndex 0 and 1 in OnMenuChanged.
        /// </summary>
        private SimpleButton[] menuBtns;

        /// <summary>
        /// Reminder sprite that SetVerifyFlagState shows or hides; it starts hidden.
        /// </summary>
        private UISprite verifyFlag;

        /// <summary>
        /// Member list from the latest GC_GUILD_MEMBER_LIST reply, sorted with
        /// GuildManager.FactionMemebersListCompare; kick replies remove entries from it directly.
        /// </summary>
        private List<GuildMemberData> MemberDatas;
        /// <summary>
        /// Applicant list from the latest applicant list reply; the accept, reject, reject-all and
        /// sort replies edit and rebind this list.
        /// </summary>
        private List<GuildApplicantData> ApplyDatas;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = this.FindChildComponent<UILabel>("title_label");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "memberManage");

            menuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup");
            // OnMenuChanged both swaps the panels and sends a list request, so every tab change
            // makes a server round trip.
            menuGroup.OnChange += OnMenuChanged;
            menuBtns = menuGroup.GetComponentsInChildren<SimpleButton>();
            menuBtns[0].Label = Lang.GetValue(MoudleName.faction, "factionMemberbtn");
            menuBtns[1].Label = Lang.GetValue(MoudleName.faction, "factionMemberApplyBtn");

            memberObj = FindChild("MemberListObj");
            verifyObj = FindChild("VerifyListObj");

            memberList = this.FindChildComponent<UIList>("MemberList");
            memberList.Initialize<FactionMemberItem>(8);

            verifyList = this.FindChildComponent<UIList>("VerifyList");
            verifyList.Initialize<FactionVertifyItem>(8);

            refuseButton = this.FindChildComponent<SimpleButton>("Btn_refuse");
            refuseButton.Label = Lang.GetValue(MoudleName.faction, "refuseAll");

            sortButton = this.FindChildComponent<SimpleButton>("Btn_sort");
            sortButton.Label = Lang.GetValue(MoudleName.faction, "sortByTime");

            verifyFlag = this.FindChildComponent<UISprite>("verifyRemindFlag");
            verifyFlag.gameObject.SetActive(false);

            UIView.AddMouseClickEvent(refuseButton.gameObject, OnRefuseAll);
            UIView.AddMouseClickEvent(sortButton.gameObject, OnSortByTime);

            AddChildMouseClickEvent("CloseBtn", OnClose);

            // Each subscription here is paired with an UnSubscribe in OnDestroy using the same
            // handler, so a new message must be added in both places.
            NotificationManager.Instance.Subscribe("GC_GUILD_MEMBER_LIST", GC_GUILD_MEMBER_LIST);
            NotificationManager.Instance.Subscribe("GC_GUILD_APPLICANT_LIST", GC_GUILD_APPLY_LIST);
            NotificationManager.Instance.Subscribe("GC_GUILD_APPLY_JOIN", GC_GUILD_APPLY_JOIN);
            NotificationManager.Instance.Subscribe("GC_GUILD_REJECT_JOIN", GC_GUILD_REJECT_JOIN);
            NotificationManager.Instance.Subscribe("GC_GUILD_QUIT", GC_GUILD_QUIT);
            NotificationManager.Instance.Subscribe("GC_GUILD_MEMBER_KICK", GC_GUILD_MEMBER_KICK);
            NotificationManager.Instance.Subscribe("GC_GUILD_TRANSFER_LEADER", GC_GUILD_TRANSFER_LEADER);
            // Rank level-up replies share the leader-transfer handler, so success in either case
            // re-requests the member list.
            NotificationManager.Instance.Subscribe("GC_GUILD_RANK_LEVELUP", GC_GUILD_TRANSFER_LEADER);
            NotificationManager.Instance.Subscribe("GC_GUILD_ALL_REJECT", GC_GUILD_ALL_REJECT);
            NotificationManager.Instance.Subscribe("GC_GUILD_APPLYLIST_SORT", GC_GUILD_APPLYLIST_SORT);
            NotificationManager.Instance.Subscribe("GC_GUILD_IMPEACH_LEADER", GC_GUILD_IMPEACH_LEADER);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_MEMBER_LIST", GC_GUILD_MEMBER_LIST);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_APPLICANT_LIST", GC_GUILD_APPLY_LIST);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_APPLY_JOIN", GC_GUILD_APPLY_JOIN);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_REJECT_JOIN", GC_GUILD_REJECT_JOIN);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_QUIT", GC_GUILD_QUIT);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_MEMBER_KICK", GC_GUILD_MEMBER_KICK);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_TRANSFER_LEADER", GC_GUILD_TRANSFER_LEADER);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_RANK_LEVELUP", GC_GUILD_TRANSFER_LEADER);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_ALL_REJECT", GC_GUILD_ALL_REJECT);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_APPLYLIST_SORT", GC_GUILD_APPLYLIST_SORT);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_IMPEACH_LEADER", GC_GUILD_IMPEACH_LEADER);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // A GuildRank above 2 makes the applicant tab button inactive; a rank of 2 or below
            // makes it active.
            if (GuildModelLocator.Singleton.GuildRank > 2)
            {
                menuBtns[1].IsActive = false;
            }
            else
            {
                menuBtns[1].IsActive = true;
            }

            // When given, Data must be a boxed int tab index (0 for members, 1 for applicants); a
            // null Data opens the member tab.
            if (Data != null)
            {
                int index = (int)Data;
                menuGroup.SelectIndex = index;
            }
            else 
            {
                menuGroup.SelectIndex = 0;
            }
            // Called directly so that the panels and the list request follow the index that was
            // just set.
            OnMenuChanged();
            SetVerifyFlagState();
        }

        /// <summary>
        /// 显示该红点
        /// </summary>
        public void SetVerifyFlagState()
        {
            // Returns quietly if called before OnInitComponents has found the sprite.
            if (verifyFlag == null)
            {
                return;
            }
            
            // This reads the player's applicant prompt property; any value above 0 shows the
            // flag.
            int guildRank = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.PROMPT_GUILD_APPLICANT_PROMPT);
            if (guildRank > 0)
            {
                verifyFlag.gameObject.SetActive(true);
            }
            else
            {
                verifyFlag.gameObject.SetActive(false);
            }
        }

        #region Response
        private void GC_GUILD_MEMBER_LIST(MessageObject obj)
        {
            MemberDatas = (List<GuildMemberData>)obj.MsgValue;
            // Sorts the reply list in place with the guild manager's member comparer before
            // binding it.
            MemberDatas.Sort(GuildManager.FactionMemebersListCompare);
            memberList.SetDataProvider(MemberDatas, true);
        }

        /// <summary>
        /// 获取申请列表响应
        /// </summary>
        private void GC_GUILD_APPLY_LIST(MessageObject obj)
        {
            ApplyDatas = (List<GuildApplicantData>)obj.MsgValue;
            // Applicants are bound in the order the server sent; they are only reordered when a
            // sort reply arrives.
            verifyList.SetDataProvider(ApplyDatas, true);
        }

        /// <summary>
        /// 同意响应
        /// </summary>
        private void GC_GUILD_APPLY_JOIN(MessageObject obj)
        {
            // The reply payload is an object array: a byte result at index 0, where 1 means
            // success, and a server message string at index 1 that is shown on failure.
            object[] data = (object[])obj.MsgValue;
            byte result = (byte)data[0];
            string msg = (string)data[1];
            if (result == 1)
            {
                // Removes the first applicant whose roleUUID equals GuildModelLocator's
                // ApplyRoleUUID. The break straight after Remove is needed, because continuing a
                // foreach over a modified List throws InvalidOperationException.
                foreach (GuildApplicantData info in ApplyDatas)
                {
                    if (info.roleUUID == GuildModelLocator.Singleton.ApplyRoleUUID)
                    {
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "applyJoinTip", info.name), null);
                        ApplyDatas.Remove(info);
                        break;
                    }
                }
                // Rebinds even when no applicant matched, so the view is refreshed either way.
                verifyList.SetDataProvider(ApplyDatas, true);
            }
            else
            {
                TipManager.Instance.Bubble(msg, null);
            }
        }

        /// <summary>
        /// 拒绝响应
        /// </summary>
        private void GC_GUILD_REJECT_JOIN(MessageObject obj)
        {
            object[] data = (object[])obj.MsgValue;
            byte result = (byte)data[0];
            string msg = (string)data[1];
            if (result == 1)
            {
                // Same lookup as the accept reply but without a bubble: it removes the first match
                // and breaks before the enumerator is used again.
                foreach (GuildApplicantData info in ApplyDatas)
                {
                    if (info.roleUUID == GuildModelLocator.Singleton.ApplyRoleUUID)
                    {
                        ApplyDatas.Remove(info);
                        break;
                    }
                }
                verifyList.SetDataProvider(ApplyDatas, true);
            }
            else
            {
                TipManager.Instance.Bubble(msg, null);
            }
        }

        /// <summary>
        /// 全部拒绝响应
        /// </summary>
        private void GC_GUILD_ALL_REJECT(MessageObject obj)
        {
            object[] data = (object[])obj.MsgValue;
            byte result = (byte)data[0];
            string msg = (string)data[1];
            if (result == 1)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "refuseAllSuccess"), null);
                // Clears the list locally instead of asking the server again; the emptied list is
                // rebound so the panel shows no applicants.
                ApplyDatas.Clear();
                verifyList.SetDataProvider(ApplyDatas, true);
            }
            else 
            {
                TipManager.Instance.Bubble(msg, null);
            }
        }

        /// <summary>
        /// 退出成功
        /// </summary>
        private void GC_GUILD_QUIT(MessageObject obj)
        {
            object[] data = (object[])obj.MsgValue;
            byte result = (byte)data[0];
            string msg = (string)data[1];
            if (result == 1)
            {
                // On success every window is hidden and the faction list window is opened in place
                // of this one.
                WindowManager.HideAllWindow();
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTIONLIST);
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "quitFactionTip"));
            }
            else 
            {
                TipManager.Instance.Bubble(msg, null);
            }
        }

        /// <summary>
        /// 将玩家提出工会请求返回响应
        /// </summary>
        private void GC_GUILD_MEMBER_KICK(MessageObject obj)
        {
            object[] data = (object[])obj.MsgValue;
            byte result = (byte)data[0];
            string msg = (string)data[1];
            if (result == 1)
            {
                // Matches against GuildModelLocator's QuiteRoleUUID, removes that member and stops
                // at once, since the foreach cannot go on after Remove.
                foreach (GuildMemberData info in MemberDatas)
                {
                    if (info.roleUUID == GuildModelLocator.Singleton.QuiteRoleUUID)
                    {
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "outFactionTip", info.name), null);
                        MemberDatas.Remove(info);
                        break;
                    }
                }
                memberList.SetDataProvider(MemberDatas, true);
            }
            else 
            {
                TipManager.Instance.Bubble(msg, null);
            }
        }

        /// <summary>
        /// 转让会长位置请求返回响应
        /// </summary>
        private void GC_GUILD_TRANSFER_LEADER(MessageObject obj)
        {
            object[] data = (object[])obj.MsgValue;
            byte result = (byte)data[0];
            string msg = (string)data[1];
            if (result == 1)
            {
                // Fetches the member list again instead of editing it locally; the
                // GC_GUILD_MEMBER_LIST handler then sorts and rebinds it.
                Message.Message.GuildCGMessage.CG_GUILD_MEMBER_LIST();
            }
            else 
            {
                TipManager.Instance.Bubble(msg, null);
            }
        }

        /// <summary>
        /// 申请列表排序
        /// </summary>
        private void GC_GUILD_APPLYLIST_SORT(MessageObject obj)
        {
            // MsgValue is a boxed int sort type: 0 time, 1 level, 2 zhanli, 3 arenaRank. Any other
            // value leaves the label and the order unchanged, but the list is still rebound.
            int result = (int)obj.MsgValue;
            switch (result)
            {
                case 0:
                    sortButton.Label = Lang.GetValue(MoudleName.faction, "sortByTime");
                    ApplyDatas.Sort(SortByTime);
                    break;
                case 1:
                    sortButton.Label = Lang.GetValue(MoudleName.faction, "sortByLevel");
                    ApplyDatas.Sort(SortByLevel);
                    break;
                case 2:
                    sortButton.Label = Lang.GetValue(MoudleName.faction, "sortByFight");
                    ApplyDatas.Sort(SortByFight);
                    break;
                case 3:
                    sortButton.Label = Lang.GetValue(MoudleName.faction, "sortByRank");
                    ApplyDatas.Sort(SortByRank);
                    break;
            }
            verifyList.SetDataProvider(ApplyDatas, true);
        }


        private void GC_GUILD_IMPEACH_LEADER(MessageObject eb)
        {
            // Unlike the other replies, MsgValue here is a single boxed byte with no message; 1
            // means success and triggers a member list refresh.
            byte result = (byte)eb.MsgValue;
            if (result == 1)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "impeachSuccess"), null);
                Message.Message.GuildCGMessage.CG_GUILD_MEMBER_LIST();
            }
            else 
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "impeachFail"), null);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// 根据请求时间从高到低排序
        /// </summary>
        private int SortByTime(GuildApplicantData left, GuildApplicantData right)
        {
            // Returning 1 when left is smaller puts the larger applyTime first. For applyTime 100
            // and 200 the call gives 1, so 200 is placed before 100.
            if (left.applyTime < right.applyTime)
            {
                return 1;
            }
            else if (left.applyTime > right.applyTime)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 根据等级从高到低排序
        /// </summary>
        private int SortByLevel(GuildApplicantData left, GuildApplicantData right)
        {
            // Same descending pattern on level: levels 30 and 45 give 1, so 45 sorts ahead of 30.
            // Equal levels return 0, and List.Sort does not keep the earlier order of equal items.
            if (left.level < right.level)
            {
                return 1;
            }
            else if (left.level > right.level)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 根据战力从高到低排序
        /// </summary>
        private int SortByFight(GuildApplicantData left, GuildApplicantData right)
        {
            // Descending on zhanli, built the same way as SortByLevel.
            if (left.zhanli < right.zhanli)
            {
                return 1;
            }
            else if (left.zhanli > right.zhanli)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 根据arenaRank从高到低排序
        /// </summary>
        private int SortByRank(GuildApplicantData left, GuildApplicantData right)
        {
            // The signs are reversed here, so smaller arenaRank values come first: ranks 3 and 10
            // give -1, which puts 3 before 10.
            if (left.arenaRank < right.arenaRank)
            {
                return -1;
            }
            else if (left.arenaRank > right.arenaRank)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion
        #region Event
        /// <summary>
        /// 菜单切换
        /// </summary>
        private void OnMenuChanged()
        {
            // Exactly one panel is active for index 0 or 1; any other index hides both panels and
            // sends no request.
            memberObj.gameObject.SetActive(menuGroup.SelectIndex == 0);
            verifyObj.gameObject.SetActive(menuGroup.SelectIndex == 1);

            if (menuGroup.SelectIndex == 0)
            {
                Message.Message.GuildCGMessage.CG_GUILD_MEMBER_LIST();
            }
            else if (menuGroup.SelectIndex == 1)
            {
                Message.Message.GuildCGMessage.CG_GUILD_APPLICANT_LIST();
            }
        }

        /// <summary>
        /// 全部拒绝
        /// </summary>
        private void OnRefuseAll(object sender, EventArgs eventArgs)
        {
            // An empty applicant list, or one not yet received, shows a tip and sends nothing to
            // the server.
            if (ApplyDatas == null || ApplyDatas.Count <= 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "applyNoneTip"), null);
                return;
            }
            Message.Message.GuildCGMessage.CG_GUILD_ALL_REJECT();
        }

        /// <summary>
        /// 排序
        /// </summary>
        private void OnSortByTime(object sender, EventArgs eventArgs)
        {
            // Only opens or closes the sort type window; the order changes when a
            // GC_GUILD_APPLYLIST_SORT notification arrives.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_SORT_TYPE);
        }

        /// <summary>
        /// 关闭本页面
        /// </summary>
        private void OnClose(object sender, EventArgs eventArgs)
        {
            Hide();
        }
        #endregion
    }
}
