/*
 * Drives the fashion recast tab and two fashion attribute panels. ContentRecast lists the player's
 * same-sex fashions, and its OnSelectEquip shows the selected fashion's level and current
 * attributes, the next level's values below max level, and the fixed gold cost. OnClickRecast
 * checks wear state, level and gold before sending the reborn request. The GC_REBORN_AVATAR_GETS
 * notification opens the recast view with the item prepended, and GC_ITEM_UPDATE of type 5 redraws
 * the tab. FashionBaseAttribute shows a fashion's first two base props, and
 * FashionCombineAttribute shows its suit name, up to two suit bonuses and two needed pieces.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.avatar;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Skill;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class ContentRecast : UIWindow
    {
        private UILabel currentLabel;
        private UILabel targetLabel;

        private UIHeroUpAttrItem hpAttr;
        private UIHeroUpAttrItem atkAttr;
        private UIHeroUpAttrItem phyDefAttr;
        private UIHeroUpAttrItem magicDefAttr;

        private UILabel euqipLeveLabel;
        private UILabel equipDescLabel;
        private SimpleButton btnRecast;
        private SimpleLabel goldLabel;
        private UIList equipList;
        private ContentFashionInfo contentInfo;

        private AvatarItemTemplate avatarItemTemplate;
        private CommonItemData commonItemData;
        public ContentRecast(Transform trans)
        {
            // Once the "Fashion/Content_Recast" prefab loads, the callback shows the view under
            // trans; filling the list is left to Show(ContentFashionInfo).
            Load("Fashion/Content_Recast", (obj) =>
            {
                Show(trans);
            });
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            currentLabel = FindChildComponent<UILabel>("Label_CurrentLevel");
            targetLabel = FindChildComponent<UILabel>("Label_TargetLevel");
            hpAttr = new UIHeroUpAttrItem(FindChild("Attr0_Hp"));
            atkAttr = new UIHeroUpAttrItem(FindChild("Attr1_Atk"));
            phyDefAttr = new UIHeroUpAttrItem(FindChild("Attr2_PhyDefense"));
            magicDefAttr = new UIHeroUpAttrItem(FindChild("Attr3_MagicDefense"));
            euqipLeveLabel = FindChildComponent<UILabel>("Label_EquipLevel");
            equipDescLabel = FindChildComponent<UILabel>("Label_EquipDesc");
            // The recast button is the child named "SimpleButton_Up", and its label is replaced
            // with the recast text further down.
            btnRecast = FindChildComponent<SimpleButton>("SimpleButton_Up");
            goldLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Gold");
            equipList = FindChildComponent<UIList>("EquipList");
            equipList.Initialize<FashionEquipItem>(6);
            equipList.onChange += OnSelectEquip;
            hpAttr.Title = PropertiesType.GetNameByKey(301);
            atkAttr.Title = PropertiesType.GetNameByKey(302);
            phyDefAttr.Title = PropertiesType.GetNameByKey(304);
            magicDefAttr.Title = PropertiesType.GetNameByKey(306);
            btnRecast.Label = Lang.GetValue(MoudleName.fashion, "btnRecast");
            equipDescLabel.text = Lang.GetValue(MoudleName.fashion, "recastTip");
            AddMouseClickEvent(btnRecast.gameObject, OnClickRecast);
        }
        /// <summary>
        /// Each Show subscribes both handlers and OnHide unsubscribes them, so calls are expected
        /// in Show/OnHide pairs. contentInfo is stored before the list gets data because
        /// OnSelectEquip uses it for every selection.
        /// </summary>
        internal void Show(ContentFashionInfo contentInfo)
        {
            this.contentInfo = contentInfo;
            int sex = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SEX);
            List<AvatarItemTemplate> list = ItemManager.Singleton.GetAvatarListBySex(sex);
            list.Sort(FashionManager.Singleton.FashionSort);
            equipList.SetDataProvider(list);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REBORN_AVATAR_GETS, GC_REBORN_AVATAR_GETS);
            NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", GC_ITEM_UPDATE);
        }

        private void GC_ITEM_UPDATE(MessageObject eb)
        {
            // The payload must be an object array whose first entry is a boxed byte and whose
            // second is a CommonItemData; an entry of any other type makes its cast throw.
            object[] objs = (object[])eb.MsgValue;
            byte updateType = (byte)objs[0];
            CommonItemData itemData = (CommonItemData)objs[1];

            // Only update type 5 triggers a redraw, and it redraws the current selection and every
            // list cell whichever item changed.
            if (updateType == 5)
            {
                OnSelectEquip();
                int index = 0;
                foreach (object obj in equipList.DataProvider)
                {
                    equipList.UpdateItemData(index, obj, false);
                    index++;
                }
            }

        }

        private void OnSelectEquip()
        {
            // Unlike the level-up tab, this shows current attributes at every level including max;
            // only the next-level values depend on level < maxLevel.
            avatarItemTemplate = equipList.SelectedItem as AvatarItemTemplate;
            contentInfo.SetData(avatarItemTemplate, true);
            commonItemData = FashionManager.Singleton.GetCommomItemData(avatarItemTemplate.Id);
            int level = commonItemData.level;
            currentLabel.text = level.ToString();
            int targetLevel = level + 1;
            // As in the level-up tab, max level is the count of enhance entries for this fashion,
            // and the indexer throws for an id without entries.
            int maxLevel = FashionManager.Singleton.enhanceDicts[avatarItemTemplate.Id].Count;

            Dictionary<int, double> lvAttrs = FashionManager.Singleton.GetAvatatLevelAttrs(level, avatarItemTemplate.Id);
            double val = lvAttrs.ContainsKey(301) ? lvAttrs[301] : 0;
            hpAttr.CurrentValue = val.ToString();
            val = lvAttrs.ContainsKey(302) ? lvAttrs[302] : 0;
            atkAttr.CurrentValue = val.ToString();
            val = lvAttrs.ContainsKey(304) ? lvAttrs[304] : 0;
            phyDefAttr.CurrentValue = val.ToString();
            val = lvAttrs.ContainsKey(306) ? lvAttrs[306] : 0;
            magicDefAttr.CurrentValue = val.ToString();

            if (level < maxLevel)
            {
                currentLabel.transform.localPosition = new Vector3(-157, 143);
                targetLabel.gameObject.SetActive(true);
                targetLabel.text = targetLevel.ToString();
                // Each row gets its value from the next level's map through SetAddValue, and a key
                // missing from the map counts as 0.
                lvAttrs = FashionManager.Singleton.GetAvatatLevelAttrs(targetLevel, avatarItemTemplate.Id);
                val = lvAttrs.ContainsKey(301) ? lvAttrs[301] : 0;
                hpAttr.SetAddValue(val, true, false);
                val = lvAttrs.ContainsKey(302) ? lvAttrs[302] : 0;
                atkAttr.SetAddValue(val, true, false);
                val = lvAttrs.ContainsKey(304) ? lvAttrs[304] : 0;
                phyDefAttr.SetAddValue(val, true, false);
                val = lvAttrs.ContainsKey(306) ? lvAttrs[306] : 0;
                magicDefAttr.SetAddValue(val, true, false);
            }
            else
            {
                currentLabel.transform.localPosition = new Vector3(-10, 143);
                targetLabel.gameObject.SetActive(false);
                hpAttr.SetAddValue(0, false);
                atkAttr.SetAddValue(0, false);
                phyDefAttr.SetAddValue(0, false);
                magicDefAttr.SetAddValue(0, false);
            }
            // The gold cost is the single RecastGold value from FashionManager, shown here
            // whatever the level and checked again in OnClickRecast.
            goldLabel.Content = FashionManager.Singleton.RecastGold.ToString();
            euqipLeveLabel.text = Lang.GetValue(MoudleName.fashion, "currentEquipLevel", level);
        }

        private void OnClickRecast(object sender, EventArgs e)
        {
            // The checks run in this order, and the first one that fails shows its message and
            // stops: wearIndex 0, level 1 or below, then RecastGold above TotalGold. Example: a
            // level 1 item with wearIndex 2 stops at the level check.
            if (commonItemData.wearIndex == 0)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.fashion, "wearNoRecast"));
                return;
            }
            if (commonItemData.level <= 1)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.fashion, "conntTip"));
                return;
            }
            if (FashionManager.Singleton.RecastGold > PlayerModelLocator.Singleton.TotalGold)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipNoGold"));
                return;
            }
            LianhuaCGMessage.CG_REQ_REBORN_AVATAR(commonItemData.uuid);
        }

        private void GC_REBORN_AVATAR_GETS(MessageObject eb)
        {
            // The recast view gets a list with the item data at index 0, its template at index 1
            // and the payload entries after them; a payload of three objects gives a list of five.
            List<object> listData = new List<object>((object[])eb.MsgValue);
            listData.Insert(0, commonItemData);
            listData.Insert(1, avatarItemTemplate);
            WindowManager.ToggleView(WindowType.WINDOW_RECAST_VIEW, listData);
        }

        protected override void OnHide()
        {
            base.OnHide();
            NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", GC_ITEM_UPDATE);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REBORN_AVATAR_GETS, GC_REBORN_AVATAR_GETS);
        }
    }



    /// <summary>
    /// A HeroBaseAttribute panel retitled for fashions, with two rows for base properties.
    /// </summary>
    class FashionBaseAttribute : HeroBaseAttribute
    {
        private UISelfAttrItem attr1Item;
        private UISelfAttrItem attr2Item;
        public FashionBaseAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.fashion, "baseAttrTitle");
            attr1Item = new UISelfAttrItem(FindChild("SelfAttr_1"));
            attr2Item = new UISelfAttrItem(FindChild("SelfAttr_2"));
        }
        /// <summary>
        /// Only BaseProps[0] and [1] are read, so the template needs at least two base props (fewer
        /// throws), and any further props are not shown. The inner braces only scope each row's
        /// assignments.
        /// </summary>
        public void SetData(AvatarItemTemplate avatarItemTemplate)
        {
            Assets.Scripts.Game.Template.item.AmendTemplate template = avatarItemTemplate.BaseProps[0];
            {
                attr1Item.Name = PropertiesType.GetNameByAmendKey(template.AmendKey);
                attr1Item.Value = PropertiesType.GetValueByAmendKey(template.AmendKey, template.AmendValue);
            }
            template = avatarItemTemplate.BaseProps[1];
            {
                attr2Item.Name = PropertiesType.GetNameByAmendKey(template.AmendKey);
                attr2Item.Value = PropertiesType.GetValueByAmendKey(template.AmendKey, template.AmendValue);
            }
        }
    }
    /// <summary>
    /// A HeroBaseAttribute panel retitled for suits, showing the suit name, bonus text and two
    /// needed-piece rows.
    /// </summary>
    class FashionCombineAttribute : HeroBaseAttribute
    {
        private UIPlus nameLabel;
        private UIPlus addLabel;
        private UINeedSuitItem suitItem1;
        private UINeedSuitItem suitItem2;
        public FashionCombineAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.fashion, "combineTitle");
            nameLabel = FindChildComponent<UIPlus>("Label_CombineName");
            addLabel = FindChildComponent<UIPlus>("Label_AddAttr");
            suitItem1 = new UINeedSuitItem(FindChild("NeedSuitItem0"));
            suitItem2 = new UINeedSuitItem(FindChild("NeedSuitItem1"));
        }

        public void SetData(AvatarItemTemplate avatarItemTemplate)
        {
            // The name colour follows the selected fashion's star rather than any suit value.
            AvatarSuitTemplate avatarSuitTemplate = FashionManager.Singleton.GetSuitTemplateByEquipId(avatarItemTemplate.Id);
            nameLabel.Text = avatarSuitTemplate.SuitName;
            nameLabel.Color = ColorType.GetColorByStar(avatarItemTemplate.Star);
            List<string> attrs = FashionManager.Singleton.GetSuitAttrs(avatarSuitTemplate);
            // Up to two bonus lines are shown: no bonuses give an empty label, one gives that
            // line, and two or more give the first two joined by a newline, so any third bonus is
            // dropped.
            int count = attrs.Count;
            string addTempValue = string.Empty;
            if (count == 1)
            {
                addTempValue = attrs[0];
            }
            else if (count >= 2)
            {
                addTempValue = attrs[0] + "\n" + attrs[1];
            }
            addLabel.Text = addTempValue;

            // This needs at least two EquipIds. The bonus takes the STYLE_GREEN_TIP_Label style
            // only when both pieces are owned, and the break style otherwise.
            bool containEquip = FashionManager.Singleton.IsContainEquips(avatarSuitTemplate.EquipIds[0]);
            bool containEquip1 = FashionManager.Singleton.IsContainEquips(avatarSuitTemplate.EquipIds[1]);
            bool isDouble = containEquip && containEquip1;
            addLabel.Color = isDouble ? Styles.STYLE_GREEN_TIP_Label : Styles.STYLE_LIGHT_GRAY_TEXT_Label;
            // Each needed-piece row gets its equip id and whether it is owned, the same flags that
            // choose the bonus colour above.
            suitItem1.SetData(avatarSuitTemplate.EquipIds[0], containEquip);
            suitItem2.SetData(avatarSuitTemplate.EquipIds[1], containEquip1);
        }
    }
}
