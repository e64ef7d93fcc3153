/*
 * Equipment panel of the add-refine-item window: it lists candidate equipment for the current
 * operation, shows a selected/maximum counter and commits the selection on confirm. SetData
 * subscribes Refresh to the equipment-change notification, fills the list from RefineManager
 * according to CurOperationState, then draws the counter once. Clear resets the counter and
 * removes that subscription, so SetData and Clear are expected to be called in pairs. The
 * selection itself is kept in RefineManager's temporary equipment list, which the list rows change
 * and this panel reads.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.Refine
{
    internal class ContentEquip : UIWindow
    {
        private UIList equipList;
        private UILabel equipCountLabel;

        public ContentEquip(UnityEngine.GameObject obj)
        {
            base.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.equipList = this.FindChildComponent<UIList>("EquipList");
            // Each row is a UIRefineSelEquipItem, whose select box adds or removes its equipment
            // in RefineManager's temporary list.
            this.equipList.Initialize<UIRefineSelEquipItem>(5);
            this.equipCountLabel = this.FindChildComponent<UILabel>("Label_EquipCount");
            SimpleButton simpleButton = this.FindChildComponent<SimpleButton>("OkButton");
            simpleButton.Label = Lang.GetValue(MoudleName.common, "confirm");
            UIView.AddMouseClickEvent(simpleButton.gameObject, new EventHandler<EventArgs>(this.OnSubmitButton));
        }

        private void OnSubmitButton(object sender, EventArgs e)
        {
            // Saving, hiding the add-item window and notifying happen only inside the callback that
            // CheckPurpleEquip is handed, so confirming can stop before anything is saved.
            RefineManager.Singleton.CheckPurpleEquip(() =>
            {
                RefineManager.Singleton.SaveEquipListFromTemp();
                WindowManager.HideWindow(Constant.WindowType.WINDOW_ADD_REFINE_ITEM, false, false);
                NotificationManager.Instance.Notify("REFINE_SELECTED");
            });
        }

        public void SetData()
        {
            // This subscription is made on every SetData call, and Clear is the call that removes
            // it.
            NotificationManager.Instance.Subscribe("REFINE_SELECT_EQUIP_CHANGE", new NotificationManager.MsgCallback(this.Refresh));
            // Only the Refine and Reborn states fill the list here; any other state leaves the
            // data provider unchanged.
            switch (RefineManager.Singleton.CurOperationState)
            {
                case WindowRefine.OperationType.Refine:
                    this.equipList.SetDataProvider<CommonItemData>(RefineManager.Singleton.GetAllRefineEquipmentItem(true), true, true);
                    break;
                case WindowRefine.OperationType.Reborn:
                    this.equipList.SetDataProvider<CommonItemData>(RefineManager.Singleton.GetAllRebornEquipmentItem(), true, true);
                    break;
            }
            // Refresh ignores its message argument, so null is passed to draw the counter straight
            // away.
            this.Refresh((MessageObject)null);
        }

        private void Refresh(MessageObject eb)
        {
            // Example: 3 pieces in the temporary list with a maximum of 5 shows "3/5".
            this.equipCountLabel.text = RefineManager.Singleton.SelectTempEquipList.Count.ToString() + "/" + RefineManager.Singleton.GetMaxSelectCount().ToString();
        }

        public override void Clear()
        {
            // The counter is reset to zero selected without reading the temporary list.
            this.equipCountLabel.text = "0/" + RefineManager.Singleton.GetMaxSelectCount().ToString();
            NotificationManager.Instance.UnSubscribe("REFINE_SELECT_EQUIP_CHANGE", new NotificationManager.MsgCallback(this.Refresh));
        }
    }
}
