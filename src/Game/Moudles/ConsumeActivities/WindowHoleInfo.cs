/*
 * A window that explains one square of the treasure-hole board, from a RichmanGridTemplate passed
 * as Data. The title is chosen by grid type. Item squares show the reward section, filled from the
 * reward id in GridParams[0]. Every other type shows the description section with text for that
 * type. If Data is null or not a template, OnShow changes nothing and the previous contents stay.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Richman;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using static Assets.Scripts.Game.Message.Message.ActivityCGMessage;
using Assets.Scripts.Game.Template.reward;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowHoleInfo : UIWindow
    {
        private UILabel titleLabel;
        private SimpleButton closeButton;
        private UILabel tipLabel;
        private DropInfosDisplay rewardDisplay;
        private UILabel descLabel;
        private UnityEngine.GameObject rewardObj;
        private UnityEngine.GameObject descObj;
        /// <summary>
        /// Kept in a field so GetDescFromGridType can read the current square's GridParams. OnShow
        /// sets it before that call.
        /// </summary>
        private RichmanGridTemplate gridTemplate;

        public WindowHoleInfo()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            closeButton = FindChildComponent<SimpleButton>("SimpleButton_Close");
            closeButton.Label = Lang.GetValue(MoudleName.common, "confirm");
            rewardObj = FindChild("RewardObject");
            descObj = FindChild("DescObject");
            rewardDisplay = new DropInfosDisplay(FindChild("PrizesList"), true, true, RewardStyle.Normal, 92, true, true);
            tipLabel = FindChildComponent<UILabel>("Label_Tip");
            tipLabel.text = Lang.GetValue(MoudleName.treasureHole, "holeInfoTip");
            descLabel = FindChildComponent<UILabel>("Label_Desc");
            UIView.AddMouseClickEvent(closeButton.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            gridTemplate = Data as RichmanGridTemplate;
            if (gridTemplate == null)
            {
                return;
            }
            titleLabel.text = GetTitleFromGridType(gridTemplate.GridType);
            // The reward and description sections are exclusive: exactly one of them is active for
            // any grid type.
            rewardObj.SetActive(gridTemplate.GridType == GridType.Item);
            descObj.SetActive(!(gridTemplate.GridType == GridType.Item));
            if (gridTemplate.GridType == GridType.Item)
            {
                // For Item squares the first parameter is the reward id that DropInfosDisplay
                // resolves.
                rewardDisplay.Data = gridTemplate.GridParams[0];
            }
            else
            {
                descLabel.text = GetDescFromGridType(gridTemplate.GridType);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Maps each known grid type to its localized title. An unknown type returns an empty
        /// string, which leaves the title blank.
        /// </summary>
        private string GetTitleFromGridType(int type)
        {
            string typeTitle = string.Empty;
            switch (type)
            {
                case GridType.Item:
                    typeTitle = Lang.GetValue(MoudleName.treasureHole, "holeItem");
                    break;
                case GridType.Double:
                    typeTitle = Lang.GetValue(MoudleName.treasureHole, "holeDouble");
                    break;
                case GridType.Move:
                    typeTitle = Lang.GetValue(MoudleName.treasureHole, "holeMove");
                    break;
                case GridType.Random:
                    typeTitle = Lang.GetValue(MoudleName.treasureHole, "holeRandom");
                    break;
                case GridType.Shop:
                    typeTitle = Lang.GetValue(MoudleName.treasureHole, "holeShop");
                    break;
                default:
                    break;
            }
            return typeTitle;
        }

        /// <summary>
        /// There is no Item case, because OnShow never calls this for Item squares. An unknown type
        /// gives an empty description.
        /// </summary>
        private string GetDescFromGridType(int type)
        {
            string typeDesc = string.Empty;
            switch (type)
            {
                case GridType.Double:
                    // Double squares pass their first two parameters into the tip text, so their
                    // GridParams needs at least two entries.
                    typeDesc = Lang.GetValue(MoudleName.treasureHole, "holeDoubleTip", gridTemplate.GridParams[0], gridTemplate.GridParams[1]);
                    break;
                case GridType.Move:
                    typeDesc = Lang.GetValue(MoudleName.treasureHole, "holeMoveTip");
                    break;
                case GridType.Random:
                    typeDesc = Lang.GetValue(MoudleName.treasureHole, "holeRandomTip");
                    break;
                case GridType.Shop:
                    typeDesc = Lang.GetValue(MoudleName.treasureHole, "holeShopTip");
                    break;
                default:
                    break;
            }
            return typeDesc;
        }
    }
}
