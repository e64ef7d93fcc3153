/*
 * Caches the friend lists the server sends — friends, friends with energy to collect, blocked
 * players, applications and recommendations — and republishes each list through
 * NotificationManager after every change. RequestList asks the server, and the reply reaches
 * UpdateList, where reqType 0 fills friends, collectable and blocked together, 1 fills
 * applications and 2 fills recommendations. The *Result methods patch the local lists after the
 * server confirms an action and then notify, so views never edit the lists themselves. CanGet
 * follows whether anything can still be collected.
 */
namespace Assets.Scripts.Game.Manager
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.UI;
    using static CSS;
    using System;
    using System.Collections.Generic;

    public class FriendManager
    {
        private static FriendManager instance;
        /// <summary>
        /// True while the collectable list holds an entry that can be collected; set by UpdateList,
        /// AddBlackResult and GetEnergyResult.
        /// </summary>
        public bool CanGet;
        /// <summary>
        /// The list the UI is showing; AddBlackResult removes the player from this list.
        /// </summary>
        public FriendType ListType;
        private List<FriendInfoData> friendList = new List<FriendInfoData>();
        /// <summary>
        /// Derived from friendList entries with canGet, so it holds the same FriendInfoData
        /// objects; it is cleared and refilled, never replaced.
        /// </summary>
        private readonly List<FriendInfoData> getList = new List<FriendInfoData>();
        private List<FriendInfoData> blackList = new List<FriendInfoData>();
        public List<FriendInfoData> applyList = new List<FriendInfoData>();
        private List<FriendInfoData> recommendList = new List<FriendInfoData>();
        private int maxFriendCount;
        public int todayGetCount;

        public static FriendManager Singleton
        {
            get
            {
                return instance ?? (instance = new FriendManager());
            }
        }

        public void Reset()
        {
            instance = null;
        }

        public void Init()
        {
        }

        /// <summary>
        /// Friends, collectable and blocked share request type 0 because a single reply fills all
        /// three.
        /// </summary>
        public void RequestList(FriendType type)
        {
            switch (type)
            {
                case FriendType.MyFriend:
                    FriendCGMessage.CG_FRIEND_LIST(0);
                    break;
                case FriendType.Get:
                    FriendCGMessage.CG_FRIEND_LIST(0);
                    break;
                case FriendType.Black:
                    FriendCGMessage.CG_FRIEND_LIST(0);
                    break;
                case FriendType.Apply:
                    FriendCGMessage.CG_FRIEND_LIST(1);
                    break;
                case FriendType.Recommend:
                    FriendCGMessage.CG_FRIEND_LIST(2);
                    break;
            }
        
        }

        /// <summary>
        /// For reqType 0, friendInfoDatas and list replace the friend and black lists by reference,
        /// getList is rebuilt from friends with canGet, and all three views are notified. Example:
        /// 3 friends, 2 with canGet, give a getList of 2 and CanGet true. Types 1 and 2 ignore list
        /// and both counts; any other reqType changes nothing.
        /// </summary>
        public void UpdateList(byte reqType, List<FriendInfoData> friendInfoDatas, List<FriendInfoData> list, int m_todayGetCount, int m_maxFriendCount)
        {
            if (reqType == 0)
            {
                this.maxFriendCount = m_maxFriendCount;
                this.friendList = friendInfoDatas;
                this.UpdateView(FriendType.MyFriend);
                this.getList.Clear();
                this.CanGet = false;
                for (int i = 0; i < this.friendList.Count; i++)
                {
                    FriendInfoData data = this.friendList[i];
                    if (data.canGet)
                    {
                        this.getList.Add(data);
                        this.CanGet = true;
                    }
                }
                this.todayGetCount = m_todayGetCount;
                this.UpdateView(FriendType.Get);
                this.blackList = list;
                this.UpdateView(FriendType.Black);
            }
            else if (reqType == 1)
            {
                this.applyList = friendInfoDatas;
                this.UpdateView(FriendType.Apply);
            }
            else if (reqType == 2)
            {
                this.recommendList = friendInfoDatas;
                this.UpdateView(FriendType.Recommend);
            }
        }

        /// <summary>
        /// A roleUuid of 0 skips the recommendation removal, but the bubble with name is still
        /// shown. Otherwise the first matching recommendation is removed and the view refreshed.
        /// </summary>
        public void InviteResult(long roleUuid, string name)
        {
            if (roleUuid != 0)
            {
                for (int i = 0; i < this.recommendList.Count; i++)
                {
                    FriendInfoData data = this.recommendList[i];
                    if (data.roleUUID == roleUuid)
                    {
                        this.recommendList.Remove(data);
                        break;
                    }
                }
                this.UpdateView(FriendType.Recommend);
            }
            ShowGCMsgManager.ShowBubble(Lang.GetValue(MoudleName.friend, "finishApply", new object[] { name }), null, string.Empty, Styles.STYLE_GREEN_TIP_Label);
        }

        /// <summary>
        /// Removes the first friend with that uuid and notifies even when none matched.
        /// </summary>
        public void DeleteResult(long roleUuid)
        {
            for (int i = 0; i < this.friendList.Count; i++)
            {
                FriendInfoData data = this.friendList[i];
                if (data.roleUUID == roleUuid)
                {
                    this.friendList.Remove(data);
                    break;
                }
            }
            this.UpdateView(FriendType.MyFriend);
        }

        /// <summary>
        /// Takes the player out of the list currently shown. With operType 0 it also adds that
        /// entry to the black list unless the uuid is already there; other operTypes only remove.
        /// If the player is not in the shown list, nothing is added. The shown view and the black
        /// view are each notified once.
        /// </summary>
        public void AddBlackResult(long roleUuid, byte operType)
        {
            List<FriendInfoData> list = null;
            switch (this.ListType)
            {
                case FriendType.MyFriend:
                    list = this.friendList;
                    break;
                case FriendType.Get:
                    list = this.getList;
                    break;
                case FriendType.Black:
                    list = this.blackList;
                    break;
                case FriendType.Apply:
                    list = this.applyList;
                    break;
                case FriendType.Recommend:
                    list = this.recommendList;
                    break;
            }
            if (list != null)
            {
                FriendInfoData friendData = null;
                for (int j = 0; j < list.Count; j++)
                {
                    FriendInfoData entry = list[j];
                    if (entry.roleUUID == roleUuid)
                    {
                        friendData = entry;
                        list.Remove(entry);
                        break;
                    }
                }
                if ((friendData != null) && (operType == 0))
                {
                    bool alreadyBlocked = false;
                    for (int n = 0; n < this.blackList.Count; n++)
                    {
                        FriendInfoData blocked = this.blackList[n];
                        if (blocked.roleUUID == friendData.roleUUID)
                        {
                            alreadyBlocked = true;
                            break;
                        }
                    }
                    if (!alreadyBlocked)
                    {
                        this.blackList.Add(friendData);
                    }
                }
                // An empty collectable list means nothing is left to collect.
                if ((this.ListType == FriendType.Get) && (list.Count <= 0))
                {
                    this.CanGet = false;
                }
            }
            this.UpdateView(this.ListType);
            if (this.ListType != FriendType.Black)
            {
                this.UpdateView(FriendType.Black);
            }
        }

        /// <summary>
        /// Removes roleData from applications with List.Remove. With operType 1 it adds roleData to
        /// friends unless a friend already has the same uuid; other operTypes only remove the
        /// application.
        /// </summary>
        public void RemoveApply(FriendInfoData roleData, byte operType)
        {
            if (roleData != null)
            {
                this.applyList.Remove(roleData);
                this.UpdateView(FriendType.Apply);
                if (operType == 1)
                {
                    bool alreadyFriend = false;
                    for (int i = 0; i < this.friendList.Count; i++)
                    {
                        FriendInfoData data = this.friendList[i];
                        if (data.roleUUID == roleData.roleUUID)
                        {
                            alreadyFriend = true;
                            break;
                        }
                    }
                    if (!alreadyFriend)
                    {
                        this.friendList.Add(roleData);
                    }
                    this.UpdateView(FriendType.MyFriend);
                }
            }
        }

        /// <summary>
        /// Marks only the first friend with that uuid as unable to give.
        /// </summary>
        public void GiveEnergyResult(long roleUuid)
        {
            for (int i = 0; i < this.friendList.Count; i++)
            {
                FriendInfoData data = this.friendList[i];
                if (data.roleUUID == roleUuid)
                {
                    data.canGive = false;
                    break;
                }
            }
            this.UpdateView(FriendType.MyFriend);
        }

        /// <summary>
        /// For each uuid, the first matching collectable entry has canGet cleared and is removed.
        /// todayGetCount takes the server's value and CanGet is recomputed from what is left.
        /// Example: getList A, B, C with uuids [A, C] leaves B, and CanGet is then B.canGet.
        /// </summary>
        public void GetEnergyResult(List<long> roleUuid, int m_todayGetCount)
        {
            for (int i = 0; i < roleUuid.Count; i++)
            {
                for (int j = 0; j < this.getList.Count; j++)
                {
                    FriendInfoData data = this.getList[j];
                    if (data.roleUUID ==  roleUuid[i])
                    {
                        data.canGet = false;
                        this.getList.RemoveAt(j);
                        break;
                    }
                }
            }
            this.todayGetCount = m_todayGetCount;
            this.CanGet = false;
            for (int k = 0; k < this.getList.Count; k++)
            {
                FriendInfoData entry = this.getList[k];
                if (entry.canGet)
                {
                    this.CanGet = true;
                    break;
                }
            }
            this.UpdateView(FriendType.Get);
        }

        /// <summary>
        /// Friend and collectable notifications carry the list plus a count; the others carry the
        /// list alone. Lists are passed by reference, so receivers see later changes.
        /// </summary>
        private void UpdateView(FriendType type)
        {
            switch (type)
            {
                case FriendType.MyFriend:
                    NotificationManager.Instance.Notify(NotificationType.FRIEND_LIST_UPDATE, new object[] { this.friendList, this.maxFriendCount });
                    break;
                case FriendType.Get:
                    NotificationManager.Instance.Notify(NotificationType.GET_LIST_UPDATE,
                                                        new object[] {this.getList, this.todayGetCount});
                    break;
                case FriendType.Black:
                    NotificationManager.Instance.Notify(NotificationType.BLACK_LIST_UPDATE, new object[] { this.blackList });
                    break;
                case FriendType.Apply:
                    NotificationManager.Instance.Notify(NotificationType.APPLY_LIST_UPDATE, new object[] { this.applyList });
                    break;
                case FriendType.Recommend:
                    NotificationManager.Instance.Notify(NotificationType.RECOMMEND_LIST_UPDATE, new object[] { this.recommendList });
                    break;
            }
        }

        public void RegisterViewFriendFormationHandler()
        {
            NotificationManager.Instance.Subscribe(NotificationType.GC_OTHER_CHARACTER_INFO, new NotificationManager.MsgCallback(this.OnViewFriendHandler));
        }

        /// <summary>
        /// Payload layout: [0] uuid long, [1] name string, [2] hero list; the formation window is
        /// opened with this data.
        /// </summary>
        private void OnViewFriendHandler(MessageObject eb)
        {
            object[] friendValues = (object[])eb.MsgValue;
            ViewFriendInfoData info = new ViewFriendInfoData
            {
                CharUuid = (long)friendValues[0],
                CharName = (string)friendValues[1],
                Heros = (List<TeamHeroInfoData>)friendValues[2]
            };
            WindowManager.ToggleView(WindowType.WINDOW_FORMATION, info);
        }

        public bool IsBlack(long roleUUID)
        {
            foreach (FriendInfoData data in this.blackList)
            {
                if (data.roleUUID == roleUUID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lists are checked in this order: friends, black, apply, recommend, collectable. A later
        /// match overwrites an earlier one, so a friend who is also collectable reports Get. A
        /// player found nowhere reports Recommend.
        /// </summary>
        public FriendType GetFriendTypeByUUID(long roleUUID)
        {
            FriendType myFriend = FriendType.Recommend;
            foreach (FriendInfoData data3 in this.friendList)
            {
                if (data3.roleUUID == roleUUID)
                {
                    myFriend = FriendType.MyFriend;
                }
            }
            foreach (FriendInfoData data in this.blackList)
            {
                if (data.roleUUID == roleUUID)
                {
                    myFriend = FriendType.Black;
                }
            }
            foreach (FriendInfoData data2 in this.applyList)
            {
                if (data2.roleUUID == roleUUID)
                {
                    myFriend = FriendType.Apply;
                }
            }
            foreach (FriendInfoData data5 in this.recommendList)
            {
                if (data5.roleUUID == roleUUID)
                {
                    myFriend = FriendType.Recommend;
                }
            }
            foreach (FriendInfoData data4 in this.getList)
            {
                if (data4.roleUUID == roleUUID)
                {
                    myFriend = FriendType.Get;
                }
            }
            return myFriend;
        }

        /// <summary>
        /// Empties the list contents but leaves counts, CanGet and ListType as they are. Because
        /// UpdateList stores lists by reference, this also empties the lists that were passed in.
        /// </summary>
        public void Clear()
        {
            this.friendList.Clear();
            this.getList.Clear();
            this.blackList.Clear();
            this.applyList.Clear();
            this.recommendList.Clear();
        }

        public enum FriendType
        {
            MyFriend,
            Get,
            Black,
            Apply,
            Recommend
        }

        /// <summary>
        /// Data handed to the formation window when viewing another player.
        /// </summary>
        public class ViewFriendInfoData
        {
            public long CharUuid;
            public string CharName;
            public List<TeamHeroInfoData> Heros;
        }
    }
}
