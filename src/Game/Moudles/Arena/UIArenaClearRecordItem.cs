/*
 * Shows one arena clear record in a list. OnInitComponents finds the labels, sets their fixed
 * captions and blanks the values. It also hides the prize, title and failure objects, so the item
 * shows nothing until data is bound. OnData reads an ArenaClearData and fills in the record
 * number, honor, silver and exp. It then shows either a single reward item or the failure marker,
 * and the reward item is created once and reused by later records.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using UnityEngine;

    public class UIArenaClearRecordItem : ListItem
    {
        private UILabel timesLbl;
        private UILabel reputationLbl;
        private UILabel coinLbl;
        private UILabel expLbl;
        private Transform rewardItemParent;
        private UIRewardItem rewardItem;
        private GameObject failObj;
        private UILabel ReputationName;
        private UILabel CoinName;
        private UILabel ExpName;

        private GameObject title;
        private GameObject prizes;

        private UILabel rewardNameLabel;

        public UIArenaClearRecordItem()
        {
            Load("Arena/UIArenaClearRecordItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            ReputationName = FindChildComponent<UILabel>("ReputationName");
            ReputationName.text = Lang.GetValue(MoudleName.arena, "arenaGetSW");

            CoinName = FindChildComponent<UILabel>("CoinName");
            CoinName.text = Lang.GetValue(MoudleName.arena, "arenaGetSilver");

            ExpName = FindChildComponent<UILabel>("ExpName");
            ExpName.text = Lang.GetValue(MoudleName.arena, "arenaGetExp");

            timesLbl = FindChildComponent<UILabel>("TimesLbl");
            reputationLbl = FindChildComponent<UILabel>("ReputationLbl");
            coinLbl = FindChildComponent<UILabel>("CoinLbl");
            expLbl = FindChildComponent<UILabel>("ExpLbl");
            rewardItemParent = FindChildComponent<Transform>("RewardItem");
            failObj = FindChild("Failed");

            prizes = FindChild("Prizes");
            title = FindChild("Title");

            // Value labels start blank and the result objects start hidden. A reused item keeps
            // nothing from earlier data until OnData fills it.
            timesLbl.text = string.Empty;
            reputationLbl.text = string.Empty;
            coinLbl.text = string.Empty;
            expLbl.text = string.Empty;

            failObj.SetActive(false);

            prizes.SetActive(false);
            title.SetActive(false);
        }

        protected override void OnData()
        {
            base.OnData();

            ArenaClearData arenaClearData = Data as ArenaClearData;

            // The prize and title groups are turned on before the type check. When Data is not an
            // ArenaClearData they still show, with the value labels blank.
            prizes.SetActive(true);
            title.SetActive(true);

            if (arenaClearData != null)
            {
                // CurIndex counts from zero, so a record with CurIndex 2 passes 3 to
                // GetChinaNumber, and the result goes into the arenaCi pattern.
                timesLbl.text = string.Format(Lang.GetValue(MoudleName.arena, "arenaCi"), GameUtils.GetChinaNumber(arenaClearData.CurIndex + 1));
                reputationLbl.text = arenaClearData.Honor.ToString();
                coinLbl.text = arenaClearData.Silver.ToString();
                expLbl.text = arenaClearData.Exp.ToString();

                // A Win value of 0 takes the reward branch. Any other value hides the reward item,
                // if one exists, and shows the failure marker.
                if (arenaClearData.Win == 0)
                {
                    // The reward item is built on first use and kept. Its Name label is captured
                    // once here, and later records only make the item active again.
                    if (rewardItem == null)
                    {
                        rewardItem = new UIRewardItem(rewardItemParent, true, true,
                            RewardStyle.Normal, true);
                        rewardItem.SetNameLabel(UILabel.Overflow.ResizeHeight, 140);

                        rewardNameLabel = ComponentTool.FindChildComponent<UILabel>("Name", rewardItem.ViewRoot);
                    }
                    else
                    {
                        rewardItem.IsActive = true;
                    }

                    DropInfoData reward = arenaClearData.DropInfo;
                    rewardItem.SetData((RewardConstent.RewardType)reward.dropType, reward.dropTemplateId,
                        reward.dropCount);

                    // The name label resizes its height to fit a width of 140. A height no greater
                    // than the font size therefore means a single line. With fontSize 20 and
                    // height 20 the item sits at y 0, while a wrapped name of height 44 lifts it
                    // to y 22.
                    var isToLowPosY = rewardNameLabel.height <= rewardNameLabel.fontSize;

                    rewardItem.LocalPostion = new Vector3(0, isToLowPosY ? 0 : 22);

                    failObj.SetActive(false);
                }
                else
                {
                    // A failed record can arrive before any win has created the reward item, so it
                    // may still be null here.
                    if (rewardItem != null)
                    {
                        rewardItem.IsActive = false;
                    }

                    failObj.SetActive(true);
                }
            }
        }
    }
}
