/*
 * Binds one row of the activity raid list to a RaidActivityData. The row shows the activity name,
 * reward range, icon, first-stage energy cost and a lock overlay with the level or VIP
 * requirement. OnData reads the template, rebuilds the reward widget and sets IsOpen. The IsOpen
 * setter toggles the lock and prepares the tip text, and the click handlers then read IsOpen to
 * open the mission or description window or to show that tip. Rows are recycled, so each bind
 * overwrites the fields the previous bind set.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.ActivityRaid
{
    public class UIActivityRaidItem : ListItem
    {
        private UILabel titleLbl;
        private UILabel openLevelLabel;
        private GameObject lockObj;
        /// <summary>
        /// Tip shown when a locked row is clicked; it is filled only when the IsOpen setter
        /// receives false.
        /// </summary>
        private string noOpenTip = string.Empty;
        private RaidActivityData raidActivityData;
        private RaidActivityTemplate activityTemplate;
        private RaidTemplate raidTemplate;
        private UISprite[] widgets;
        private Transform dailyRewardItemParent;
        private UIDailyRewardItem dailyRewardItem;
        private Image activtyImage;
        private RaidStageTemplate raidStage;
        private UILabel costEnergyLabel;

        /// <summary>
        /// Looks up the title label on first use and caches it for later binds.
        /// </summary>
        private string Title { set { if (titleLbl == null) titleLbl = ViewRoot.transform.Find("Layer-Title/Title").GetComponent<UILabel>(); titleLbl.text = value; } }
        private bool isOpen;
        /// <summary>
        /// The setter reads activityTemplate, so it must run after OnData has assigned it.
        /// </summary>
        private bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (widgets == null)
                    widgets = ViewRoot.GetComponentsInChildren<UISprite>();

                isOpen = value;

                lockObj.SetActive(!isOpen);

                if (!isOpen)
                {
                    int characterLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
                    RaidTemplate raidTemp = RaidManager.Instance.GetRaidTemplate(activityTemplate.RaidId);
                    noOpenTip = Lang.GetValue(MoudleName.raid, "activityTip2", raidTemp.OpenLvl, activityTemplate.OpenVipLimit, activityTemplate.Name);

                    // Picks the lock text from the two requirements. With OpenLvl 30, level 25 and
                    // VIP limit 3 the combined text is used; level 35 with limit 3 gives the VIP
                    // text; level 25 with limit 0 gives the level text. With the level reached and
                    // a limit of 0, the label keeps its previous text.
                    if (activityTemplate.OpenVipLimit != 0 && raidTemp.OpenLvl > characterLevel)
                        openLevelLabel.text = Lang.GetValue(MoudleName.raid, "openLvlOrVip", raidTemp.OpenLvl, activityTemplate.OpenVipLimit);
                    else if (raidTemp.OpenLvl > characterLevel)
                        openLevelLabel.text = Lang.GetValue(MoudleName.raid, "openLevel", raidTemp.OpenLvl);
                    else if (activityTemplate.OpenVipLimit != 0)
                        openLevelLabel.text = Lang.GetValue(MoudleName.raid, "openVip", activityTemplate.OpenVipLimit);
                }
            }
        }

        public UIActivityRaidItem()
            : base()
        {
            Load("ActiveRaid/UIActiveRaidItem");
            AddChildMouseClickEvent("Desc", OnDesc);
            this.OnClick += OnClicked;

            dailyRewardItemParent = this.FindChildComponent<Transform>("Reward");
            openLevelLabel = this.FindChildComponent<UILabel>("Label_OpenLevel");
            activtyImage = FindChildComponent<Image>("Image_Item");
            costEnergyLabel = this.FindChildComponent<UILabel>("Label_Power");

            lockObj = FindChild("Lock");
        }

        /// <summary>
        /// Re-evaluates a locked row after a level change and rebinds it so the lock state and
        /// labels refresh. The row opens once the level reaches OpenLvl, matching the list window.
        /// </summary>
        private void CharLvlChangeHandler(MessageObject eb)
        {
            int characterLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);

            if (raidActivityData != null && !raidActivityData.IsOpen)
            {
                raidActivityData.IsOpen = (characterLevel >= raidTemplate.OpenLvl);
                Data = raidActivityData;
            }
        }

        private void OnClicked(object obj)
        {
            if (IsOpen)
            {
                // An open row still refuses entry while ActivityRestTimes is 0, the same count the
                // list window shows.
                if (RaidModelLocator.Instance.ActivityRestTimes == 0)
                {
                    BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.raid, "activityTip1"));
                    return;
                }
                // The row's data becomes the mission window's Data, which
                // WindowActivityMission.OnData reads.
                WindowManager.ToggleView(Constant.WindowType.WINDOW_ACTIVITYMISSION, raidActivityData);
            }
            else
            {
                BubbleManager.Instance.ShowBubble(noOpenTip);
            }
        }

        private void OnDesc(object sender, EventArgs e)
        {
            // The description is the template's Desc string, which WindowActivityRaidDesc shows as
            // its data.
            if (IsOpen)
                WindowManager.ToggleView(Constant.WindowType.WINDOW_ACTIVITYRAIDDESC, activityTemplate.Desc);
            else
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.raid, "activityTip3"));
        }

        protected override void OnData()
        {
            base.OnData();

            raidActivityData = Data as RaidActivityData;
            // Data of another type leaves the row showing its previous binding.
            if (raidActivityData == null)
                return;
            activityTemplate = raidActivityData.RaidActivityTemplate;
            Title = activityTemplate.Name;

            raidTemplate = RaidManager.Instance.GetRaidTemplate(activityTemplate.RaidId);
            var raidStages = RaidManager.Instance.GetStagesByRaidId(activityTemplate.RaidId);
            //only first level can set.
            raidStage = raidStages[0];

            int dropType = activityTemplate.DropItemType;

            // The reward widget is built again on each bind, so a recycled row shows the reward
            // of the activity it now holds.
            if (dailyRewardItem != null)
            {
                dailyRewardItem.Destroy();
            }
            dailyRewardItem = new UIDailyRewardItem((RewardConstent.RewardType)dropType, activityTemplate.DropItemTemplateId, dailyRewardItemParent, 77, 0);
            dailyRewardItem.RefreshRange(activityTemplate.DropMin, activityTemplate.DropMax);

            activtyImage.Source = ResourcePath.GetActivityIcon("c_0"+ activityTemplate.Icon);

            // Must follow the activityTemplate assignment above, because the setter reads it to
            // build the lock text.
            IsOpen = raidActivityData.IsOpen;
            costEnergyLabel.text = raidStage.CostEnergy.ToString();

            // Registers the row under an id built from its list index and routes the point
            // object's callback to the same click handler.
            string id = "btn_missiondailyitem" + ItemIndex;
            UIPointObject obj = new UIPointObject(ViewRoot, (o, e) => { OnClicked(o); });
            UIModelLocator.Singleton.AddUI(id, obj);
        }
    }
}
