/*
 * Renders one row of the famous ranking list from a MyFamousRankInfoData: rank badge, name
 * coloured by the leader hero's star, head icon, faction, VIP mark, and two value columns whose
 * order depends on the rank type. OnData fills the row whenever the list assigns data. Clicking
 * the head either tells the player that this is their own row or opens the friend info window for
 * that player.
 */
using System;
using System.Collections;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Famous
{
    public class UIFamousRankItem : ListItem
    {
        /// <summary>
        /// Background used for the player's own row when it is in the top 50.
        /// </summary>
        private const string MySelfBg = "bg_gold";

        private UIRankTextItem rankTextItem;
        private UIPlus nameLbl;
        private UILabel theOtherLbl;
        private UILabel theOtherTitleLbl;
        private UILabel rankObjLbl;
        private UILabel rankObjTitleLbl;
        private UILabel factionValueLabel;
        private Image iconImage;
        private UISprite spBg;
        private UISprite spFrame;
        private UISprite vipSprite;

        /// <summary>
        /// Background from the prefab, captured once so that a row showing MySelfBg can switch
        /// back.
        /// </summary>
        private string defaultBg;

        private FamousRankInfoData famousRankInfoData;


        public UIFamousRankItem()
        {
            Load("Famous/UIFamousRankItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            rankTextItem = new UIRankTextItem(FindChild("RankTextItem"), "text_");
            nameLbl = FindChildComponent<UIPlus>("Label_Name");
            theOtherLbl = FindChildComponent<UILabel>("TheOtherObjValue");
            theOtherTitleLbl = FindChildComponent<UILabel>("TheOtherObjTitle");
            rankObjTitleLbl = FindChildComponent<UILabel>("RankObjTitle");
            rankObjLbl = FindChildComponent<UILabel>("RankObjValue");
            UILabel junTuanTitleLbl = FindChildComponent<UILabel>("JunTuanTitle");
            factionValueLabel = FindChildComponent<UILabel>("JunTuanValue");

            junTuanTitleLbl.text = Lang.GetValue(MoudleName.friend, "faction");
            iconImage = FindChildComponent<Image>("ItemImage");
            spBg = FindChildComponent<UISprite>("Sprite_Bg");
            spFrame = FindChildComponent<UISprite>("Sprite_Frame");
            vipSprite = FindChildComponent<UISprite>("Sprite_Vip");

            defaultBg = spBg.spriteName;

            AddMouseClickEvent(iconImage.gameObject, OnViewInfo);
        }

        private void OnViewInfo(object sender, EventArgs e)
        {
            var isMyself =
                famousRankInfoData.uuid == PlayerModelLocator.Singleton.character.roleUUID;

            if (isMyself)
            {
                string msg = Lang.GetValue(MoudleName.rank, "tipClickYourself");
                BubbleManager.Instance.ShowBubble(msg);
            }
            else
            {
                // The list type is set before the window opens. FriendInfoData is built from the
                // rank record, with level narrowed to short.
                FriendManager.Singleton.ListType = FriendManager.FriendType.MyFriend;
                var playerItem = new FriendInfoData()
                                 {
                                     armyName = famousRankInfoData.armyName,
                                     name = famousRankInfoData.name,
                                     level = (short)famousRankInfoData.level,
                                     power = famousRankInfoData.pwoer,
                                     roleUUID = famousRankInfoData.uuid,
                                     icon = famousRankInfoData.Icon,
                                     leaderTempateId = famousRankInfoData.leaderTempateId
                                 };
                WindowManager.ToggleView(Constant.WindowType.WINDOW_FRIEND_INFO, playerItem);
            }
        }

        protected override void OnData()
        {
            base.OnData();

            var data = Data as MyFamousRankInfoData;
            // Data of another type, or a missing inner record, returns early and leaves the row
            // unchanged.
            if (data == null)
            { return; }

            famousRankInfoData = data.FamousRankInfoData;

            if (famousRankInfoData == null)
            { return; }

            rankTextItem.SetRank(data.Rank, false);

            nameLbl.Text = famousRankInfoData.name;
            // The head icon path is built from the numeric icon id.
            iconImage.Source = ResourcePath.GetCharHead(famousRankInfoData.Icon.ToString());

            // Rank type 1 puts power in the ranked column and level in the other; any other type
            // swaps them, for example ranking by level with power shown beside it.
            var isLPType = data.RankType == 1;
            var powerTitleStr = Lang.GetValue(MoudleName.rank, "powerTitle");
            var lvTitleStr = Lang.GetValue(MoudleName.rank, "LevelTitle");
            theOtherTitleLbl.text = isLPType ? lvTitleStr : powerTitleStr;
            rankObjTitleLbl.text = isLPType ? powerTitleStr : lvTitleStr;


            rankObjLbl.text = isLPType ? DataTypeHelper.formatRound(famousRankInfoData.pwoer) : famousRankInfoData.level.ToString();
            theOtherLbl.text = isLPType ? famousRankInfoData.level.ToString() : DataTypeHelper.formatRound(famousRankInfoData.pwoer);

            var isMyself =
                famousRankInfoData.uuid == PlayerModelLocator.Singleton.character.roleUUID;

            // The gold background appears only on the player's own row ranked 1 to 50; rank 51, or
            // anyone else's row, restores defaultBg.
            var isShowFloorSprite = isMyself && !(data.Rank > 50);
            spBg.spriteName = isShowFloorSprite ? MySelfBg : defaultBg;

            // An empty or null faction name shows the no-faction text instead.
            factionValueLabel.text = string.IsNullOrEmpty(data.FamousRankInfoData.armyName) ? Lang.GetValue(MoudleName.friend, "noHaveFaction") : data.FamousRankInfoData.armyName;

            vipSprite.gameObject.SetActive(famousRankInfoData.vipLevel > 0);

            var heroTmp = HeroManager.Singleton.GetHeroTemplate(famousRankInfoData.leaderTempateId);
            // Without a hero template, the name colour and frame keep their previous values.
            if (heroTmp != null)
            {
                nameLbl.Color = ColorType.GetColorByStar(heroTmp.Star);
                spFrame.spriteName = ColorType.GetFrameByStar(heroTmp.Star);
            }
            StartCoroutine(RankShow());
        }

        /// <summary>
        /// Waits for the end of the frame, then toggles the rank badge off and on so its activation
        /// runs again after this frame's updates.
        /// </summary>
        private IEnumerator RankShow()
        {
            yield return new WaitForEndOfFrame();
            rankTextItem.IsActive = false;
            rankTextItem.IsActive = true;
        }
    }
}
