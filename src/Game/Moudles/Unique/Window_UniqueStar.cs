/*
 * Runs the sweep summary for the unique stages. OnData stores the UniqueInfoDataData and sends a
 * sweep request for curStageId. The reply arrives as a GC_UNIQUE_SWEEP notification handled by
 * RefreshView. RefreshView fills the list with one UIRewardListtem per reward result, writes the
 * stage range and total stars, and shows a box reward chosen by star count. Hiding clears the view
 * and notifies with payload 0, and the subscription made at init is dropped in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Unique
{
    public class Window_UniqueStar : UIWindow
    {
        /// <summary>
        /// Number of list items created up front, and the capacity of the empty list used by Clear.
        /// </summary>
        private const int MaxItem = 3;

        private UIList levelList;
        private UILabel label_LevelTitle;
        private DropInfosDisplay dropInfosDisplay0;

        private UniqueInfoDataData uniqueInfo;

        private UILabel Label_OneShotName;
        private UILabel Label_BoxRewardTitle;

        private SimpleButton SimpleButton_Finish;

        #region Override Method

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ClearLabelContent();
            levelList = this.FindChildComponent<UIList>("LevelList");
            levelList.Initialize<UIRewardListtem>(MaxItem);

            Label_OneShotName = this.FindChildComponent<UILabel>("Label_OneShotName");
            Label_OneShotName.text = Lang.GetValue(MoudleName.unique, "oneShotThreeStars");

            Label_BoxRewardTitle = this.FindChildComponent<UILabel>("Label_BoxRewardTitle");
            Label_BoxRewardTitle.text = Lang.GetValue(MoudleName.unique, "boxRewardTitle");

            SimpleButton_Finish = this.FindChildComponent<SimpleButton>("SimpleButton_Finish");
            SimpleButton_Finish.Label = Lang.GetValue(MoudleName.unique, "challengeFinish");

            label_LevelTitle = this.FindChildComponent<UILabel>("Label_LevelTitle");
            dropInfosDisplay0 = new DropInfosDisplay(FindChild("Grid"), false, true,
                RewardStyle.Normal, 94, true, true);

            AddChildMouseClickEvent("IconButton_Close", OnClickClose);
            AddChildMouseClickEvent("SimpleButton_Finish",OnClickClose);

            // Subscribed once per window instance. RefreshView reads uniqueInfo, so OnData must
            // have run before the reply arrives.
            NotificationManager.Instance.Subscribe(NotificationType.GC_UNIQUE_SWEEP, RefreshView);
        }

        private void RefreshView(MessageObject eb)
        {
            // The payload is an object array: index 0 holds the reward results and index 1 holds
            // the total star count as an int.
            object[] objects = (object[])eb.MsgValue;

            List<RewardResultData> resultList = (List<RewardResultData>)objects[0];
            UnityEngine.Debug.Log(resultList.Count);
            levelList.SetDataProvider(resultList);

            // The first and third templates of the group give the range text; for example, stage
            // indexes 4 and 6 become "4-6". The group list must hold at least three entries.
            List< RaidStageTemplate> templates = RaidManager.Instance.GetUniqueTemplateList(uniqueInfo.curStageId);
            RaidStageTemplate firstTemplate = templates[0];
            RaidStageTemplate lastTemplate = templates[2];
            string stageRange = string.Empty;
            if (firstTemplate != null && lastTemplate != null)
            {
                stageRange = firstTemplate.UniqueStageIndex + "-" + lastTemplate.UniqueStageIndex;
            }
            else
            {
                stageRange = string.Empty;
            }

            int totalStarCount = (int)objects[1];
            string starCountStr = totalStarCount.ToString();
            label_LevelTitle.text = Lang.GetValue(MoudleName.unique, "getAllStar", stageRange, starCountStr);
            

            // Maps the star total to a box reward slot: 0-3 stars pick slot 0, 4-6 pick slot 1 and
            // 7-9 pick slot 2. Totals outside 0-9 stay at slot 0. For example, 7 stars pick
            // rewardIds[2], and if the list has only two ids, nothing is shown.
            List<int> rewardIds = RaidManager.Instance.GetUniqueRewardList(uniqueInfo.curStageId);
            if (rewardIds != null)
            {
                int count = 0;
                if (totalStarCount >= 0 && totalStarCount <= 3)
                {
                    count = 0;
                }
                else if (totalStarCount > 3 && totalStarCount <= 6)
                {
                    count = 1;

                }
                else if (totalStarCount > 6 && totalStarCount <= 9)
                {
                    count = 2;

                }
                // Cast to object so the conditional can yield null; a slot beyond the end of the
                // list clears the display.
                dropInfosDisplay0.Data = count <= rewardIds.Count - 1 ? (object)rewardIds[count] : null;
            }
        }

        private void OnClickClose(object sender, EventArgs e)
        {
            // Both the close icon and the finish button only hide the window; cleanup happens in
            // OnHide.
            Hide();
        }

        protected override void OnData()
        {
            base.OnData();
            uniqueInfo = (UniqueInfoDataData)Data;
            // The view is filled only when the server reply arrives, not here.
            RaidCGMessage.CG_UNIQUE_SWEEP(uniqueInfo.curStageId);
        }

        /// <summary>
        /// Resets to an empty list, a blank title and a cleared reward display. It is called from
        /// OnHide so a reopened window starts empty.
        /// </summary>
        public override void Clear()
        {
            levelList.SetDataProvider(new List<RewardResultData>(MaxItem));
            label_LevelTitle.text = string.Empty;
            dropInfosDisplay0.Clear();
        }

        protected override void OnHide()
        {
            base.OnHide();
            NotificationManager.Instance.Notify(NotificationType.SUBPANEL_CLOSE, 0);
            this.Clear();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_UNIQUE_SWEEP, RefreshView);
        }

        #endregion
    }

    /// <summary>
    /// List row for one stage's sweep result; its constructor loads the layout from the
    /// Unique/UILevelItem resource.
    /// </summary>
    public class UIRewardListtem : ListItem
    {
        private UILabel labelName;
        private UILabel silverCount;
        private UILabel poweCount;
        private UILabel baoTitle1;
        private UILabel baoTitle2;
        private RewardResultData resultData;
        private UILabel SilverTitle;
        private UILabel WeiMingTitle;

        public UIRewardListtem()
        {
            Load("Unique/UILevelItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            SilverTitle = this.FindChildComponent<UILabel>("SilverTitle");
            SilverTitle.text = Lang.GetValue(MoudleName.unique, "getSilver");

            WeiMingTitle = this.FindChildComponent<UILabel>("WeiMingTitle");
            WeiMingTitle.text = Lang.GetValue(MoudleName.unique, "getWeiMing");

            labelName = this.FindChildComponent<UILabel>("Label_Name");
            silverCount = this.FindChildComponent<UILabel>("SilverCount");
            poweCount = this.FindChildComponent<UILabel>("PoweCount");

            baoTitle1 = this.FindChildComponent<UILabel>("BaoTitle1");
            baoTitle2 = this.FindChildComponent<UILabel>("BaoTitle2");
        }

        protected override void OnData()
        {
            base.OnData();
            resultData = Data as RewardResultData;
            // Looks up the stage to show its unique index. If no template is found, every label is
            // blanked.
            RaidStageTemplate t = RaidManager.Instance.GetRaidStageTemplate(resultData.stageId);
            if (t != null)
            {
                labelName.text = string.Format(Lang.GetValue(MoudleName.unique, "guan"), t.UniqueStageIndex);
                silverCount.text = resultData.sliver.ToString();
                poweCount.text = resultData.prestige.ToString();
                

                // Crit templates, looked up by the result's crit types, add a bracketed
                // description and a colour to each amount. An empty Desc shows nothing, and a
                // missing template leaves the colour as it was.
                UniqueRewardCritTemplate silverCrit
                    = RaidManager.Instance.GetUniqueRewardCrit(resultData.sliverCritType);
                if (silverCrit != null)
                {
                    baoTitle1.text = (!string.IsNullOrEmpty(silverCrit.Desc)) ? "(" + silverCrit.Desc + ")" : string.Empty;
                    baoTitle1.color = GetColor(silverCrit);
                }
                else
                {
                    baoTitle1.text = string.Empty;
                }


                UniqueRewardCritTemplate prestigeCrit
                    = RaidManager.Instance.GetUniqueRewardCrit(resultData.prestigeCritType);
                if (prestigeCrit != null)
                {
                    baoTitle2.text = (!string.IsNullOrEmpty(prestigeCrit.Desc)) ? "(" + prestigeCrit.Desc + ")" : string.Empty;
                    baoTitle2.color = GetColor(prestigeCrit);
                }
                else
                {
                    baoTitle2.text = string.Empty;
                }
            }
            else
            {
                labelName.text = string.Empty;
                silverCount.text = string.Empty;
                poweCount.text = string.Empty;
                baoTitle1.text = string.Empty;
                baoTitle2.text = string.Empty;
            }

        }

        /// <summary>
        /// The colour depends only on the crit template Id: 2 and 3 give magenta, 4 gives red, and
        /// any other Id gives white.
        /// </summary>
        private Color GetColor(UniqueRewardCritTemplate rewardTemplate)
        {
            if (rewardTemplate.Id == 2 || rewardTemplate.Id == 3)
            {
                return Color.magenta;
            }
            else if (rewardTemplate.Id == 4)
            {
                return Color.red;
            }
            return Color.white;
        }
    }
}
