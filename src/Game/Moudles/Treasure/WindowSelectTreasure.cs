/*
 * Builds the treasure screens: a pick list for equipping a treasure on the current formation hero,
 * the treasure bag window with its rows, a detail window that switches between an attribute panel
 * and an upgrade panel, and a popup shown after a refine. The bag window takes TreasureManager's
 * list, sorts it and hands it to a UIList whose UITreasureItem rows each draw one CommonItemData.
 * Clicking a row goes through TreasureDetailManager, which stores the chosen item and template
 * that WindowTreasureDetail reads when shown. Notifications for item updates, removals, enhance
 * success and wash success refetch data by bag index so open views stay current.
 */
#region using
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Formation;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
#endregion

namespace Assets.Scripts.Game.Moudles.Treasure
{
    /// <summary>
    /// Row in the pick list for a formation slot. Besides level, attributes and refine level, it
    /// counts how many of the current hero's fetters this treasure would complete if worn.
    /// </summary>
    class UISelectTreasureItem : UITreasureBaseItem
    {
        private UILabel levelLabel;
        private UILabel refineLabel;
        private UILabel attrLeftLabel;
        private UILabel attrRightLabel;
        private SimpleButton selectBtn;
        private UILabel fatterCountLabel;

        /// <summary>
        /// Set in OnData. The click handlers read it, so they rely on OnData having run with a
        /// CommonItemData.
        /// </summary>
        private Message.Data.CommonItemData treasureData;
        private Template.item.TreasureItemTemplate treasureItemTemplate;

        public UISelectTreasureItem()
            :base()
        {
            Load("Treasure/UISelectTreasureItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = this.FindChildComponent<UILabel>("Label_Level");
            selectBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Select");
            refineLabel = this.FindChildComponent<UILabel>("Label_RefineLevel");
            attrLeftLabel = this.FindChildComponent<UILabel>("Label_AttLeft");
            attrRightLabel = this.FindChildComponent<UILabel>("Label_AttRight");

            selectBtn.Label = Lang.GetValue(MoudleName.treasureWindow, "btnSelect");
            fatterCountLabel = FindChildComponent<UILabel>("Label_FatterCount");

            UIView.AddMouseClickEvent(selectBtn.gameObject, OnSelect);
            UIView.AddMouseClickEvent(ViewRoot, OnDetail);
        }

        protected override void OnData()
        {
            base.OnData();

            // An 'as' cast, so any other data type gives null and the row keeps whatever its
            // labels already showed.
            treasureData = Data as Message.Data.CommonItemData;
            if (treasureData == null)
            {
                return;
            }
            treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(treasureData.templateId);
            SetData(treasureItemTemplate);

            levelLabel.text = treasureData.level.ToString();
            attrLeftLabel.text = string.Empty;
            attrRightLabel.text = string.Empty;
            // i tracks the entry position so a newline goes between entries but not after the
            // last: with 3 amends, newlines follow only the first and second.
            int i = 0, iCount = treasureItemTemplate.AttrAmends.Count;
            foreach (KeyValuePair<int, Template.item.HeroAttrAmend> pair in treasureItemTemplate.AttrAmends)
            {
                // Linear growth from level 1: BaseVal 100, ValPL 10 at level 5 gives 100 + 10 * 4
                // = 140, and level 1 gives just BaseVal.
                double value = pair.Value.BaseVal + pair.Value.ValPL * (treasureData.level - 1);
                attrLeftLabel.text += PropertiesType.GetNameByKey(pair.Key) + "：";
                attrRightLabel.text += PropertiesType.GetAttrValue(pair.Key, pair.Value.Percent, value);

                if (i < iCount - 1)
                {
                    attrLeftLabel.text += "\n";
                    attrRightLabel.text += "\n";
                }
                ++i;
            }

            refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", treasureData.washLevel);

            // The hero is the one in the formation slot picked in WindowFormation, found through
            // the team's uuid list.
            int currentHeroIndex = WindowFormation.PositionIndex;
            long currentHeroUuid = PlayerModelLocator.Singleton.teamHeroUuids[currentHeroIndex];
            Message.Data.HeroData currentHero = HeroManager.Singleton.GetHerosById(currentHeroUuid);
            HeroTemplate currentHeroTemplate = HeroManager.Singleton.GetHeroTemplate(currentHero.templateId);

            // The template IDs in this list are what the fetter check below treats as already
            // worn.
            List<int> euqipList = EquipManager.Singleton.GetEquipInHero(currentHero, 2);

            int count = 0;
            // A fetter counts when its FettersType is 3, its params include this treasure's
            // template ID, and every nonzero param is either already equipped or this treasure.
            // Example: params {A, B, 0}, this row is A and the hero wears B, so count goes up by
            // one.
            foreach (int fatterId in currentHeroTemplate.Fetters)
            {
                var fetterTemplate = HeroManager.Singleton.GetHeroFettersTemplate(fatterId);
                // break, not continue: a missing template ends the whole scan, so fetters listed
                // after it are not counted.
                if (fetterTemplate == null)  break;

                if (fetterTemplate.FettersType == 3 && fetterTemplate.FettersParams.Contains(treasureData.templateId))
                {
                    bool isContain = true;
                    foreach (int x in fetterTemplate.FettersParams)
                    {
                        if (x != 0 && !euqipList.Contains(x) && x != treasureData.templateId)
                        {
                            isContain = false;
                            break;
                        }
                    }

                    if (isContain)
                        ++count;
                }
            }
            fatterCountLabel.text = string.Empty;
            if (count > 0)
            {
                fatterCountLabel.text = Lang.GetValue(MoudleName.heroWindow, "activeFatter", count);
            }

            // Keyed by ItemIndex so each row registers its select button under its own name.
            UIModelLocator.Singleton.AddUI("btn_formationselecttreasure" + ItemIndex, new UIPointObject(selectBtn.gameObject, OnSelect));
        }

        /// <summary>
        /// 选中装备
        /// </summary>
        private void OnSelect(object sender, System.EventArgs e)
        {
            // byte.MaxValue takes the direct equip path; any other value is used as an index into
            // teamHeroUuids to find the hero wearing this treasure now.
            byte wearIndex = treasureData.wearIndex;
            // The slot index comes from the template's SubType through FormationEquipTable, so
            // both messages below target the same kind of slot.
            byte index = (byte)FormationEquipTable.GetIndexFromSubType(
                ItemManager.Singleton.GetTreasureTemplateById(treasureData.templateId).SubType);

            if (wearIndex != byte.MaxValue)
            {
                // 布阵英雄
                long heroUuid = PlayerModelLocator.Singleton.teamHeroUuids[wearIndex];
                Message.Data.HeroData hero = PlayerModelLocator.Singleton.heros.Find(h => h.uuid == heroUuid);
                HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(hero.templateId);

                string content = Lang.GetValue(MoudleName.treasureWindow, "commitChange", template.Name);

                TipManager.Instance.Alert(-1, content, true,
                    (bool isOk) =>
                    {
                        if (isOk)
                        {
                            // Order matters: the first message empties the slot on the hero
                            // wearing it (empty uuid), the second puts the treasure on the slot
                            // being edited. Nothing is sent if the player declines.
                            TeamCGMessage.CG_TEAM_CHANGE_EQUIP(wearIndex, index, string.Empty);
                            TeamCGMessage.CG_TEAM_CHANGE_EQUIP((byte)WindowSelectTreasure.CurWearIndex, index, treasureData.uuid);
                        }
                    }, null, null, Lang.GetValue(MoudleName.treasureWindow, "changeTitle"), string.Empty, false);
            }
            else
            {
                // Not worn by any formation hero, so it is equipped straight away with no prompt.
                TeamCGMessage.CG_TEAM_CHANGE_EQUIP((byte)WindowSelectTreasure.CurWearIndex, index, treasureData.uuid);
            }
        }

        private void OnDetail(object sender, System.EventArgs e)
        {
            // Opens the detail with null item data and mode 0, so only the template is shown.
            TreasureDetailManager.Singleton.OpenTreasureDetail(null, treasureItemTemplate, 0);
        }
    }

    /// <summary>
    /// Treasure bag window: a sorted list of all treasures, a count/capacity label, and buttons for
    /// break, sale and close.
    /// </summary>
    public class WindowTreasure : UIWindow
    {
        private UIList treasureList;
        private SimpleLabel capacityLabel;
        public WindowTreasure()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            treasureList = this.FindChildComponent<UIList>("TreasureList");
            treasureList.Initialize<UITreasureItem>(7);
            capacityLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Capacity");
            capacityLabel.Title = Lang.GetValue(MoudleName.common, "bagSize");
            AddChildMouseClickEvent("IconButton_Break", OnClickBreak);
            AddChildMouseClickEvent("IconButton_Sale", OnClickSale);
            AddChildMouseClickEvent("IconButton_Close", OnClickClose);
            // Each subscription here is removed in OnDestroy with the same key and handler;
            // changing one without the other leaves a stale handler.
            NotificationManager.Instance.Subscribe("REFINE_RFRESHVIW", RefreshView);
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_TREASURE_BAG_SIZE, OnChangeBagSize);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REMOVE_ITEM, GC_REMOVE_ITEM);
        }

        protected override void OnShow()
        {
            base.OnShow();
            UpdateList();

            // Each time the window is shown it rebuilds the list and resets the refine manager to
            // work on treasure items, so the break button opens refine in that state.
            RefineManager.Singleton.Clear();
            RefineManager.Singleton.CurState = Assets.Scripts.Game.Moudles.Refine.ContentRefine.RefineType.TreasureItem;
        }

        private void RefreshView(MessageObject eb)
        {
            // Ignored while hidden; OnShow rebuilds the list anyway when the window comes back.
            if (!IsActive) return;
            UpdateList();
        }

        private void OnClickBreak(object sender, System.EventArgs e)
        {
            RefineManager.Singleton.OpenRefine();
        }

        private void OnClickSale(object sender, System.EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_SALE_TREASURE;
        }

        private void OnChangeBagSize(MessageObject eb)
        {
            // The label reads count/capacity, e.g. 12 treasures and a bag size of 50 give "12/50".
            // The argument is never read, which lets UpdateList pass null.
            int capacity = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_TREASURE_BAG_SIZE);
            capacityLabel.Content = TreasureManager.Singleton.AllTreasureList.Count + "/" + capacity;
        }

        /// <summary>
        /// 物品背包更新
        /// </summary>
        private void GC_ITEM_UPDATE(MessageObject eb)
        {
            // MsgValue is read as an object[] holding the bag type, then the item data.
            object[] objs = (object[])eb.MsgValue;
            byte bagType = (byte)objs[0];
            Message.Data.CommonItemData itemData = objs[1] as Message.Data.CommonItemData;
            if (bagType == (byte)ItemManager.BagType.Treasure)
            {
                int i = 0;
                // Finds the shown row with the same bag index and swaps in fresh data, keeping
                // list order; an item not already in the list is not added.
                foreach (Message.Data.CommonItemData data in treasureList.DataProvider)
                {
                    if (data.index == itemData.index)
                    {
                        treasureList.UpdateItemData(i, ItemManager.Singleton.GetTreasureDataByIndex(itemData.index));
                        break;
                    }
                    ++i;
                }
            }
        }

        /// <summary>
        /// 物品移除
        /// </summary>
        private void GC_REMOVE_ITEM(MessageObject eb)
        {
            object[] objs = (object[])eb.MsgValue;
            byte bagType = (byte)objs[0];
            if (bagType == (byte)ItemManager.BagType.Treasure)
            {
                // Removal rebuilds and re-sorts the whole list instead of removing one row.
                UpdateList();
            }
        }

        /// <summary>
        /// 排序
        /// </summary>
        private void UpdateList()
        {
            OnChangeBagSize(null);

            // Sort reorders whichever list AllTreasureList returns, in place, before it becomes
            // the data provider.
            List<Message.Data.CommonItemData> treasureList = TreasureManager.Singleton.AllTreasureList;
            treasureList.Sort(TreasureManager.TreasureCompare);
            this.treasureList.SetDataProvider<Message.Data.CommonItemData>(treasureList, true);
        }

        private void OnClickClose(object sender, System.EventArgs e)
        {
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The list is cleared before the unsubscribes so no row remains after the window is
            // gone.
            treasureList.Clear();
            NotificationManager.Instance.UnSubscribe("REFINE_RFRESHVIW", RefreshView);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + RoleProperties.CHARACTER_TREASURE_BAG_SIZE, OnChangeBagSize);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REMOVE_ITEM, GC_REMOVE_ITEM);
        }
    }

    /// <summary>
    /// Row in the bag window: shows level, the hero wearing it, attributes, and refine level, and
    /// opens the detail or upgrade view.
    /// </summary>
    class UITreasureItem : UITreasureBaseItem
    {
        private UILabel levelLabel;
        private UnityEngine.GameObject userObj;
        private UILabel heroNameLabel;
        private SimpleButton levelUpBtn;
        private UnityEngine.GameObject refineLevel;
        private UILabel refineLabel;
        private UILabel attrLeftLabel;
        private UILabel attrRightLabel;

        private Message.Data.CommonItemData treasureData;
        private Template.item.TreasureItemTemplate treasureItemTemplate;

        public UITreasureItem()
            :base()
        {
            Load("Treasure/UITreasureItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = this.FindChildComponent<UILabel>("Label_Level");
            userObj = FindChild("User");
            heroNameLabel = this.FindChildComponent<UILabel>("Label_User");
            levelUpBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Up");
            levelUpBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnUpgrade");
            refineLevel = FindChild("RefineLevel");
            refineLabel = this.FindChildComponent<UILabel>("Label_RefineLevel");
            attrLeftLabel = this.FindChildComponent<UILabel>("Label_AttLeft");
            attrRightLabel = this.FindChildComponent<UILabel>("Label_AttRight");

            UIView.AddMouseClickEvent(levelUpBtn.gameObject, OnLevelUp);
            UIView.AddMouseClickEvent(ViewRoot, OnDetail);

            // Each row listens for enhance success itself, and the handler refreshes only the row
            // whose bag index matches.
            NotificationManager.Instance.Subscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, GC_ENHANCE_TREASURE_SUCC);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, GC_ENHANCE_TREASURE_SUCC);
        }

        protected override void OnData()
        {
            base.OnData();

            treasureData = Data as Message.Data.CommonItemData;
            if (treasureData == null)
            {
                return;
            }
            treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(treasureData.templateId);
            SetData(treasureItemTemplate);
            // SetData runs even for a null template, but everything after it needs the template,
            // so the row stops here.
            if (treasureItemTemplate == null)
            {
                return;
            }

            // Experience treasures cannot be levelled; OnLevelUp checks the same flag again.
            if (treasureItemTemplate.ExpTreasure)
            {
                levelUpBtn.isEnabled = false;
            }
            else
            {
                levelUpBtn.isEnabled = true;
            }

            UpdateData();
        }

        /// <summary>
        /// The optional MessageObject lets this match the handler signature; callers here call it
        /// without one.
        /// </summary>
        private void UpdateData(MessageObject eb = null)
        {
            levelLabel.text = treasureData.level.ToString();
            Message.Data.HeroData wearInHeroData = TreasureManager.Singleton.GetWearInHeroData(treasureData);
            // The wearer block shows only when TreasureManager finds a hero wearing this treasure.
            userObj.SetActive(wearInHeroData != null);
            if (wearInHeroData != null)
            {
                HeroTemplate wearInHeroTemplate = HeroManager.Singleton.GetHeroTemplate(wearInHeroData.templateId);
                bool isPlayerHero = HeroManager.Singleton.IsPlayerHero(wearInHeroData);
                int heroNameId = HeroManager.Singleton.GetHeroProperty(wearInHeroData, RoleProperties.HERO_IMPROVE_LEVEL);
                // The displayed name comes from the hero's HERO_IMPROVE_LEVEL property, the
                // template name and whether it is the player hero, colored by the template's star.
                heroNameLabel.text = Lang.GetValue(MoudleName.equipWindow, "clothing", ColorType.GetColorByStar(wearInHeroTemplate.Star, HeroManager.Singleton.GetHeroName(heroNameId, wearInHeroTemplate.Name, isPlayerHero), false));
            }
            attrLeftLabel.text = string.Empty;
            attrRightLabel.text = string.Empty;
            int i = 0, iCount = treasureItemTemplate.AttrAmends.Count;
            foreach (KeyValuePair<int, Template.item.HeroAttrAmend> pair in treasureItemTemplate.AttrAmends)
            {
                // Same formula as the pick list: BaseVal + ValPL * (level - 1).
                double value = pair.Value.BaseVal + pair.Value.ValPL * (treasureData.level - 1);
                attrLeftLabel.text += PropertiesType.GetNameByKey(pair.Key) + ":";
                attrRightLabel.text += PropertiesType.GetAttrValue(pair.Key, pair.Value.Percent, value);

                if (i < iCount - 1)
                {
                    attrLeftLabel.text += "\n";
                    attrRightLabel.text += "\n";
                }
                ++i;
            }

            // Experience treasures also list the experience they give, shown as "+N" from
            // TreasureDetailManager.
            if (treasureItemTemplate.ExpTreasure)
            {
                attrLeftLabel.text += Lang.GetValue(MoudleName.roleProperties, "exp");
                attrRightLabel.text += "+" + TreasureDetailManager.Singleton.GetTreauresBeEatExp(treasureData);
            }

            refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", treasureData.washLevel);

            // The refine level is hidden for experience treasures, matching the disabled upgrade
            // button.
            refineLevel.SetActive(!treasureItemTemplate.ExpTreasure);
        }

        private void GC_ENHANCE_TREASURE_SUCC(MessageObject eb)
        {
            object[] objs = (object[])eb.MsgValue;
            short index = (short)objs[0];
            // The null check covers notifications that arrive before OnData has set data; other
            // rows' indexes are ignored.
            if (treasureData == null || index != treasureData.index) return;

            // Refetched by index because the stored object does not hold the new level.
            treasureData = ItemManager.Singleton.GetTreasureDataByIndex(treasureData.index);
            UpdateData();
        }

        private void OnDetail(object sender, System.EventArgs e)
        {
            // Mode 0 opens the attribute view; OnLevelUp passes 1 for the upgrade view.
            TreasureDetailManager.Singleton.OpenTreasureDetail(treasureData, treasureItemTemplate, 0);
        }

        private void OnLevelUp(object sender, System.EventArgs e)
        {
            if (treasureItemTemplate.ExpTreasure) return;

            TreasureDetailManager.Singleton.OpenTreasureDetail(treasureData, treasureItemTemplate, 1);
        }
    }


    /// <summary>
    /// Detail window for one treasure. The info panel is always shown; the int passed as Data picks
    /// the attribute panel (0) or the upgrade panel (any other value).
    /// </summary>
    class WindowTreasureDetail : UIWindow
    {
        private ContentDetailTreasureInfo treasureInfoContent;
        private ContentTreasureUpgrade upgradeContent;
        private ContentTreasureDetailAttribute attributeContent;

        private Message.Data.CommonItemData itemData;
        private Template.item.TreasureItemTemplate itemTemplate;
        public WindowTreasureDetail()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            treasureInfoContent = new ContentDetailTreasureInfo(FindChild("Content_EquipInfo"));
            upgradeContent = new ContentTreasureUpgrade(FindChild("Content_Upgrade"));
            attributeContent = new ContentTreasureDetailAttribute(FindChild("Content_Attribute"));

            AddChildMouseClickEvent("IconButton_Close", OnClose);

            NotificationManager.Instance.Subscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, GC_ENHANCE_TREASURE_SUCC);
            NotificationManager.Instance.Subscribe(NotificationType.GC_WASH_TREASURE_SUCC, OnRefineSucceed);
        }

        /// <summary>
        /// Data holds only the mode; the item and template come from TreasureDetailManager, which
        /// must be set before the window shows.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null) return;

            int index = (int)Data;
            itemData = TreasureDetailManager.Singleton.currentTreasureData;
            itemTemplate = TreasureDetailManager.Singleton.currentItemTemplate;
            OnShowContent(index);
        }

        /// <summary>
        /// All panels are reset first so that only the chosen one stays active. The upgrade panel
        /// gets the info panel so it can update it itself.
        /// </summary>
        private void OnShowContent(int index)
        {
            treasureInfoContent.IsActive = true;
            attributeContent.IsActive = false;
            upgradeContent.IsActive = false;

            if (index == 0)
            {
                attributeContent.IsActive = true;
                attributeContent.SetData(itemData, itemTemplate, OpenUpgradeEnergy);
                treasureInfoContent.SetData(itemData, itemTemplate);
            }
            else
            {
                upgradeContent.IsActive = true;
                upgradeContent.SetData(itemData, itemTemplate, index, treasureInfoContent);
            }
        }

        /// <summary>
        /// Passed to the attribute panel as a callback so it can switch this window to the upgrade
        /// view (mode 1).
        /// </summary>
        private void OpenUpgradeEnergy()
        {
            OnShowContent(1);
        }

        private void GC_ENHANCE_TREASURE_SUCC(MessageObject eb)
        {
            object[] objs = (object[])eb.MsgValue;
            short index = (short)objs[0];
            if (index != itemData.index) return;
            // The info panel gets the refetched data; the upgrade panel is not touched here.
            itemData = ItemManager.Singleton.GetTreasureDataByIndex(itemData.index);

            treasureInfoContent.SetData(itemData, itemTemplate);
        }

        void OnRefineSucceed(MessageObject eb)
        {
            object[] objs = (object[])eb.MsgValue;
            short index = (short)objs[0];
            if (index == itemData.index)
            {
                // After a wash, only the info panel is refreshed, from data refetched by index.
                itemData = ItemManager.Singleton.GetTreasureDataByIndex(itemData.index);
                treasureInfoContent.SetData(itemData, itemTemplate);
            }
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            TreasureDetailManager.Singleton.CloseDetail();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            treasureInfoContent.Destroy();
            upgradeContent.Destroy();
            attributeContent.Destroy();

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, GC_ENHANCE_TREASURE_SUCC);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_WASH_TREASURE_SUCC, OnRefineSucceed);
        }
    }

    /// <summary>
    /// Popup after a refine: stars for the new wash level and the first refine attribute before and
    /// after.
    /// </summary>
    class WindowTreasureRefineSuccess : UIWindow
    {
        private HeroStar refineStar;
        private UITreatureSuccessItem attPanel;
        int m_nIndex;
        public WindowTreasureRefineSuccess()
            : base()
        {
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            attPanel = new UITreatureSuccessItem(ComponentTool.FindChild("Attr_Element", ViewRoot));
            refineStar = this.FindChildComponent<HeroStar>("HeroStar_Refine");
            // Up to 10 stars on a single line, each 35 wide.
            refineStar.MaxCount = 10;
            refineStar.MaxLineCount = 10;
            refineStar.ItemWidth = 35;
            AddChildMouseClickEvent("Sprite_BlockBg", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            Message.Data.CommonItemData commonData = Data as Message.Data.CommonItemData;
            Template.item.TreasureItemTemplate Template = ItemManager.Singleton.GetTreasureTemplateById(commonData.templateId);
            string name = string.Empty, current = string.Empty, next = string.Empty;
            // Only the first JlFixAttrs entry is used because of the break. Current is Val *
            // (washLevel - 1) and next is Val * washLevel, except at MaxJlLvl where next equals
            // current. Example: Val 20, washLevel 3, max 10 gives 40 and 60; at washLevel 10 both
            // are 180.
            foreach (KeyValuePair<int, Template.item.HeroAttrPair> item in Template.JlFixAttrs)
            {
                name = PropertiesType.GetNameByKey(item.Key);
                double value = item.Value.Val * (commonData.washLevel - 1);
                current = PropertiesType.GetAttrValue(item.Key, value, true);
                value = commonData.washLevel == Template.MaxJlLvl ? value : item.Value.Val * (commonData.washLevel);
                next = PropertiesType.GetAttrValue(item.Key, value, true);
                break;
            }
            // The order is name, next, current. With no refine attributes all three are empty
            // strings.
            attPanel.SetData(name, next, current);
            // One more star than the wash level.
            refineStar.Count = commonData.washLevel + 1;
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
    /// <summary>
    /// Wraps an existing GameObject rather than loading a prefab, so the constructor sets ViewRoot
    /// and calls OnInitComponents itself.
    /// </summary>
    class UITreatureSuccessItem : UIView
    {
        private UILabel nameLabel;
        private UILabel nextName;
        private UILabel currentLabel;
        private UILabel nextLabel;
        public UITreatureSuccessItem(UnityEngine.GameObject obj)
        {
            ViewRoot = obj;
            OnInitComponents();
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = this.FindChildComponent<UILabel>("Label_Name");
            nextName = this.FindChildComponent<UILabel>("Label_NextName");
            currentLabel = this.FindChildComponent<UILabel>("Label_Current");
            nextLabel = this.FindChildComponent<UILabel>("Label_Next");
        }

        /// <summary>
        /// The same name goes in both the current and next name labels; the values are shown
        /// through ToString.
        /// </summary>
        public void SetData(string name, object next, object current)
        {
            nameLabel.text = name;
            nextName.text = name;
            currentLabel.text = current.ToString();
            nextLabel.text = next.ToString();
        }
    }
}
