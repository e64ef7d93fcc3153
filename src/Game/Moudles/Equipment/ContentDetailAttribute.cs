/*
 * Fills the attribute panel of an equipment detail view. SetData passes an owned item, which may
 * be null, and its template to the level, refine, star, suit and description sections. The star
 * and suit sections appear only when they apply. It then lays out the table and scroll view twice
 * and arranges the action buttons by how many are visible. The buttons open acquisition ways, open
 * equipment selection, send an unequip message and close the detail, or run the upgrade callback
 * the caller supplied. The upgrade button is also registered with UIModelLocator under
 * "btn_equipdetailupgrade".
 */
namespace Assets.Scripts.Game.Moudles.Equipment
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Formation;
    using Assets.Scripts.Game.Moudles.Hero;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.Template.itemconf;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    internal class ContentDetailAttribute : UIWindow
    {
        private EquipDetailLevelAttribute levelAttribute;
        private EquipDetailRefineAttribute refineAttribute;
        private EquipDetailStarAttribute starAttribute;
        private EquipDetailSuitAttribute suitAttribute;
        private EquipDetailDescAttribute descAttribute;
        private SimpleButton getBtn;
        private SimpleButton changeBtn;
        private SimpleButton unloadBtn;
        private SimpleButton upBtn;
        private CommonItemData itemData;
        private EquipItemTemplate itemTemplate;
        private Action OpenUpgrade;
        private UITable table;
        private UIScrollView scrollView;
        /// <summary>
        /// Preset button positions for one, two or four visible buttons; SetButtonState picks the
        /// set that matches the buttons it activates.
        /// </summary>
        private Vector3 onePos = new Vector3(260f, 45f);
        private Vector3[] twoPos = new Vector3[] { new Vector3(90f, 45f), new Vector3(418f, 45f) };
        private Vector3[] fourPos = new Vector3[] { new Vector3(-5f, 45f), new Vector3(190f, 45f), new Vector3(365f, 45f), new Vector3(540f, 45f) };

        /// <summary>
        /// Wraps an existing GameObject as the view root instead of loading its own layout.
        /// </summary>
        public ContentDetailAttribute(GameObject obj)
        {
            base.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            this.levelAttribute = new EquipDetailLevelAttribute(base.FindChild("Attribute0_Level", null));
            this.refineAttribute = new EquipDetailRefineAttribute(base.FindChild("Attribute1_Refine", null));
            this.starAttribute = new EquipDetailStarAttribute(base.FindChild("Attribute2_Star", null));
            this.suitAttribute = new EquipDetailSuitAttribute(base.FindChild("Attribute3_Suit", null));
            this.descAttribute = new EquipDetailDescAttribute(base.FindChild("Attribute4_Desc", null));
            this.getBtn = this.FindChildComponent<SimpleButton>("SimpleButton_From");
            this.changeBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Change");
            this.unloadBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Unload");
            this.upBtn = this.FindChildComponent<SimpleButton>("SimpleButton_LevelUp");
            this.getBtn.Label = UI.Lang.GetValue(MoudleName.common, "btnGetWay");
            this.changeBtn.Label = UI.Lang.GetValue(MoudleName.equipWindow, "btnChange");
            this.unloadBtn.Label = UI.Lang.GetValue(MoudleName.equipWindow, "btnUnload");
            this.upBtn.Label = UI.Lang.GetValue(MoudleName.equipWindow, "btnUpgrade2");
            this.table = this.FindChildComponent<UITable>("Table");
            this.scrollView = this.FindChildComponent<UIScrollView>("ScrollView");
            AddMouseClickEvent(this.getBtn.gameObject, new EventHandler<EventArgs>(this.OnClickGet));
            AddMouseClickEvent(this.changeBtn.gameObject, new EventHandler<EventArgs>(this.OnClickChnage));
            AddMouseClickEvent(this.unloadBtn.gameObject, new EventHandler<EventArgs>(this.OnClickUnload));
            AddMouseClickEvent(this.upBtn.gameObject, new EventHandler<EventArgs>(this.OnClickUp));
            // The registered entry points at OnClickUp, so triggering it through UIModelLocator
            // behaves like clicking the upgrade button.
            UIModelLocator.Singleton.AddUI("btn_equipdetailupgrade", new UIPointObject(this.upBtn.gameObject, new Action<object, EventArgs>(this.OnClickUp), 0.2f, false, null, false, false));
        }

        public void SetData(CommonItemData itemData, EquipItemTemplate itemTemplate, Action OpenUpgrade)
        {
            this.itemData = itemData;
            this.itemTemplate = itemTemplate;
            this.levelAttribute.SetData(itemData, itemTemplate);
            this.refineAttribute.SetData(itemData, itemTemplate);
            // The star section needs an owned item, a template that passes CheckEquipStar, and
            // function 0x3f not closed by service. ContentDetailEquipInfo.Refresh and
            // ContentDetailUpgrade.SetData test the same function id.
            bool isActive = ((itemData != null) && EquipManager.Singleton.CheckEquipStar(itemTemplate)) && !FuncOpenManager.Instance.IsCloseFuncByService(0x3f);
            this.starAttribute.IsActive = isActive;
            if (isActive)
            {
                this.starAttribute.SetData(itemData, itemTemplate);
            }
            // A null suit template hides the suit section; otherwise the section gets the
            // template's star value along with the item.
            EquipSuitTemplate equipmentSuitTemplate = ItemManager.Singleton.GetEquipmentSuitTemplate(itemTemplate.SuitId);
            if (equipmentSuitTemplate == null)
            {
                this.suitAttribute.IsActive = false;
            }
            else
            {
                this.suitAttribute.IsActive = true;
                this.suitAttribute.SetData(equipmentSuitTemplate, itemData, itemTemplate.Star);
            }
            // The description depends only on the template, so it is filled even when no item is
            // owned.
            this.descAttribute.SetData(itemTemplate);
            this.OpenUpgrade = OpenUpgrade;
            // Layout runs immediately and again 0.1 s later, so the table and scroll view are
            // recomputed once more after the section visibility changes above have been applied.
            this.table.Reposition();
            this.scrollView.ResetPosition();
            GameUtils.DelayExcute(0.1f, delegate {
                this.table.Reposition();
                this.scrollView.ResetPosition();
            });
            this.SetButtonState();
        }

        private void SetButtonState()
        {
            // A wearIndex of 0xff counts as not worn, and a null item counts as not worn.
            bool isWorn = (this.itemData != null) && (this.itemData.wearIndex != 0xff);
            // Change and unload appear only for a worn item opened from a formation; both take the
            // same value.
            this.changeBtn.IsActive = isWorn && EquipDetailManager.Singleton.isFormation;
            this.unloadBtn.IsActive = isWorn && EquipDetailManager.Singleton.isFormation;
            this.upBtn.IsActive = this.itemData != null;
            // The three branches cover every reachable state. Change and unload are always equal,
            // and either being active needs a non-null item, which also activates upgrade. So the
            // states are: all four buttons (fourPos, upgrade width 0x98), only get and upgrade
            // (twoPos, width 200), or get alone (onePos).
            if ((this.changeBtn.IsActive && this.unloadBtn.IsActive) && this.upBtn.IsActive)
            {
                this.getBtn.transform.localPosition = this.fourPos[0];
                this.changeBtn.transform.localPosition = this.fourPos[1];
                this.unloadBtn.transform.localPosition = this.fourPos[2];
                this.upBtn.transform.localPosition = this.fourPos[3];
                this.upBtn.Width = 0x98;
            }
            else if (((!this.changeBtn.IsActive && !this.unloadBtn.IsActive) && this.upBtn.IsActive))
            {
                this.getBtn.transform.localPosition = this.twoPos[0];
                this.upBtn.transform.localPosition = this.twoPos[1];
                this.upBtn.Width = 200;
            }
            else if ((!this.changeBtn.IsActive && !this.unloadBtn.IsActive) && !this.upBtn.IsActive)
            {
                this.getBtn.transform.localPosition = this.onePos;
            }
        }

        private void OnClickChnage(object sender, EventArgs e)
        {
            if ((this.itemData != null) && (this.itemTemplate != null))
            {
                WindowEquipmentSelect.OpenSelectEquipment(1, this.itemData.wearIndex, this.itemTemplate.SubType);
            }
        }

        private void OnClickGet(object sender, EventArgs e)
        {
            // Uses reward type 3 when EquipDetailManager reports a fragment and 1 otherwise, with
            // the template id.
            WindowFromWay.ShowFromWay((RewardConstent.RewardType)(EquipDetailManager.Singleton.isFrag ? 3 : 1), this.itemTemplate.Id, 0);
        }

        private void OnClickUnload(object sender, EventArgs e)
        {
            if ((this.itemData != null) && (this.itemTemplate != null))
            {
                // The formation slot is derived from the template subtype and narrowed to byte for
                // the team change message.
                byte index = (byte) FormationEquipTable.GetIndexFromSubType(this.itemTemplate.SubType);
                TeamCGMessage.CG_TEAM_CHANGE_EQUIP(this.itemData.wearIndex, index, string.Empty);
            }
            // The detail closes whether or not the unequip message was sent.
            EquipDetailManager.Singleton.CloseDetail();
        }

        private void OnClickUp(object sender, EventArgs e)
        {
            // Does nothing when SetData was given no upgrade callback.
            if (this.OpenUpgrade != null)
            {
                this.OpenUpgrade();
            }
        }
    }
}
