/*
 * Shows the attribute page of a treasure's detail view and its action buttons. The page fills
 * three attribute sub-views (level, refine, description) from one item record and template. It
 * also shows, hides and lays out four buttons. SetData is the entry point: it stores the item,
 * refreshes the sub-views, rewinds the scroll area, then rebuilds the button row. The buttons then
 * act on the stored item. The upgrade button does not open anything itself; it calls back into
 * whatever Action the caller passed to SetData.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Formation;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Treasure
{
    class ContentTreasureDetailAttribute : UIWindow
    {
        private TreasureDetailLevelAttribute levelAttribute;
        private TreasureDetailRefineAttribute refineAttribute;
        private TreasureDetailDescAttribute descAttribute;

        private SimpleButton getBtn;
        private SimpleButton changeBtn;
        private SimpleButton unloadBtn;
        private SimpleButton upBtn;

        private CommonItemData itemData;
        private TreasureItemTemplate itemTemplate;

        /// <summary>
        /// Callback given by the owner of this page. The upgrade button calls it, so this page does
        /// not need to know how the upgrade view is opened.
        /// </summary>
        private Action OpenUpgrade;

        UITable table;
        UIScrollView scrollView;

        public ContentTreasureDetailAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            levelAttribute = new TreasureDetailLevelAttribute(FindChild("Attribute0_Level"));
            refineAttribute = new TreasureDetailRefineAttribute(FindChild("Attribute1_Refine"));
            descAttribute = new TreasureDetailDescAttribute(FindChild("Attribute2_Desc"));

            getBtn = FindChildComponent<SimpleButton>("SimpleButton_From");
            changeBtn = FindChildComponent<SimpleButton>("SimpleButton_Change");
            unloadBtn = FindChildComponent<SimpleButton>("SimpleButton_Unload");
            upBtn = FindChildComponent<SimpleButton>("SimpleButton_LevelUp");

            getBtn.Label = Lang.GetValue(MoudleName.common, "btnGetWay");
            changeBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnChange");
            unloadBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnUnload");
            upBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnUpgrade2");

            table = FindChildComponent<UITable>("Table");
            scrollView = FindChildComponent<UIScrollView>("ScrollView");

            AddMouseClickEvent(getBtn.gameObject, OnClickGet);
            AddMouseClickEvent(changeBtn.gameObject, OnClickChnage);
            AddMouseClickEvent(unloadBtn.gameObject, OnClickUnload);
            AddMouseClickEvent(upBtn.gameObject, OnClickUp);
        }

        /// <summary>
        /// Fixed local positions for the button row, one set per layout. The set in use depends on
        /// how many buttons SetButtonState leaves visible: one, two or four.
        /// </summary>
        Vector3 onePos = new Vector3(260, 45);
        Vector3[] twoPos = new Vector3[2]{
            new Vector3(90,45),
            new Vector3(418,45)
        };
        Vector3[] fourPos = new Vector3[4]{
            new Vector3(-5,45),
            new Vector3(190,45),
            new Vector3(365,45),
            new Vector3(540,45),
        };

        public void SetData(CommonItemData itemData, TreasureItemTemplate itemTemplate, Action OpenUpgrade)
        {
            this.itemData = itemData;
            this.itemTemplate = itemTemplate;
            levelAttribute.SetData(itemData, itemTemplate);
            refineAttribute.SetData(itemData, itemTemplate);
            descAttribute.SetData(itemTemplate);
            this.OpenUpgrade = OpenUpgrade;

            // Puts the scroll view back at its rest position and clears the clip offset before the
            // table is repositioned. Without this, a page reused for another item keeps the
            // previous item's scroll state.
            scrollView.transform.localPosition = new Vector3(-32, -2);
            scrollView.panel.clipOffset = new Vector2(0, 0);

            // The table must be laid out again before ResetPosition, because the sub-views above
            // may have changed their heights.
            table.Reposition();
            scrollView.ResetPosition();

            SetButtonState();
        }

        private void SetButtonState()
        {
            // Change and unload are shown only for a record whose wearIndex is not 0xff, and only
            // when the detail manager reports isFormation. Upgrade is shown for any non-null
            // record. As a result, change and unload are always shown or hidden together, and they
            // are shown only when upgrade is too. So the three branches below cover every
            // reachable case.
            bool active = itemData != null && itemData.wearIndex != 0xff;
            changeBtn.IsActive = active && TreasureDetailManager.Singleton.isFormation;
            unloadBtn.IsActive = active && TreasureDetailManager.Singleton.isFormation;
            upBtn.IsActive = itemData != null;

            // itemTemplate is read without a null check here, so SetData must be given a template.
            // Upgrade stays visible but is disabled for templates marked ExpTreasure.
            upBtn.isEnabled = !itemTemplate.ExpTreasure;
            if (changeBtn.IsActive && unloadBtn.IsActive && upBtn.IsActive)
            {
                // Four-button row: the upgrade button is narrowed to 152 so it fits the tighter
                // spacing. The two-button row below widens it to 200.
                getBtn.transform.localPosition = fourPos[0];
                changeBtn.transform.localPosition = fourPos[1];
                unloadBtn.transform.localPosition = fourPos[2];
                upBtn.transform.localPosition = fourPos[3];
                upBtn.Width = 152;
            }
            else if (!changeBtn.IsActive && !unloadBtn.IsActive && upBtn.IsActive)
            {
                getBtn.transform.localPosition = twoPos[0];
                upBtn.transform.localPosition = twoPos[1];
                upBtn.Width = 200;
            }
            else if (!changeBtn.IsActive && !unloadBtn.IsActive && !upBtn.IsActive)
            {
                getBtn.transform.localPosition = onePos;
            }
        }

        private void OnClickGet(object sender, System.EventArgs e)
        {
            // Opens the source-of-item window for this template's id, using the Item reward type.
            Moudles.Hero.WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, itemTemplate.Id, 0);
        }

        private void OnClickChnage(object sender, System.EventArgs e)
        {
            if (itemData != null && itemTemplate != null)
            {
                // Opens the treasure picker. It passes the slot the item is worn in and the
                // template's SubType, so the picker can offer items for that slot.
                WindowSelectTreasure.OpenSelectTreasure(1, itemData.wearIndex, itemTemplate.SubType);
            }
        }

        private void OnClickUnload(object sender, System.EventArgs e)
        {
            if (itemData != null && itemTemplate != null)
            {
                // The equipment index comes from the template's SubType through
                // FormationEquipTable. The change-equip message is sent with an empty string for
                // that index of the worn slot.
                byte index = (byte)FormationEquipTable.GetIndexFromSubType(itemTemplate.SubType);
                TeamCGMessage.CG_TEAM_CHANGE_EQUIP(itemData.wearIndex, index, string.Empty);
            }
            // The detail view is closed whether or not the message was sent.
            TreasureDetailManager.Singleton.CloseDetail();
        }

        private void OnClickUp(object sender, System.EventArgs e)
        {
            if (OpenUpgrade != null)
                OpenUpgrade();
        }
    }
}
