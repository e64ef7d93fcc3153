/*
 * List row for one panjun ranking entry carried in MyPanjunRankInfoData. OnInitComponents
 * localizes the titles and caches the labels, the rank text widget, the head icon and the frame.
 * OnData fills them from the wrapped PanjunRankInfoData and picks the column title by rank type.
 * The view button asks the server for the row's character info by uuid.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class UIPanJunRankItem : ListItem
    {
        UIPlus nameLbl;
        UILabel nameLabel;
        UILabel lvlLbl;
        UILabel valueLbl;
        UILabel powerLbl;

        Image iconImage;
        UISprite frameSprite;

        UILabel gongXunTitle;
        UILabel damageTitle;
        UILabel powerTitle;
        UILabel btnViewFormation;

        UIRankTextItem rankTextItem;

        MyPanjunRankInfoData myPanjunRankInfoData;
        GameObject levlObj;

        public UIPanJunRankItem()
        {
            Load("PanJun/UIPanJunRankItem",null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            // Both fields come from the same Label_Name child: the UIPlus sets text and color, and
            // the UILabel supplies the width used to place the level.
            nameLbl = FindChildComponent<UIPlus>("Label_Name");
            nameLabel = FindChildComponent<UILabel>("Label_Name");
            lvlLbl = FindChildComponent<UILabel>("Label_Lv");
            valueLbl = FindChildComponent<UILabel>("ValueLbl");
            powerLbl = FindChildComponent<UILabel>("PowerValue");

            btnViewFormation = FindChildComponent<UILabel>("Label_Title");
            btnViewFormation.text = Lang.GetValue(MoudleName.chatWindow, "formation");

            gongXunTitle = FindChildComponent<UILabel>("GongXunTitle");
            gongXunTitle.text = Lang.GetValue(MoudleName.panjun, "gongxunLabel");
            damageTitle = FindChildComponent<UILabel>("DamageTitle");
            damageTitle.text = Lang.GetValue(MoudleName.panjun, "damageLabel");
            powerTitle = FindChildComponent<UILabel>("PowerTitle");
            powerTitle.text = Lang.GetValue(MoudleName.panjun, "powerLabel");

            rankTextItem = new UIRankTextItem(FindChild("RankTextItem"), "text_");

            iconImage = FindChildComponent<Image>("ItemImage");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            levlObj = FindChild("Lvl");

            AddChildMouseClickEvent("IconButton_View", OnViewFormation);
        }

        protected override void OnData()
        {
            base.OnData();
            // Kept in a field for OnViewFormation; a row given another data type keeps its
            // previous contents.
            myPanjunRankInfoData = Data as MyPanjunRankInfoData;
            if (myPanjunRankInfoData != null)
            {
                Game.Message.Data.PanjunRankInfoData data = myPanjunRankInfoData.Data;
                // Rank type 1 shows the gongxun title; any other type shows the damage title.
                bool isGongxun = myPanjunRankInfoData.RankType == 1;
                gongXunTitle.gameObject.SetActive(isGongxun);
                damageTitle.gameObject.SetActive(!isGongxun);

                nameLbl.Text = data.name;
                // Puts the level just right of the name: a name at x 40 that is 120 wide places it
                // at x 180, raised 5 units.
                levlObj.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x + nameLabel.width + 20, nameLabel.transform.localPosition.y + 5, 0);
                lvlLbl.text = data.level.ToString();
                valueLbl.text = data.rankValue.ToString();
                powerLbl.text = data.power.ToString();
                rankTextItem.SetRank(data.rank);

                iconImage.Source = Config.ResourcePath.GetCharHead(data.icon.ToString());

                Game.Template.Hero.HeroTemplate heroTemplate = Manager.HeroManager.Singleton.GetHeroTemplate(data.leaderTempateId);
                // With no hero template, the name color and frame keep their previous values.
                if(heroTemplate != null)
                {
                    nameLbl.Color = ColorType.GetColorByStar(heroTemplate.Star);
                    frameSprite.spriteName = ColorType.GetFrameByStar(heroTemplate.Star);
                }

            }
        }

        void OnViewFormation(object sender, System.EventArgs e)
        {
            // Uses the uuid of the data last passed to OnData.
            FriendCGMessage.CG_OTHER_CHARACTER_INFO(myPanjunRankInfoData.Data.uuid);
        }

    }
}
