/*
 * Shows one head slot in a formation list: a friend's hero, a team hero, an empty or locked slot,
 * or an item flagged IsGaysItem. OnData chooses the branch from the type and contents of Data. For
 * team slots it asks FuncOpenManager for the lock and visibility state, keyed by the one-based
 * teamPosition. A red remind dot is set up in OnData and recomputed by two notifications that are
 * subscribed in OnInitComponents and removed in OnDestroy. Clicks go to OnHead, which shows a lock
 * tip or opens the hero selection window.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
    //伙伴
    public class HeadItem : ListItem
    {
        #region Inner item data class

        /// <summary>
        /// Payload for a team slot; a null HeroData with IsGaysItem false is treated as an empty
        /// slot that can be filled.
        /// </summary>
        public class HeadItemData
        {
            public  HeroData HeroData;
            public  bool     IsGaysItem;
            public  bool     ShowName;
            public  bool     IsMainHero;
        }

        /// <summary>
        /// Payload for a friend's head; while it is the item's data, the head is display only and
        /// OnHead ignores clicks.
        /// </summary>
        public class FriendHeadItemData
        {
            public  int  TempId;
            public int Lvl;
            public  bool IsMainHero;

            /// <summary>
            /// Zero keeps the hero template's icon; any other value asks for an avatar head icon
            /// instead.
            /// </summary>
            public int avatarId = 0;
        }

        #endregion

        UISprite                          spRedDot;
        private Image spHead;
        private UILabel lockLbl;
        private UILabel nameLbl;
        private UIPlus namePlus;
        private UISprite spFrame;
        private HeadItemData heroData;
        private Transform headFrame;
        private GameObject mainHeroFlag;
        /// <summary>
        /// Stays -1 until InitTeamPos or the first OnData sets it; it is one-based, so the
        /// zero-based remind lookups use teamPosition - 1.
        /// </summary>
        int                          teamPosition = -1;
        HeroTemplate                 heroTemplate;
        FriendHeadItemData           friendData;
        private UISprite innerBg;
        private UISprite gayIcon;

        private UISprite spAdd;
        private UILabel lvlLbl;

        //驻地的提示
        private UISprite remindFlag;

        public HeadItem()
        {
            Load("Formation/FormationHeadItem");
        }

        private bool isLock;

        /// <summary>
        /// The setter also shows or hides lockLbl, so lockLbl must already be found; when locking,
        /// the text shows the required level, or "??" when FuncOpenManager returns 0 for this
        /// position.
        /// </summary>
        public bool IsLock
        {
            get { return isLock; }
            private set
            {
                lockLbl.enabled = value;
                isLock = value;
                if (value)
                {
                    int needLevel = FuncOpenManager.Instance.GetTeamNeedLevel(teamPosition);
                    lockLbl.text = needLevel == 0 ? "??" : Lang.GetValue(MoudleName.fromway, "openLevel", needLevel);
                }
            }
        }

        /// <summary>
        /// Setting the position here, before OnData runs, makes OnData skip its own ItemIndex-based
        /// position and locator registration, so only this "btn_parneraddhero" key is added.
        /// </summary>
        public void InitTeamPos(int teamPos)
        {
            teamPosition = teamPos;
            UIModelLocator.Singleton.AddUI("btn_parneraddhero" + teamPosition,
                                                        new UIPointObject(ViewRoot,
                                                                          this.OnHead,
                                                                          0.2F,
                                                                          isModel: false,
                                                                          onShow: null));
        }

        /// <summary>
        /// Each named child is dereferenced right after lookup, so the prefab must contain all of
        /// them; the last step subscribes HeadFormationShowFlag to two notifications.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            spHead = FindChildComponent<Image>("Icon");
            headFrame = FindChildComponent<Transform>("HeadFrame");
            lockLbl = FindChildComponent<UILabel>("LockLbl");
            nameLbl = FindChildComponent<UILabel>("NameLbl");
            namePlus = FindChildComponent<UIPlus>("NameLbl");
            spFrame = FindChildComponent<UISprite>("Frame");
            mainHeroFlag = FindChild("MarkMainSp");
            innerBg = FindChildComponent<UISprite>("InnerBg");
            gayIcon = FindChildComponent<UISprite>("GayIcon");
            spAdd = FindChildComponent<UISprite>("Add");
            lvlLbl = FindChildComponent<UILabel>("LvlLbl");
            remindFlag = FindChildComponent<UISprite>("RemindFlag");

            remindFlag.gameObject.SetActive(false);
            lvlLbl.gameObject.SetActive(false);
            mainHeroFlag.SetActive(false);
            innerBg.gameObject.SetActive(false);
            gayIcon.gameObject.SetActive(false);

            headFrame.gameObject.SetActive(false);

            UIView.AddMouseClickEvent(ViewRoot, OnHead);
            NotificationManager.Instance.Subscribe(
                "GC_HOMEFORMATION_FLAG_CHANGE", HeadFormationShowFlag);

            //监控提示小红点
            NotificationManager.Instance.Subscribe(
                NotificationType.ON_CHANGE_FLAG+"FLAG_TEAM_ITEM", HeadFormationShowFlag);
        }

        /// <summary>
        /// Alpha and scale are reset before new tweens start, so each restart begins fully opaque
        /// at unit scale; the tweens then ping-pong over 2 seconds towards alpha 0.2 and scale 1.1.
        /// </summary>
        private void ShowAddAnim(bool show)
        {
            spAdd.gameObject.SetActive(show);
            if (show)
            {
                spAdd.alpha = 1;
                spAdd.transform.localScale = Vector3.one;
                var ta = TweenAlpha.Begin(spAdd.gameObject, 2, 0.2F);
                ta.style = UITweener.Style.PingPong;
                var ts = TweenScale.Begin(spAdd.gameObject, 2.0F, 1.1F * Vector3.one);
                ts.style = UITweener.Style.PingPong;
            }
        }

        /// <summary>
        /// Friend heads return at once; locked slots only show the level tip, and only once a
        /// position is known; the selection window opens only when Data was not a HeadItemData at
        /// all.
        /// </summary>
        private void OnHead(object sender, EventArgs e)
        {
            if (friendData != null)
                return;
            if (IsLock)
            {
                if (teamPosition != -1)
                    FuncOpenManager.Instance.ShowTeamNeedLevelTip(teamPosition);
                return;
            }

            if (heroData == null)
            {
                // WindowSelectHero reads this static index, so it must be set before ShowWindow;
                // the zero-based ItemIndex is cast to byte.
                Moudles.Hero.WindowSelectHero.PositionIndex = (byte)ItemIndex;
                WindowManager.ShowWindow(WindowType.WINDOW_SELECT_HERO,
                                         (int)Moudles.Hero.WindowSelectHero.ShowState.PositionChange);
            }
        }

        /// <summary>
        /// 给头像设置红点提示，提示可以放到队伍上
        /// </summary>
        private void SetHeroHeadFlagState()
        {
            bool isRed = false;
            //驻地的提示
            if (RemindFlagManager.Singleton.FormationFlags.ContainsKey(teamPosition - 1))
            {
                List<bool> flags = RemindFlagManager.Singleton.FormationFlags[teamPosition - 1];
                foreach (var flag in flags)
                {
                    if (flag == true)
                    {
                        isRed = true;
                        break;
                    }
                }
            }

            //以下是小红点的显示情况
            isRed = isRed || RemindFlagManager.Singleton.IsRemindFlag("FLAG_TEAM_ITEM" + (teamPosition - 1));

            // Showing goes through SetRemindFlagState so the global remind switch can still hide
            // the dot; hiding sets the object inactive directly.
            if (isRed)
            {
                SetRemindFlagState(true);
            }
            else
            {
                remindFlag.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Notification handler that ignores msgObj; it recomputes the dot only for unlocked slots
        /// holding a real hero that is not an IsGaysItem, and other slots keep the state OnData
        /// gave them.
        /// </summary>
        public void HeadFormationShowFlag(MessageObject msgObj)
        {
            if (remindFlag != null && !IsLock)
            {
                if (heroData != null)
                {
                    if (!heroData.IsGaysItem && heroData.HeroData != null)
                    {
                        SetHeroHeadFlagState();
                    }
                }
            }
        }

        /// <summary>
        /// 更新伙伴头像中的好感度部分
        /// </summary>
        /// <param name="heroData"></param>
        public void RefreshGayHeadInfo(HeroData heroData)
        {
            // Uses the heroTemplate field, which OnData sets only when it shows a hero, so that
            // must have happened first; a null heroData leaves the labels as they are.
            if (heroData != null)
            {
                namePlus.Text = HeroManager.Singleton.GetHeroName(
                    HeroManager.Singleton.GetHeroProperty(heroData,
                                                          RoleProperties.HERO_IMPROVE_LEVEL),
                    heroTemplate.Name);
                lvlLbl.text = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL).ToString();

            }
        }

        /// <summary>
        /// Branches in order: friend data returns early, then empty slots return early, then filled
        /// slots and IsGaysItem items share the rest.
        /// </summary>
        protected override void OnData()
        {
            base.OnData();
            IsActive = true;
            // The first call makes the position ItemIndex + 1 and registers a locator key;
            // ItemIndex 6 (the seventh item) gets "btn_formationparner" with a 0.2 value, the
            // others get "btn_formationaddhero" plus the index with 0.0 and no drag.
            if (teamPosition == -1)
            {
                teamPosition = ItemIndex + 1;
                if (ItemIndex == 6)
                {
                    UIModelLocator.Singleton.AddUI("btn_formationparner",
                                                                new UIPointObject(ViewRoot,
                                                                                  this.OnHead,
                                                                                  0.2F,
                                                                                  isModel: false,
                                                                                  onShow: null));
                }
                else
                {
                    UIModelLocator.Singleton.AddUI("btn_formationaddhero" + ItemIndex,
                                                                new UIPointObject(ViewRoot,
                                                                                  this.OnHead,
                                                                                  0.0F,
                                                                                  isModel: false,
                                                                                  onShow: null,
                                                                                  isDrag: false));
                }
            }

            // Default frame and hidden lock text; the branches below overwrite the frame where
            // they know the hero's star.
            spFrame.spriteName = ColorType.GetFrameByStar(8);
            lockLbl.enabled = false;

            //显示好友信息
            friendData = Data as FriendHeadItemData;
            // The friend branch never calls CheckOpenState, so IsLock and the inner background
            // keep their earlier state and only the label is hidden.
            if (friendData != null)
            {
                var fTemplate = HeroManager.Singleton.GetHeroTemplate(friendData.TempId);
                string iconPath = fTemplate != null
                                      ? ResourcePath.GetCharHead(fTemplate.Icon.ToString())
                                      : string.Empty;

                //自己的头像
                if (friendData.avatarId != 0)
                {
                    AvatarItemTemplate avatarTemplate =
                        ItemManager.Singleton.GetAvatarItemTemplate(friendData.avatarId);
                    if (avatarTemplate != null)
                        iconPath = ResourcePath.GetCharHead(avatarTemplate.HeadIconId.ToString());
                }

                spHead.Source = iconPath;

                gayIcon.gameObject.SetActive(false);

                ShowAddAnim(false);
                nameLbl.enabled = false;
                if (remindFlag != null)
                {
                    remindFlag.gameObject.SetActive(false);
                }

                if (fTemplate != null)
                    spFrame.spriteName = ColorType.GetFrameByStar(fTemplate.Star);
                mainHeroFlag.SetActive(friendData.IsMainHero);
                return;
            }

            friendData = null;
            heroData = Data as HeadItemData;
            // Empty slot: when unlocked it shows the pulsing add sign and asks for the red dot;
            // when locked it hides both.
            if (heroData == null || ((heroData.HeroData == null) && !heroData.IsGaysItem))
            {
                CheckOpenState();
                if (!isLock)
                {
                    ShowAddAnim(true);
                    SetRemindFlagState(true);
                }
                else
                {
                    ShowAddAnim(false);
                    if (remindFlag != null)
                    {
                        remindFlag.gameObject.SetActive(false);
                    }
                }
                spHead.Source = string.Empty;
                gayIcon.gameObject.SetActive(false);
                nameLbl.enabled = false;
                lvlLbl.gameObject.SetActive(false);
                return;
            }

            // IsGaysItem items skip the team lock checks and always use the star 5 frame.
            if (!heroData.IsGaysItem)
                CheckOpenState();
            else
            {
                //默认开启
                spFrame.spriteName = ColorType.GetFrameByStar(5);
                ShowAddAnim(false);
            }

            mainHeroFlag.SetActive(heroData.IsMainHero);

            gayIcon.gameObject.SetActive(false);
            gayIcon.gameObject.SetActive(heroData.IsGaysItem);

            var showName = heroData.ShowName;
            // Only the label components are toggled here; the level label's object is switched on
            // below, and only when a hero is shown with its name.
            nameLbl.enabled = showName;
            lvlLbl.enabled = showName;

            var hData = heroData.HeroData;
            // Reached with null HeroData only for IsGaysItem items, because other empty slots
            // returned earlier.
            if (hData == null)
            {
                //飘动按钮
                spHead.Source = string.Empty;
                ShowAddAnim(true);
                SetRemindFlagState(true);
            }
            else
            {
                ShowAddAnim(false);
                if (remindFlag != null)
                {
                    remindFlag.gameObject.SetActive(false);
                }
                heroTemplate = HeroManager.Singleton.GetHeroTemplate(hData.templateId);
                //头像
                if (showName)
                {
                    namePlus.Text = HeroManager.Singleton.GetHeroName(
                        HeroManager.Singleton.GetHeroProperty(heroData.HeroData,
                                                              RoleProperties.HERO_IMPROVE_LEVEL),
                        heroTemplate.Name);
                    namePlus.Color = ColorType.GetColorByStar(heroTemplate.Star);
                    lvlLbl.gameObject.SetActive(true);
                    lvlLbl.text = HeroManager.Singleton.GetHeroProperty(heroData.HeroData, Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL).ToString();
                }

                string iPath = heroTemplate != null
                                   ? ResourcePath.GetCharHead(heroTemplate.Icon.ToString())
                                   : string.Empty;
                // The player's own hero shows the currently worn avatar head when its template is
                // found, instead of the template icon.
                if (HeroManager.Singleton.IsPlayerHero(hData))
                {
                    int curAvatarId = FashionManager.Singleton.WearAvatarId;
                    AvatarItemTemplate avatarTemplate =
                        ItemManager.Singleton.GetAvatarItemTemplate(curAvatarId);
                    if (avatarTemplate != null)
                    {
                        iPath = ResourcePath.GetCharHead(avatarTemplate.HeadIconId.ToString());
                    }
                }

                spHead.Source = iPath;
                spFrame.spriteName = ColorType.GetFrameByStar(heroTemplate.Star);
            }

            // IsGaysItem items are hidden when CheckFunViewState(51) returns true; their dot comes
            // from FriendFlagShow, while hero slots use SetHeroHeadFlagState.
            if (heroData.IsGaysItem)
            {
                if (FuncOpenManager.Instance.CheckFunViewState(51))
                {
                    IsActive = false;
                }
                else
                {
                    IsActive = true;
                }
                ShowAddAnim(false);
                SetRemindFlagState(FriendFlagShow());
            }
            else
            {
                if (remindFlag != null)
                {
                    SetHeroHeadFlagState();
                }
            }
        }

        /// <summary>
        /// Locks the slot when its position's level requirement is not met. Slots 1 to 6 are
        /// visible only up to FindMinNotOpenPos, and positions above 6 are always visible: with
        /// lastPos 4, slots 1 to 4 show, 5 and 6 are hidden, and 7 and up show.
        /// </summary>
        private void CheckOpenState()
        {
            IsLock = !FuncOpenManager.Instance.GetTeamNeedLevelOpen(teamPosition);
            var lastPos = FuncOpenManager.Instance.FindMinNotOpenPos();
            IsActive = teamPosition <= lastPos
                       || teamPosition > 6
                           ? true
                           : false;
            innerBg.gameObject.SetActive(IsLock);
        }

        /// <summary>
        /// The selection frame follows IsSelected on every state change.
        /// </summary>
        protected override void OnState()
        {
            base.OnState();
            headFrame.gameObject.SetActive(IsSelected);
        }

        /// <summary>
        /// The requested state is applied only when OpenRemindFlagFunc returns true; otherwise the
        /// dot is hidden whatever state says.
        /// </summary>
        private void SetRemindFlagState(bool state)
        {
            var showFlag = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
            if (showFlag)
            {
                if (remindFlag != null)
                {
                    remindFlag.gameObject.SetActive(state);
                }
            }
            else
            {
                if (remindFlag != null)
                {
                    remindFlag.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 我的好友界面,显示判断条件
        /// </summary>
        /// <returns></returns>
        private bool FriendFlagShow()
        {
            // True when the filled slots in teamHeroUuids entries 6 to 11 are fewer than the open
            // positions 7 to 12; GetRange needs the list to hold at least 12 entries.
            bool isNewGuy = false;
            int start = 6;
            int leng = 6;
            var teamHeroUuids = PlayerModelLocator.Singleton.teamHeroUuids;
            List<long> teams = teamHeroUuids.GetRange(start, leng);
            int dCount = 0;
            foreach (var item in teams)
            {
                // -1 marks an empty uuid; any other value counts as a filled slot.
                if (item != -1)
                {
                    dCount++;
                }
            }
            int openCount = 0;
            int myLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
            // Counts consecutive open positions from 7 and stops at the first one with a zero or
            // unmet level. With level needs 30, 40 and 50 and player level 45, openCount is 2, so
            // one filled slot gives true.
            for (int i = start + 1; i <= start + leng; i++)
            {
                int needLevel = FuncOpenManager.Instance.GetTeamNeedLevel(i);
                if (needLevel != 0 && myLevel >= needLevel)
                {
                    openCount++;
                }
                else
                {
                    break;
                }
            }
            if (dCount < openCount)
            {
                isNewGuy = true;
            }

            return isNewGuy;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The keys must match the subscription strings in OnInitComponents exactly, or the
            // handlers stay registered after the item is destroyed.
            NotificationManager.Instance.UnSubscribe("GC_HOMEFORMATION_FLAG_CHANGE", HeadFormationShowFlag);
            NotificationManager.Instance.UnSubscribe(NotificationType.ON_CHANGE_FLAG + "FLAG_TEAM_ITEM", HeadFormationShowFlag);
        }
    }
}
