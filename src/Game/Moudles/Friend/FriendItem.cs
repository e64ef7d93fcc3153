/*
 * Renders one player entry in the friend screens and turns its buttons into friend requests. Init
 * fixes the list type and loads the item prefab. OnInitComponents then finds the labels, the icon
 * and five per-type button roots, and wires their click handlers. OnData fills the fields from the
 * bound FriendInfoData and shows only the root that matches the list type. The click handlers read
 * the friendInfoData stored by OnData, and the give and get handlers share the isCanClick flag,
 * which OnData re-arms on each bind.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.World.UI;

  

using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Moudles.Bag;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Famous;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Template.Hero;

namespace Assets.Scripts.Game.Moudles.Friend
{
    public class FriendItem : ListItem
    {
        /// <summary>
        /// List type this item renders as. Init sets it once; OnData reads it to pick the visible
        /// root, and OnFriendInfo and OnUnlock copy it into FriendManager.ListType.
        /// </summary>
        private FriendManager.FriendType MenuIndex;

        //好友
        private Image iconImage;
        private UIPlus nameLabel;
        private UILabel leveLabel;
        private UILabel powerLabel;
        private UILabel guildLabel;
        private UISprite vipSprite;
        private UISprite frameSprite;
        private GameObject friendObj;

        //赠送
        private UILabel addSprite;
        private SimpleButton addBtn;
        private UIPlus statusLabel;
        private UILabel vipLabel;

        //领取
        private GameObject getObj;
        private UILabel getSprite;
        private SimpleButton getBtn;
        /// <summary>
        /// Blocks repeated give or get clicks. OnData sets it true for the MyFriend and Get lists,
        /// and OnAdd or OnGet clears it once a request is sent, so later clicks do nothing until
        /// data is bound again.
        /// </summary>
        private bool isCanClick;

        //屏蔽
        private GameObject blackObj;
        private SimpleButton unlockBtn;

        //申请
        private GameObject applyObj;
        private SimpleButton agreeBtn;
        private SimpleButton refuseBtn;

        //推荐
        private GameObject recommendObj;
        private SimpleButton addFriendBtn;

        private Assets.Scripts.Game.Message.Data.FriendInfoData friendInfoData;

        public FriendItem()
        { 
        }

        /// <summary>
        /// The list type is stored before the prefab loads because OnData branches on MenuIndex.
        /// </summary>
        public void Init(FriendManager.FriendType index)
        {
            MenuIndex = index;
            Load("Friend/UIFriendItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
             iconImage = FindChildComponent<Image>("Image_Icon");
             frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
             leveLabel = FindChildComponent<UILabel>("Label_Level");
             nameLabel = FindChildComponent<UIPlus>("Label_Name");
             powerLabel = FindChildComponent<UILabel>("Label_Power_Value");
             statusLabel = FindChildComponent<UIPlus>("Label_Status");
             vipLabel = FindChildComponent<UILabel>("Label_Vip");
             guildLabel = FindChildComponent<UILabel>("Label_Guild_Value");
             vipSprite = FindChildComponent<UISprite>("Sprite_Vip");
            UILabel lbPower = FindChildComponent<UILabel>("Label_Power");

            lbPower.text =  Lang.GetValue(MoudleName.friend, "fight");

            UILabel lbGuiId = FindChildComponent<UILabel>("Label_Guild");
            lbGuiId.text = Lang.GetValue(MoudleName.friend, "faction");

            AddChildMouseClickEvent("ItemIcon", OnFriendInfo);
            friendObj = FindChild("FriendRoot");
            addSprite = FindChildComponent<UILabel>("Label_Add_Status");
            addBtn = FindChildComponent<SimpleButton>("SimpleButton_Add");
            addBtn.Label = Lang.GetValue(MoudleName.friend, "zengSong");
            addSprite.text = Lang.GetValue(MoudleName.friend, "finishZengSong");
            UIView.AddMouseClickEvent(addBtn.gameObject, OnAdd);

            getObj = FindChild("GetRoot");
            getSprite = FindChildComponent<UILabel>("Label_Get_Status");
            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            getBtn.Label = Lang.GetValue(MoudleName.friend, "lingqu");
            getSprite.text = Lang.GetValue(MoudleName.friend, "finishLingqu");
            UIView.AddMouseClickEvent(getBtn.gameObject, OnGet);

            blackObj = FindChild("BlackRoot");
            unlockBtn = FindChildComponent<SimpleButton>("SimpleButton_Unlock");
            unlockBtn.Label = Lang.GetValue(MoudleName.friend, "removeBlack");
            UIView.AddMouseClickEvent(unlockBtn.gameObject, OnUnlock);

            applyObj = FindChild("ApplyRoot");
            agreeBtn = FindChildComponent<SimpleButton>("SimpleButton_Agree");
            refuseBtn = FindChildComponent<SimpleButton>("SimpleButton_Refuse");
            agreeBtn.Label = Lang.GetValue(MoudleName.friend, "agreeAdd");
            refuseBtn.Label = Lang.GetValue(MoudleName.friend, "refuse");
            UIView.AddMouseClickEvent(agreeBtn.gameObject, OnAgree);
            UIView.AddMouseClickEvent(refuseBtn.gameObject, OnRefuse);

            recommendObj = FindChild("RecommendRoot");
            addFriendBtn = FindChildComponent<SimpleButton>("SimpleButton_AddFriend");
            UIView.AddMouseClickEvent(addFriendBtn.gameObject, OnAddFriend);

        }

        protected override void OnData()
        {
            base.OnData();
            // Data is cast with as, so data of another type leaves friendInfoData null, and
            // OnFriendInfo checks for that.
            friendInfoData = Data as FriendInfoData;

            iconImage.Source = ResourcePath.GetCharHead("" + friendInfoData.icon);
            nameLabel.Text = friendInfoData.name;
            
            HeroTemplate heroTemp = HeroManager.Singleton.GetHeroTemplate(friendInfoData.leaderTempateId);
            // Name colour and frame follow the leader hero's star rating. When no template exists
            // for leaderTempateId, both keep whatever they showed before.
            if (heroTemp != null)
            {
                nameLabel.Color = ColorType.GetColorByStar(heroTemp.Star);
                frameSprite.spriteName = ColorType.GetFrameByStar(heroTemp.Star);
            }
            

            leveLabel.text = friendInfoData.level.ToString();
            powerLabel.text = Assets.Scripts.Game.Utils.DataTypeHelper.formatRound(friendInfoData.power);
            // A null or empty faction name falls back to the localized no-faction text.
            guildLabel.text = string.IsNullOrEmpty(friendInfoData.armyName) ? Lang.GetValue(MoudleName.friend, "noHaveFaction") : friendInfoData.armyName;
            vipSprite.gameObject.SetActive(friendInfoData.vipLevel > 0);

            // Each root is active only when its list type equals MenuIndex, so at most one of the
            // five button groups is visible.
            friendObj.SetActive(MenuIndex == FriendManager.FriendType.MyFriend);
            getObj.SetActive(MenuIndex == FriendManager.FriendType.Get);
            blackObj.SetActive(MenuIndex == FriendManager.FriendType.Black);
            applyObj.SetActive(MenuIndex == FriendManager.FriendType.Apply);
            recommendObj.SetActive(MenuIndex == FriendManager.FriendType.Recommend);

            statusLabel.Text = TimeUtils.GetOnLineState(friendInfoData.isOnline, friendInfoData.lastLogoutTime);
            // Online friends get the green style and offline ones gray; TimeUtils builds the text
            // from the online flag and the last logout time.
            statusLabel.Color = friendInfoData.isOnline ? CSS.Styles.STYLE_GREEN_Label : CSS.Styles.STYLE_GRAY_Label;
            vipLabel.text = string.Empty;

            // Only the MyFriend and Get lists have a label-or-button pair. When canGive (or
            // canGet) is false, the finished label replaces the button, and isCanClick is re-armed
            // either way.
            if (MenuIndex == FriendManager.FriendType.MyFriend)
            {
                addSprite.gameObject.SetActive(!friendInfoData.canGive);
                addBtn.gameObject.SetActive(friendInfoData.canGive);
                isCanClick = true;
            }
            else if (MenuIndex == FriendManager.FriendType.Get)
            {
                getSprite.gameObject.SetActive(!friendInfoData.canGet);
                getBtn.gameObject.SetActive(friendInfoData.canGet);
                isCanClick = true;
            }
        }

        /// <summary>
        /// Does nothing before data is bound. Otherwise it copies the list type to
        /// FriendManager.ListType, then toggles the friend window with this entry's data.
        /// </summary>
        private void OnFriendInfo(object sender, EventArgs e)
        {
            if (friendInfoData != null)
            {
                FriendManager.Singleton.ListType = MenuIndex;
                WindowManager.ToggleView(WindowType.WINDOW_FRIEND, friendInfoData);
            }
        }

        private void OnAdd(object sender, EventArgs e)
        {
            if (!isCanClick)
                return;

            isCanClick = false;
            FriendCGMessage.CG_GIVE_ENERGY(friendInfoData.roleUUID);
        }

        /// <summary>
        /// Two checks run first, each showing a bubble and returning: todayGetCount at or below 0,
        /// then energy at or above its maximum. Only after both pass does the isCanClick guard
        /// apply, so with todayGetCount 0 the tip appears even after a pending click. A single
        /// collect sends the friend's roleUUID with 0.
        /// </summary>
        private void OnGet(object sender, EventArgs e)
        {
            if (FriendManager.Singleton.todayGetCount <= 0)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.friend, "canGetMaxTip"));
                return;
            }
            if (PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENERGY) >=
                PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENERGY_MAX))
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.friend, "canntGet"));
                return;
            }

            if (!isCanClick)
                return;

            isCanClick = false;
            FriendCGMessage.CG_GET_ENERGY(friendInfoData.roleUUID, 0);
        }

        /// <summary>
        /// Asks for confirmation first; CG_ADD_BLACK_LIST is sent with 1 only when the alert
        /// callback reports OK.
        /// </summary>
        private void OnUnlock(object sender, EventArgs e)
        { 
            FriendManager.Singleton.ListType=MenuIndex;
            string tipStr = Lang.GetValue(MoudleName.friend,"removeTipDesc",friendInfoData.name);
            TipManager.Instance.Alert(-1,tipStr,true,
                isOk=>{
                    if(isOk)
                        FriendCGMessage.CG_ADD_BLACK_LIST(friendInfoData.roleUUID,1);
                },null,null,
                Lang.GetValue(MoudleName.friend, "removeTipTitle"));
        }

        /// <summary>
        /// Agree sends 1 and refuse sends 2, both to the server and to FriendManager.RemoveApply,
        /// right away and without waiting for a reply.
        /// </summary>
        private void OnAgree(object sender, EventArgs e)
        {
            FriendCGMessage.CG_HANDLE_INVITE_FRIEND(friendInfoData.roleUUID,1);
            FriendManager.Singleton.RemoveApply(friendInfoData,1);
        }

        private void OnRefuse(object sender, EventArgs e)
        {
            FriendCGMessage.CG_HANDLE_INVITE_FRIEND(friendInfoData.roleUUID,2);
            FriendManager.Singleton.RemoveApply(friendInfoData,2);
        }

        /// <summary>
        /// The invite carries both the roleUUID and the name of the entry.
        /// </summary>
        private void  OnAddFriend(object sender, EventArgs e)
        {
            FriendCGMessage.CG_INVITE_FRIEND(friendInfoData.roleUUID,friendInfoData.name);
        }
    }
}
