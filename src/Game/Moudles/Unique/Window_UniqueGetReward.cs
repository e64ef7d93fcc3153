/*
 * Shows the reward earned when a star total is reached. OnData expects Data as an object array
 * holding the star total and then the stage id. It fetches that stage's reward list from
 * RaidManager and shows one tier of it in a single drop display. The button closes the window and
 * sends SUBPANEL_CLOSE.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Moudles.Unique
{
    public class Window_UniqueGetReward : Core.World.UI.UIWindow
    {
        private DropInfosDisplay dropInfosDisplay0;

        private UILabel starLabel;
        private UILabel levelLabel;
        private UILabel titleLabel;
        private UILabel PreLbl;
        private UILabel AfterLbl;
        /// <summary>
        /// Labelled with the btnGet text and wired to OnClickClose, so collecting simply closes the
        /// window.
        /// </summary>
        private Widget.SimpleButton SimpleButton_Add;

        public Window_UniqueGetReward()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ClearLabelContent();
            AddChildMouseClickEvent("SimpleButton_Add", OnClickClose);
            dropInfosDisplay0 = new DropInfosDisplay(FindChild("Layer-Drops0"), true, true, RewardStyle.Normal, 108, true, true);
            starLabel = this.FindChildComponent<UILabel>("StarLbl");
            titleLabel = FindChildComponent<UILabel>("Label_Name");
            titleLabel.text = Lang.GetValue(MoudleName.unique, "guankaTitle");

            PreLbl = FindChildComponent<UILabel>("PreLbl");
            PreLbl.text = Lang.GetValue(MoudleName.unique, "preLbl");

            AfterLbl = FindChildComponent<UILabel>("AfterLbl");
            AfterLbl.text = Lang.GetValue(MoudleName.unique, "afterLbl");

            SimpleButton_Add = FindChildComponent<Widget.SimpleButton>("SimpleButton_Add");
            SimpleButton_Add.Label = Lang.GetValue(MoudleName.unique, "btnGet");

        }

        protected override void OnData()
        {
            base.OnData();
            // obs[0] is the star total and obs[1] the stage id; both are unboxed as int.
            object[] obs = (object[])Data;
            int newRewardStar = (int)obs[0];
            starLabel.text = newRewardStar.ToString();
            int stageId = (int)obs[1];
            System.Collections.Generic.List<int> rewardList = RaidManager.Instance.GetUniqueRewardList(stageId);
            if (rewardList != null)
            {
                // Maps stars to a tier: 3 to 5 give 0, 6 to 8 give 1, exactly 9 gives 2, and any
                // other total keeps 0. For example, 7 stars select rewardList[1].
                int rewardIndex = 0;

                //策划方案修改为3星奖励第一档，6星奖励第二档，9星奖励第三档
                if (newRewardStar >= 3 && newRewardStar < 6)
                {
                    rewardIndex = 0;
                }
                else if (newRewardStar >= 6 && newRewardStar < 9)
                {
                    rewardIndex = 1;
                }
                else if (newRewardStar == 9)
                {
                    rewardIndex = 2;
                }
                // A tier past the end of the list clears the display. With two entries and 9
                // stars, index 2 exceeds 1 and the display gets null.
                dropInfosDisplay0.Data = rewardIndex <= rewardList.Count - 1 ? rewardList[rewardIndex] : null;
            }

        }

        private void OnClickClose(object sender, System.EventArgs e)
        {
            Hide();
            // Tells listeners that a sub panel closed, passing 0.
            NotificationManager.Instance.Notify(NotificationType.SUBPANEL_CLOSE, 0);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
