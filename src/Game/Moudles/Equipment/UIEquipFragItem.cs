/*
 * List row for an equipment fragment, loaded from the UIEquipmentFragItem prefab. OnData reads an
 * EquipChipInfoData, looks up its equipment template and draws the shared visuals through SetData
 * with no instance. It then shows owned against needed counts and swaps between a compose button
 * and a source button. The click handlers reuse the chip data and template cached by OnData, so
 * OnData must run before any click.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    class UIEquipFragItem : UIEquipBaseItem
    {
        private SimpleLabel fragCountLabel;
        private UIPlus fragPlus;
        private UILabel fragShortLabel;
        private SimpleButton combineBtn;
        private SimpleButton getBtn; 
        private EquipChipInfoData equipChipData;
        private Template.item.EquipItemTemplate equipItemTemplate;
        public UIEquipFragItem()
        {
            Load("Equipment/UIEquipmentFragItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            fragCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_FragCount");
            fragCountLabel.Title = Lang.GetValue(MoudleName.heroWindow, "fragCount"); 
            // Reaches into the SimpleLabel's skin for its content label so that the count text can
            // be recoloured.
            fragPlus = FindChildComponentByPath<UIPlus>("FragCount/SimpleLabel_FragCount/Skin/ContentLabel");
            fragShortLabel = FindChildComponent<UILabel>("Label_FragShort");
            combineBtn = FindChildComponent<SimpleButton>("SimpleButton_Combine");
            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            combineBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnCompose");
            getBtn.Label = Lang.GetValue(MoudleName.common, "btnGetWay");
            AddMouseClickEvent(combineBtn.gameObject, OnClickCombine);
            AddMouseClickEvent(getBtn.gameObject, OnClickGet);
            // A click on the row itself opens the item detail. The two buttons have handlers of
            // their own.
            AddMouseClickEvent(ViewRoot, OnClickItem); 
        }

        protected override void OnData()
        {
            base.OnData();
            // Data is expected to be an EquipChipInfoData.
            equipChipData = Data as EquipChipInfoData;
            equipItemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(equipChipData.templateId);
            // An unknown template id stops here, so the labels and buttons keep their previous
            // state.
            if (equipItemTemplate == null)
                return;
            SetData(equipItemTemplate);
            // Composition is possible once count reaches ComposeNeedCount. 8 of 10 shows "8/10" in
            // grey with the shortage label and the source button. 10 of 10 shows green with the
            // compose button.
            bool isCompose = equipChipData.count >= equipItemTemplate.ComposeNeedCount; //合成
            fragCountLabel.Content = string.Format("{0}/{1}", equipChipData.count, equipItemTemplate.ComposeNeedCount);
            fragPlus.Color = isCompose ? CSS.Styles.STYLE_GREEN_Label : CSS.Styles.STYLE_GRAY_Label;
            fragShortLabel.gameObject.SetActive(!isCompose);
            combineBtn.IsActive = isCompose;
            getBtn.IsActive = !isCompose; 
        }
        private void OnClickCombine(object sender, System.EventArgs e)
        {
            // Sends the compose request keyed by the fragment's template id.
            ItemCGMessage.CG_COMPOSE_ITEM(equipChipData.templateId);
        }

        private void OnClickGet(object sender, System.EventArgs e)
        {
            // Opens the acquisition-source window for the fragment reward type of this equipment.
            WindowFromWay.ShowFromWay(RewardConstent.RewardType.ItemFragment, equipItemTemplate.Id);
        }

        private void OnClickItem(object sender, System.EventArgs e)
        {
            // A null item passes only the template, because a fragment has no owned instance.
            EquipDetailManager.Singleton.OpenEquipDetail(null, equipItemTemplate, 0, false, true); 
        }
    }
}
