/*
 * List row in the window that picks equipment for a formation slot, loaded from the
 * UISelectEquipmentItem prefab. OnData draws the item with its attributes computed from level and
 * wash bonuses. It counts how many bond (fetter) sets of the hero at WindowFormation.PositionIndex
 * this item would complete, and registers the select button with UIModelLocator. OnClickSelect
 * sends the equip change to the server for WindowEquipmentSelect.CurWearIndex. If another team
 * slot already wears the item, it first asks for confirmation.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Formation;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    class UISelectEquipItem : UIEquipBaseItem
    {
        private UILabel levelLabel;
        private UILabel attrLeftLabel;
        private UILabel attrRightLabel;
        private UILabel refineLabel;
        private SimpleButton selectBtn;
        /// <summary>
        /// Shows the number of completed bonds, and stays empty when that number is zero.
        /// </summary>
        private UILabel fatterCountLabel;

        private CommonItemData commonItemData;
        private EquipItemTemplate equipItemTemplate;
        public UISelectEquipItem()
        {
            Load("Equipment/UISelectEquipmentItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            attrLeftLabel = FindChildComponent<UILabel>("Label_AttLeft");
            attrRightLabel = FindChildComponent<UILabel>("Label_AttRight");
            refineLabel = FindChildComponent<UILabel>("Label_RefineLevel");
            selectBtn = FindChildComponent<SimpleButton>("SimpleButton_Select");
            selectBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnSelect"); 
            fatterCountLabel = FindChildComponent<UILabel>("Label_FatterCount"); 
            AddMouseClickEvent(ViewRoot, OnClickItem);
            AddMouseClickEvent(selectBtn.gameObject, OnClickSelect);
        }

        protected override void OnData()
        {
            base.OnData();
            // Data is expected to be a CommonItemData.
            commonItemData = Data as CommonItemData;
            equipItemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(commonItemData.templateId);
            SetData(equipItemTemplate, false, commonItemData);
            levelLabel.text = commonItemData.level.ToString();
            //属性 需要等级计算加成
            Dictionary<int, double> attrDic = new Dictionary<int, double>(); 
            // Each amended attribute grows linearly from level 1. BaseVal 100 with ValPL 5 at
            // level 3 gives 100 + 2 × 5 = 110.
            foreach (KeyValuePair<int, HeroAttrAmend> attrAmend in equipItemTemplate.AttrAmends)
            {
                if (attrDic.ContainsKey(attrAmend.Key))
                {
                    attrDic[attrAmend.Key] += attrAmend.Value.BaseVal + (commonItemData.level - 1) * attrAmend.Value.ValPL; 
                }
                else{
                    attrDic.Add(attrAmend.Key, attrAmend.Value.BaseVal + (commonItemData.level - 1) * attrAmend.Value.ValPL); 
                }
            }
            //洗练属性
            foreach (WashEffectPropertyData washAttr in commonItemData.washAttrs)
            {
                if (attrDic.ContainsKey(washAttr.effectPropKey))
                {
                    attrDic[washAttr.effectPropKey] += washAttr.effectPropVal;
                }
                else
                {
                    attrDic.Add(washAttr.effectPropKey, washAttr.effectPropVal);
                }
            }

            // Cleared before appending so recycled rows start empty. The loop below leaves out the
            // newline after the last entry.
            attrLeftLabel.text = string.Empty; attrRightLabel.text = string.Empty;
            int index = 0;
            int count = attrDic.Count;
            foreach (var item in attrDic)
            {
                attrLeftLabel.text += PropertiesType.GetNameByKey(item.Key) + ":";
                attrRightLabel.text += PropertiesType.GetAttrValue(item.Key, item.Value);
                if (index < count - 1)
                {
                    attrLeftLabel.text += "\n";
                    attrRightLabel.text += "\n";
                }
                ++index;
            }
            //洗练等级
            refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", commonItemData.refineLevel); 
            //是否可以装备 是否激活羁绊
            long heroUuid = PlayerModelLocator.Singleton.teamHeroUuids[WindowFormation.PositionIndex];
            //英雄数据
            HeroData heroData = HeroManager.Singleton.GetHerosById(heroUuid); 
            var template = HeroManager.Singleton.GetHeroTemplate(heroData.templateId); 
            // With no template, the row stops here. The bond label then keeps its earlier text and
            // the select button is not registered.
            if (template == null)
            {
                UnityEngine.Debug.Log(string.Format("hero {0} is null! ", heroData.templateId));
                return;
            }
            //当前已穿戴装备 
            var equipInfoList = EquipManager.Singleton.GetEquipInHero(heroData, 1); 
            //激活的羁绊数量
            int fatterCount = 0; 
            //羁绊模板
            foreach (int fetterId in template.Fetters)
            {
                var fetterTemplate = HeroManager.Singleton.GetHeroFettersTemplate(fetterId); 
                if(fetterTemplate == null)
                {
                    break; 
                }
                // Only type 2 bonds that list this item are counted.
                if (fetterTemplate.FettersType == 2 && fetterTemplate.FettersParams.Contains(commonItemData.templateId))
                {
                    bool isFinsh = true; 
                    foreach (int itemId in fetterTemplate.FettersParams)
                    {
                        // Zero entries are skipped, and this item counts as worn. For params {A,
                        // B, 0}, with this item A and B already worn, the bond is complete.
                        if (itemId != 0 && !equipInfoList.Contains(itemId) && itemId != commonItemData.templateId)
                        {
                            isFinsh = false;
                            break; 
                        }
                    }
                    if (isFinsh)
                        fatterCount++; 
                }
            }
            fatterCountLabel.text = string.Empty;
            if (fatterCount > 0)
            {
                fatterCountLabel.text = Lang.GetValue(MoudleName.heroWindow, "activeFatter", fatterCount);
            }
            // The key includes ItemIndex so that each row's select button is registered under its
            // own name.
            UIModelLocator.Singleton.AddUI("btn_formationselectequip" + ItemIndex.ToString(), new UIPointObject(selectBtn.gameObject, OnClickSelect));
        }

        private void OnClickSelect(object sender, System.EventArgs e)
        {
            if (commonItemData != null)
            {
                // 0xff marks an item worn in no team slot. Any other value indexes teamHeroUuids
                // to find the hero now wearing it.
                var hasEquipInFomation = commonItemData.wearIndex;
                // The slot in the formation's equip table comes from the item's sub-type.
                var equipPosition = (byte)(FormationEquipTable.GetIndexFromSubType(equipItemTemplate.SubType)); 
                if(hasEquipInFomation != 0xff)
                {
                    long heroUuid = PlayerModelLocator.Singleton.teamHeroUuids[hasEquipInFomation];
                    HeroData heroData = PlayerModelLocator.Singleton.heros.Find(h => h.uuid == heroUuid); 
                    var template = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
                    string content = Lang.GetValue(MoudleName.equipWindow, "commitChange", template.Name); 
                    // The change is sent only if the player confirms the alert that names the
                    // current wearer. Cancelling sends nothing.
                    TipManager.Instance.Alert(-1, content, true, delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            TeamCGMessage.CG_TEAM_CHANGE_EQUIP((byte)WindowEquipmentSelect.CurWearIndex, equipPosition, commonItemData.uuid); 
                        }
                    }, null, null, Lang.GetValue(MoudleName.equipWindow, "changeTitle"));
                }
                else
                {
                    TeamCGMessage.CG_TEAM_CHANGE_EQUIP((byte)WindowEquipmentSelect.CurWearIndex, equipPosition, commonItemData.uuid); 
                }
                
            }
        }

        private void OnClickItem(object sender, System.EventArgs e)
        {
            // Opens the detail view from the template only, without the instance data.
            EquipDetailManager.Singleton.OpenEquipDetail(null, equipItemTemplate, 0);
        }
    }
}
