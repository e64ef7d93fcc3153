/*
 * Renders one guild join application as a list row with approve, refuse and view-profile actions.
 * OnInitComponents looks up the child widgets, sets localized labels and titles, and registers the
 * three clicks. OnData then keeps the bound GuildApplicantData in a field and fills in name, head,
 * level, power and arena rank from it. Approving or refusing first records the applicant's role id
 * on the shared guild model, then sends the matching guild message carrying the same id.
 */
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Core.World;
using System;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Core.World.UI;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class FactionVertifyItem:ListItem
    {
        #region components;
        private UISprite frameSprite;
        private Image headImage;//头像
        private SimpleLabel levelSimpleLabel; //等级
        private UIPlus playerNameLabel;
        private SimpleLabel fightingLabel;//战斗力
        private SimpleLabel rankLabel;//战斗排行
        private SimpleButton BtnAgree;
        private SimpleButton BtnRefuse;
        #endregion

        /// <summary>
        /// The application shown by this row; every click handler reads it, so they rely on OnData
        /// having bound one first.
        /// </summary>
        private GuildApplicantData applyData;

        

        public FactionVertifyItem()
        {
            // Loads the row prefab; it must contain every child name looked up in
            // OnInitComponents.
            this.Load("Faction/FactionVerifyItem");
        }


        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            frameSprite = FindChildComponent<UISprite>("frameBg");
            headImage = FindChildComponent<Image>("headImage");
            levelSimpleLabel = FindChildComponent<SimpleLabel>("SimpleLabel_level");
            playerNameLabel = FindChildComponent<Game.UI.UIPlus>("player_nameLabel");
            fightingLabel = FindChildComponent<SimpleLabel>("SimpleLabel_fighting");
            rankLabel = FindChildComponent<SimpleLabel>("SimpleLabel_rank");
            BtnAgree = FindChildComponent<SimpleButton>("SimpleButton_agree");
            BtnAgree.Label = Lang.GetValue(MoudleName.faction, "agreeJoin");
            BtnRefuse = FindChildComponent<SimpleButton>("SimpleButton_refuse");
            BtnRefuse.Label = Lang.GetValue(MoudleName.faction, "refuseJoin");
            UIView.AddMouseClickEvent(BtnAgree.gameObject,OnAgree);
            UIView.AddMouseClickEvent(BtnRefuse.gameObject,OnRefuse);
            UIView.AddMouseClickEvent(headImage.gameObject,OnViewInfo);

            fightingLabel.Title = Lang.GetValue(MoudleName.faction, "fightPower");  //战力
            // The rank slot shows the applicant's arena rank under a fight-rank title.
            rankLabel.Title = Lang.GetValue(MoudleName.faction, "fightRank");  //战斗排行

        }

        protected override void OnData()
        {
            base.OnData();
            applyData = Data as GuildApplicantData;
            // A missing or differently typed Data leaves the row showing its previous contents.
            if (applyData == null) return;
            playerNameLabel.Text = applyData.name;

            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(applyData.leaderTempateId);
            // Name colour and frame follow the leader hero's star rating and stay unchanged when
            // the template is not found.
            if (heroTemplate != null)
            {
                playerNameLabel.Color = ColorType.GetColorByStar(heroTemplate.Star);
                frameSprite.spriteName = ColorType.GetFrameByStar(heroTemplate.Star);
            }
            headImage.Source = ResourcePath.GetCharHead(applyData.icon.ToString());
            levelSimpleLabel.Content = applyData.level.ToString();

            fightingLabel.Content = applyData.zhanli.ToString();
            rankLabel.Content = applyData.arenaRank.ToString();
        }

        private void OnAgree(object sender,EventArgs eventArgs)
        {
            // The applicant id is stored on the shared model before the approve message is sent.
            GuildModelLocator.Singleton.ApplyRoleUUID = applyData.roleUUID;
            GuildCGMessage.CG_GUILD_APPLY_JOIN(applyData.roleUUID);
        }

        private void OnRefuse(object sender,EventArgs eventArgs)
        {
            // Same order as OnAgree: store the applicant id, then send the reject message.
            GuildModelLocator.Singleton.ApplyRoleUUID = applyData.roleUUID;
            GuildCGMessage.CG_GUILD_REJECT_JOIN(applyData.roleUUID);
        }

        private void OnViewInfo(object sender, EventArgs e)
        {
            // A click on the player's own head shows a bubble instead of opening a profile.
            bool isSelf = applyData.roleUUID == PlayerModelLocator.Singleton.character.roleUUID ? true : false;
            if (isSelf)
            {
                string tip = Lang.GetValue(MoudleName.rank, "tipClickYourself");
                BubbleManager.Instance.ShowBubble(tip);
            }
            else
            {
                // Opens the friend window like the member row does, with MyFriend as the list type
                // but no guild name in the data.
                FriendManager.Singleton.ListType = FriendManager.FriendType.MyFriend;
                FriendInfoData data = new FriendInfoData
                {
                    name = applyData.name,
                    level = applyData.level,
                    roleUUID = applyData.roleUUID,
                    power = (int)applyData.zhanli,
                    icon = applyData.icon,
                    leaderTempateId = applyData.leaderTempateId,
                };
                WindowManager.ToggleView(Constant.WindowType.WINDOW_FRIEND, data);
            }

        }
    }
}
