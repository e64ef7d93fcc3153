/*
 * Renders one row of a star ranking. The constructor loads the row prefab, OnInitComponents binds
 * its labels, background sprite and rank widget, and OnData fills them from a RaidRankData. The
 * row whose name equals the player's own character name gets the "bg2" background and white text.
 */
namespace Assets.Scripts.Game.Moudles.Map
{
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Widget;
    using UnityEngine;

    public class UIStarRankItem : ListItem
    {
        private const string MySelfBg = "bg2";
        private UILabel playerNameLbl;
        private UILabel starCountLbl;
        private UIRankTextItem rankTextItem;
        private UISprite spBg;
        private UILabel playerLv;
        private UILabel playerLvNameLabel;
        private string defaultBg;

        public UIStarRankItem()
        {
            Load("Map/UIStarRankingItem", null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            rankTextItem.Destroy();
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // The rank display is built from children with the "text_" prefix under the row root,
            // and OnDestroy must destroy it separately.
            rankTextItem = new UIRankTextItem(ViewRoot, "text_");
            playerNameLbl = FindChildComponent<UILabel>("Name", null);
            starCountLbl = FindChildComponent<UILabel>("StarCount", null);
            spBg = FindChildComponent<UISprite>("Bg", null);
            playerLvNameLabel = FindChildComponent<UILabel>("LvName", null);
            playerLv = FindChildComponent<UILabel>("LvValue", null);
            // The prefab's own sprite name is kept so that a row not belonging to the player can
            // be switched back to it after it showed "bg2".
            defaultBg = spBg.spriteName;
        }

        protected override void OnData()
        {
            base.OnData();
            RaidRankData data = Data as RaidRankData;
            // Data that is not a RaidRankData, including null, leaves the row as it was.
            if (data == null)
            {
                return;
            }
            // The player is recognised by name only, so any entry whose name equals the character
            // name is styled as the player's row.
            bool isSelf = data.name == PlayerModelLocator.Singleton.GetStringProperty(Constant.RoleProperties.CHARACTER_NAME);
            rankTextItem.SetRank(data.rank, false);
            playerNameLbl.text = data.name;
            spBg.spriteName = (data.name == PlayerModelLocator.Singleton.GetStringProperty(Constant.RoleProperties.CHARACTER_NAME)) ? "bg2" : defaultBg;
            starCountLbl.text = data.star.ToString();
            playerLv.text = data.level.ToString();
            if (isSelf)
            {
                playerLvNameLabel.color = playerNameLbl.color = playerLv.color = starCountLbl.color = Color.white;
            }
        }
    }
}
