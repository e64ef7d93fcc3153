/*
 * Drives the fashion level-up tab. A list of the player's same-sex fashions, sorted by
 * FashionManager, feeds OnSelectEquip. OnSelectEquip reads the selected fashion's level and shows
 * either its current and next-level attributes, unlock skill and cost, or a max-level state. While
 * drawing the cost it records whether silver or the cost item falls short, and OnClickUp checks
 * those flags before it sends the enhance request. The GC_ENHANCE_AVATAR notification re-runs the
 * selection, redraws every list cell and pops success bubbles, while UICostItem renders one cost
 * item as owned/needed and opens its source window on click.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Template.avatar;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Template;
using static CSS;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class ContentLevelUp : UIWindow
    {
        private UILabel currentLabel;
        private UILabel targetLabel;
        private UILabel maxTipLabel;

        private UIHeroUpAttrItem hpAttr;
        private UIHeroUpAttrItem atkAttr;
        private UIHeroUpAttrItem phyDefAttr;
        private UIHeroUpAttrItem magicDefAttr;

        private UILabel skillNameLabel;
        private UILabel skillDescLabel;

        private IconButton previewBtn;
        private UICostItem costItem;
        private UIList equipList;
        private SimpleButton btnUp;
        private SimpleLabel silverLabel;

        private AvatarItemTemplate avatarItemTemplate;
        private CommonItemData commonItemData;
        private ContentFashionInfo contentInfo;

        /// <summary>
        /// The shortage flags and the item name for the message are written only by OnSelectEquip
        /// and read by OnClickUp, so the button check reflects the last selection redraw.
        /// </summary>
        private bool isSilverShort = false;
        private bool isItemShort = false;
        private string itemShortName = string.Empty;
        /// <summary>
        /// Load takes a callback; once "Fashion/Content_LevelUp" has loaded, it shows the view
        /// under trans. This is the transform overload of Show, not Show(ContentFashionInfo) below,
        /// which has to be called separately to fill the list.
        /// </summary>
        public ContentLevelUp(Transform trans)
        {
            Load("Fashion/Content_LevelUp", (obj) =>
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
            skillNameLabel = FindChildComponent<UILabel>("Label_SkillName");
            skillDescLabel = FindChildComponent<UILabel>("Label_SkillDesc");
            previewBtn = FindChildComponent<IconButton>("IconButton_Preview");
            btnUp = FindChildComponent<SimpleButton>("SimpleButton_Up");
            silverLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Silver");
            costItem = new UICostItem(FindChild("CostItem"));
            maxTipLabel = FindChildComponent<UILabel>("Label_MaxLevelTip");
            equipList = FindChildComponent<UIList>("EquipList");
            equipList.Initialize<FashionEquipItem>(6);
            equipList.onChange += OnSelectEquip;
            // The same keys 301, 302, 304 and 306 are used in OnSelectEquip to pick values out of
            // the level attribute maps, so each row's title and value must use matching keys.
            hpAttr.Title = PropertiesType.GetNameByKey(301);
            atkAttr.Title = PropertiesType.GetNameByKey(302);
            phyDefAttr.Title = PropertiesType.GetNameByKey(304);
            magicDefAttr.Title = PropertiesType.GetNameByKey(306);
            btnUp.Label = Lang.GetValue(MoudleName.fashion, "btnLevelUp");
            maxTipLabel.text = Lang.GetValue(MoudleName.fashion, "levelMaxTip");
            AddMouseClickEvent(btnUp.gameObject, OnClickUp);
            AddMouseClickEvent(previewBtn.gameObject, OnPreview);
            // This code subscribes here and unsubscribes only in OnDestroy, not when the view is
            // hidden.
            NotificationManager.Instance.Subscribe("GC_ENHANCE_AVATAR", GC_ENHANCE_AVATAR_SUCC);
        }
        /// <summary>
        /// OnSelectEquip passes every selection to contentInfo, so it has to be stored before the
        /// list gets its data. The list holds only fashions matching the player's sex, ordered by
        /// FashionManager.FashionSort.
        /// </summary>
        public void Show(ContentFashionInfo contentInfo)
        {
            this.contentInfo = contentInfo;
            int sex = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SEX);
            List<AvatarItemTemplate> list = ItemManager.Singleton.GetAvatarListBySex(sex);
            list.Sort(FashionManager.Singleton.FashionSort);
            equipList.SetDataProvider(list);
        }
        /// <summary>
        /// These are reset first because a fashion at max level skips the cost loop; without the
        /// reset it would keep the previous selection's shortage flags.
        /// </summary>
        private void OnSelectEquip()
        {
            isSilverShort = false;
            isItemShort = false;
            itemShortName = string.Empty;
            avatarItemTemplate = equipList.SelectedItem as AvatarItemTemplate;
            contentInfo.SetData(avatarItemTemplate, true);
            // commonItemData is fetched again on every call, and the success handler relies on
            // this to read the level after an enhance.
            commonItemData = FashionManager.Singleton.GetCommomItemData(avatarItemTemplate.Id);
            int level = commonItemData.level;
            currentLabel.text = level.ToString();
            int targetLevel = level + 1;
            // The number of enhance entries for this fashion serves as its max level. Example:
            // with 10 entries, level 9 shows 9 and 10 and enables the button, while level 10 takes
            // the max-level branch. The indexer throws if the fashion id has no entry.
            int maxLevel = FashionManager.Singleton.enhanceDicts[avatarItemTemplate.Id].Count;

            if (level < maxLevel)
            {
                // With a target shown, the current label sits at x = -157 next to it; in the
                // max-level branch it moves to x = -10 while the target label is hidden.
                currentLabel.transform.localPosition = new Vector3(-157, 152);
                targetLabel.gameObject.SetActive(true);
                targetLabel.text = targetLevel.ToString();
                // CurrentValue comes from the current level's map and AddValue from the next
                // level's map, both as returned by GetAvatatLevelAttrs. A key missing from a map
                // shows as 0.
                Dictionary<int, double> lvAttrs = FashionManager.Singleton.GetAvatatLevelAttrs(level, avatarItemTemplate.Id);
                double val = lvAttrs.ContainsKey(301) ? lvAttrs[301] : 0;
                hpAttr.CurrentValue = val.ToString();
                val = lvAttrs.ContainsKey(302) ? lvAttrs[302] : 0;
                atkAttr.CurrentValue = val.ToString();
                val = lvAttrs.ContainsKey(304) ? lvAttrs[304] : 0;
                phyDefAttr.CurrentValue = val.ToString();
                val = lvAttrs.ContainsKey(306) ? lvAttrs[306] : 0;
                magicDefAttr.CurrentValue = val.ToString();

                lvAttrs = FashionManager.Singleton.GetAvatatLevelAttrs(targetLevel, avatarItemTemplate.Id);
                val = lvAttrs.ContainsKey(301) ? lvAttrs[301] : 0;
                hpAttr.AddValue = val.ToString();
                val = lvAttrs.ContainsKey(302) ? lvAttrs[302] : 0;
                atkAttr.AddValue = val.ToString();
                val = lvAttrs.ContainsKey(304) ? lvAttrs[304] : 0;
                phyDefAttr.AddValue = val.ToString();
                val = lvAttrs.ContainsKey(306) ? lvAttrs[306] : 0;
                magicDefAttr.AddValue = val.ToString();

                // The skill hint is looked up by the current level. A missing enhance template or
                // a missing skill clears both skill labels, and the description gets the
                // openLevelTip text for the template's EnhanceLevel appended.
                AvatarEnhanceTemplate avatarEnhanceTemplate = FashionManager.Singleton.GetTalentIdByLevel(level, avatarItemTemplate.Id);
                SkillTemplate skllTemplate = null;
                if (avatarEnhanceTemplate != null)
                {
                    skllTemplate = SkillManager.Singleton.GetSkillTemplate(avatarEnhanceTemplate.SkillId);
                }
                if (skllTemplate != null)
                {
                    skillNameLabel.text = string.Format("[{0}]", skllTemplate.Name);
                    skillDescLabel.text = skllTemplate.Desc + Lang.GetValue(MoudleName.fashion, "openLevelTip", avatarEnhanceTemplate.EnhanceLevel);
                }
                else
                {
                    skillNameLabel.text = string.Empty;
                    skillDescLabel.text = string.Empty;
                }
                #region 消耗
                AvatarEnhanceCostTemplate avatarEnhanceCostTemplate = FashionManager.Singleton.GetAvatarEnhanceCostTemplate(avatarItemTemplate.Star, level);
                // Entries of bonus type 99 set the silver text and are compared against player
                // property 412. Type 1 entries fill the cost item and are compared against the
                // owned count. With several type 1 entries, each overwrites the cost item, flag
                // and name, so the last one decides. Other types are ignored.
                foreach (BonusInfo info in avatarEnhanceCostTemplate.CostList)
                {
                    if (info.BonusType == 99)
                    {
                        silverLabel.Content = info.BonusValue.ToString();
                        isSilverShort = info.BonusValue > PlayerModelLocator.Singleton.GetProperty(412);
                    }
                    else if (info.BonusType == 1)
                    {
                        costItem.SetData(info.BonusId, info.BonusValue);
                        isItemShort = info.BonusValue > ItemManager.Singleton.GetItemCountByTemplateId(info.BonusId, ItemManager.ItemType.NormalItem);
                        itemShortName = ItemManager.Singleton.GetItemNameByTempId(info.BonusId);
                    }
                }
                #endregion

                costItem.IsActive = true;
                btnUp.IsActive = true;
                silverLabel.IsActive = true;
                maxTipLabel.gameObject.SetActive(false);
            }
            else
            {
                // At max level the target, cost, button and skill text are hidden or cleared, and
                // the max-level tip is shown instead.
                currentLabel.transform.localPosition = new Vector3(-10, 152);
                targetLabel.gameObject.SetActive(false);
                hpAttr.SetAddValue(0, false);
                atkAttr.SetAddValue(0, false);
                phyDefAttr.SetAddValue(0, false);
                magicDefAttr.SetAddValue(0, false);
                skillNameLabel.text = string.Empty;
                skillDescLabel.text = string.Empty;
                costItem.IsActive = false;
                btnUp.IsActive = false;
                silverLabel.IsActive = false;
                maxTipLabel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// OnSelectEquip runs first so that commonItemData is refreshed and level below is the
        /// level after the enhance. Each list cell is then updated from its own data provider entry
        /// so the cells show the new state.
        /// </summary>
        private void GC_ENHANCE_AVATAR_SUCC(MessageObject eb)
        {
            OnSelectEquip();
            int index = 0;
            foreach (object obj in equipList.DataProvider)
            {
                equipList.UpdateItemData(index, obj, false);
                index++;
            }
            int level = commonItemData.level;
            // This uses GetAvatarEnhanceTemplate for the new level, not GetTalentIdByLevel, and
            // its EnhanceProps become the follow-up bubbles.
            AvatarEnhanceTemplate avatarEnhanceTemplate = FashionManager.Singleton.GetAvatarEnhanceTemplate(level, avatarItemTemplate.Id);

            TipManager.Instance.ReleaseBubble();
            TipManager.Instance.Bubble(Lang.GetValue(MoudleName.fashion, "enhanceSucc", level), null, Styles.STYLE_GREEN_TIP_Label);
            // After the headline bubble, each prop bubble sits 0.1 lower than the one before: the
            // first at y = -0.1, the second at y = -0.2, and so on.
            int bubbleIndex = 1;
            foreach (Assets.Scripts.Game.Template.item.AmendTemplate amend in avatarEnhanceTemplate.EnhanceProps)
            {
                string str = PropertiesType.GetContentByAmendKey(amend.AmendKey, amend.AmendValue);
                TipManager.Instance.Bubble(str, new Vector3(0, -0.1f * bubbleIndex), Styles.STYLE_GREEN_TIP_Label);
                bubbleIndex++;
            }
        }

        /// <summary>
        /// Silver is checked before the item, so when both are short only the silver message shows.
        /// The request carries the selected item's uuid.
        /// </summary>
        private void OnClickUp(object sender, EventArgs e)
        {
            if (isSilverShort)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "wakeSilverShort"));
                return;
            }
            if (isItemShort)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.shop, "childShort2", itemShortName));
                return;
            }
            ItemCGMessage.CG_ENHANCE_AVATAR(commonItemData.uuid);
        }

        private void OnPreview(object sender, EventArgs e)
        {
            // avatarItemTemplate is only set by OnSelectEquip, so a selection has to have happened
            // before the preview opens.
            WindowManager.ToggleView(WindowType.WINDOW_FASHION_PREVIEW, avatarItemTemplate.Id);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_ENHANCE_AVATAR", GC_ENHANCE_AVATAR_SUCC);
        }
    }

    /// <summary>
    /// Shows one cost item with a star-based frame, an icon, a star-coloured name and an
    /// owned/needed count, and remembers the item id for its click handler.
    /// </summary>
    class UICostItem : UIView
    {
        private UISprite frameSprite;
        private Image iconImage;
        private UIPlus nameLabel;
        private UIPlus countLabel;

        private int itemId;
        public UICostItem(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            iconImage = FindChildComponent<Image>("Image_Icon");
            nameLabel = FindChildComponent<UIPlus>("Label_ItemName");
            countLabel = FindChildComponent<UIPlus>("Label_ItemCount");
            AddMouseClickEvent(ViewRoot.gameObject, OnClickItem);
        }

        /// <summary>
        /// Uses the id from the last SetData call, which is 0 before any call.
        /// </summary>
        private void OnClickItem(object sender, System.EventArgs e)
        {
            WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, itemId);
        }

        public void SetData(int itemId,int needCount)
        {
            this.itemId = itemId;
            CommonItemTemplate template = ItemManager.Singleton.GetCommonItemTemplateById(itemId);
            frameSprite.spriteName = ColorType.GetFrameByStar(template.Star);
            iconImage.Source = ResourcePath.GetItemImage(template.IconId.ToString());
            nameLabel.Text = template.Name;
            nameLabel.Color = ColorType.GetColorByStar(template.Star);
            int currentCount = ItemManager.Singleton.GetItemCountByTemplateId(itemId, ItemManager.ItemType.NormalItem);
            // Example: owning 3 of 5 needed shows "3/5" in red, while owning 5 or more shows
            // white.
            countLabel.Text = string.Format("{0}/{1}", currentCount, needCount);
            countLabel.Color = currentCount < needCount ? Styles.STYLE_RED_Label : Styles.STYLE_WHITE_Label;
        }
    }
}
