/*
 * Shows the master bonus of one equipment slot across its item list, split into an equip group
 * (list positions 0–3) and a treasure group (positions 4 and up). OpenMaster reads the slot's uuid
 * list into the static equipList and clears canEquip or canTreasure when a group has an empty
 * entry; it then shows a tip or toggles the window. OnShow reads those static flags to enable tabs
 * and pick the first one, and each tab change runs OnChange. OnChange fetches the current and next
 * master templates and fills the item rows and the five property rows. UIMasterItem rows refresh
 * themselves from enhance, refine and wash notifications, and a click on one opens that item's
 * detail view.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Common.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    internal class WindowStrengthenMaster : UIWindow
    {
        /// <summary>
        /// SelectIndex 0–3 is the active tab; OnChange turns it into masterType 1–4 by adding one.
        /// </summary>
        private ToggleGroup menuGroup;
        private UIGrid menuGrid;
        /// <summary>
        /// Buttons are used by position 0–3 in the order GetComponentsInChildren returns them, so
        /// the child order fixes which tab each button selects.
        /// </summary>
        private SimpleButton[] btns;

        private UILabel titleLabel1;
        private UILabel titleLabel2;
        /// <summary>
        /// Four rows: tabs 1 and 2 show equipList entries 0–3, and tabs 3 and 4 show entries 4–7
        /// where they exist.
        /// </summary>
        private List<UIMasterItem> itemList;

        private UILabel currentTotalLabel;
        private UILabel nextTotalLabel;
        private UILabel needTotalLevelLabel;
        /// <summary>
        /// Five rows; row i shows the i-th EffectPropers entry of the current and of the next
        /// master template.
        /// </summary>
        private List<UIMasterLevelItem> strengthItems;

        /// <summary>
        /// Static, so the list set by OpenMaster is the one OnChange later reads in whichever
        /// window instance is shown.
        /// </summary>
        private static List<string> equipList;
        private static int SelectIndex;
        private CommonItemData itemData;

        /// <summary>
        /// Example: entries 0–3 filled and entry 5 empty give canEquip true and canTreasure false,
        /// so the window opens with only the two equip tabs usable; empty entries in both groups
        /// stop it from opening.
        /// </summary>
        public static void OpenMaster(int curIndex)
        {
            CurentIndex = curIndex;
            equipList = PlayerModelLocator.Singleton.equips[curIndex].equipUuid;
            var index = 0;
            // Both flags are reset on every call so that the result of a previously opened slot
            // does not carry over.
            canEquip = true;
            canTreasure = true;
            foreach (var uuid in equipList)
            {
                if (String.IsNullOrEmpty(uuid))
                {
                    // Positions below 4 belong to the equip group and the rest to the treasure
                    // group; OnChange uses the same split.
                    if (index < 4)
                    {
                        canEquip = false;
                    }
                    else
                    {
                        canTreasure = false;
                    }
                }
                index++;
            }

            // The window is refused only when both groups have a gap; one complete group is enough
            // to open it.
            if (!canEquip && !canTreasure)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.strengthenMaster,"tip1"), null, CSS.Styles.STYLE_GREEN_TIP_Label,null);
                return;
            }
            WindowManager.ToggleView(WindowType.WINDOW_STRENGTHEN_MASTER, curIndex);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            menuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup");
            // Every tab change goes through OnChange, which rebuilds all rows for the new tab.
            menuGroup.OnChange += OnChange;
            menuGrid = menuGroup.GetComponentInChildren<UIGrid>();
            btns = menuGroup.GetComponentsInChildren<SimpleButton>();
            // Label order matches the modes OnChange gives each tab: 0 equip level, 1 equip
            // refine, 2 treasure level, 3 treasure refine.
            btns[0].Label = Lang.GetValue(MoudleName.strengthenMaster, "btnEquipLevel");
            btns[1].Label = Lang.GetValue(MoudleName.strengthenMaster, "btnEquipRefine");
            btns[2].Label = Lang.GetValue(MoudleName.strengthenMaster, "btnTreasureLevel");
            btns[3].Label = Lang.GetValue(MoudleName.strengthenMaster, "btnTreasureRefine");

            strengthItems = new List<UIMasterLevelItem>();
            // Children StrengthItem0 to StrengthItem4 are expected; the count of five matches the
            // loop in OnChange.
            for (var i = 0; i < 5; i++)
            {
                var item = new UIMasterLevelItem(FindChild("StrengthItem" + i));
                strengthItems.Add(item);
            }

            titleLabel1 = this.FindChildComponent<UILabel>("Label_Title1");
            itemList = new List<UIMasterItem>();
            // Children MasterItem0 to MasterItem3 are expected, one for each row that OnChange
            // fills.
            for (var i = 0; i < 4; i++)
            {
                var item = new UIMasterItem(FindChild("MasterItem" + i));
                itemList.Add(item);
            }
            titleLabel2 = this.FindChildComponent<UILabel>("Label_Title2");
            currentTotalLabel = this.FindChildComponent<UILabel>("Label_CurrentTotalValue");
            nextTotalLabel = this.FindChildComponent<UILabel>("Label_TargetTotalValue");
            needTotalLevelLabel = this.FindChildComponent<UILabel>("Label_NeedTotalLevel");

            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // The loading state switched on here is switched off again at the start of OnShow.
            SetLoading(true, 5, true, false);
        }

        protected override void OnShow()
        {
            base.OnShow();
            SetLoading(false, 5, true, false);

            // A group with an empty slot keeps both of its buttons visible but disabled and
            // grayed.
            btns[0].isEnabled = btns[1].isEnabled = canEquip;
            StyleManager.Singleton.SetObjectGray(btns[0].gameObject, !canEquip);
            StyleManager.Singleton.SetObjectGray(btns[1].gameObject, !canEquip);
            btns[2].isEnabled = btns[3].isEnabled = canTreasure;
            StyleManager.Singleton.SetObjectGray(btns[2].gameObject, !canTreasure);
            StyleManager.Singleton.SetObjectGray(btns[3].gameObject, !canTreasure);

            // The refine buttons are shown or hidden by FuncOpenManager, independently of the
            // enable flags set above.
            btns[1].gameObject.SetActive(FuncOpenManager.Instance.IsFuncOpen(14));
            btns[3].gameObject.SetActive(FuncOpenManager.Instance.IsFuncOpen(49));

            // The grid is told to lay out again because the buttons above may have just been
            // hidden or shown.
            menuGrid.repositionNow = true;
            // The first tab opened is equip level when the equip group is complete and treasure
            // level otherwise; OpenMaster has already ensured that at least one group is complete.
            var index = canEquip ? 0 : 2;
            // Assigning the index that is already selected is not used to refresh the rows here;
            // in that case OnChange is called directly so the rows are rebuilt for the current
            // equipList.
            if (menuGroup.SelectIndex == index)
            {
                OnChange();
            }
            else
            {
                menuGroup.SelectIndex = index;
            }
            SelectIndex = index;
        }

        private static int CurentIndex;
        private static bool canEquip = true;
        private static bool canTreasure = true;

        public void OnChange()
        {
            // masterType is 1 for equip level, 2 for equip refine, 3 for treasure level and 4 for
            // treasure refine.
            SelectIndex = menuGroup.SelectIndex;
            var masterType = menuGroup.SelectIndex + 1;
            var minLevel = StrengthMasterManager.Singleton.GetMinLevel(masterType, equipList);

            // A null template means no master level has been reached yet, so the current level
            // counts as 0.
            var currentData = StrengthMasterManager.Singleton.GetMasterTemplateByMinLevel(masterType, minLevel);
            var currentLevel = currentData != null ? currentData.MasterLevel : 0;
            // Example: a current template at MasterLevel 3 makes nextLevel 4; if no template
            // exists for level 4, nextData is null and the window shows the maximum state.
            var nextLevel = currentLevel + 1;
            var nextData = StrengthMasterManager.Singleton.GetMasterTemplateByMasterLevel(masterType, nextLevel);
            // At the maximum, levelNeed falls back to the current template's NeedLevel; it becomes
            // every row's progress maximum and the number shown in needTotalLevelLabel.
            var levelNeed = nextData != null ? nextData.NeedLevel : currentData.NeedLevel;

            var title1 = string.Empty;
            var title2 = string.Empty;
            var total1 = string.Empty;
            var total2 = string.Empty;

            // title2 is a format pattern for a master level, total1 is a pattern for the required
            // level, and total2 is the text shown once the maximum is reached.
            switch (masterType)
            {
                case 1:
                    title1 = Lang.GetValue(MoudleName.strengthenMaster,"levelTitle");
                    title2 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle1");
                    total1 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle5");
                    total2 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle9");

                    // Row k shows equipList[k], and the first two bool arguments to SetData choose
                    // equip or treasure and level or refine.
                    var index = 0;
                    foreach (var item in itemList)
                    {
                        item.IsActive = true;
                        item.SetData(true, true, levelNeed, equipList[index]);
                        index++;
                    }

                    break;
                case 2:
                    title1 = Lang.GetValue(MoudleName.strengthenMaster,"refineTitle");
                    title2 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle2");
                    total1 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle6");
                    total2 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle10");

                    index = 0;
                    foreach (var item in itemList)
                    {
                        item.IsActive = true;
                        item.SetData(true, false, levelNeed, equipList[index]);
                        index++;
                    }
                    break;
                case 3:
                    title1 = Lang.GetValue(MoudleName.strengthenMaster,"levelTitle");
                    title2 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle3");
                    total1 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle7");
                    total2 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle11");

                    // Treasure rows start at list position 4 and a row is hidden once the list
                    // runs out; with 6 entries, rows 0 and 1 show entries 4 and 5 and rows 2 and 3
                    // are hidden.
                    index = 4;
                    foreach (var item in itemList)
                    {
                        if (index < equipList.Count)
                        {
                            item.IsActive = true;
                            item.SetData(false, true, levelNeed, equipList[index]);
                        }
                        else
                        {
                            item.IsActive = false;
                        }
                        index++;
                    }

                    break;
                case 4:
                    title1 = Lang.GetValue(MoudleName.strengthenMaster,"refineTitle");
                    title2 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle4");
                    total1 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle8");
                    total2 = Lang.GetValue(MoudleName.strengthenMaster, "childTitle12");

                    index = 4;
                    foreach (var item in itemList)
                    {
                        if (index < equipList.Count)
                        {
                            item.IsActive = true;
                            item.SetData(false, false, levelNeed, equipList[index]);
                        }
                        else
                        {
                            item.IsActive = false;
                        }
                        index++;
                    }
                    break;
            }

            titleLabel1.text = title1;
            // isMax is true when no template exists for the next level.
            var isMax = nextData == null;
            currentTotalLabel.text = string.Format(title2, currentLevel);
            // At the maximum, the next-level label shows the fixed total2 text instead of a
            // formatted level.
            nextTotalLabel.text = isMax ? total2 : string.Format(title2, nextLevel);
            // The label sits at y 8 when at the maximum and at y 20 otherwise, at x 209 in both
            // cases.
            nextTotalLabel.transform.localPosition = new Vector3(209, isMax ? 8 : 20);
            needTotalLevelLabel.text = string.Format(total1, levelNeed);
            // The required-level line is hidden at the maximum because no further level is
            // required.
            needTotalLevelLabel.gameObject.SetActive(!isMax);

            titleLabel2.text = string.Format(title2, currentLevel);

            // Each row fills its current half from currentData and its target half from nextData;
            // a row whose index is past a template's property count hides that half.
            for (var i = 0; i < 5; i++)
            {
                if (currentData != null)
                {
                    if (currentData.EffectPropers.Count > i)
                    {
                        var properData = currentData.EffectPropers[i];
                        // Each value is a property name followed by "+" and the value that
                        // GetAttrValue formats.
                        strengthItems[i].SetCurrentValue(PropertiesType.GetNameByKey(properData.Key),
                            "+" + PropertiesType.GetAttrValue(properData.Key, properData.Val, false), true);
                    }
                    else
                    {
                        strengthItems[i].SetCurrentValue(string.Empty, string.Empty, false);
                    }
                }

                if (nextData != null)
                {
                    if (nextData.EffectPropers.Count > i)
                    {
                        var properData = nextData.EffectPropers[i];
                        strengthItems[i].SetTargetValue(PropertiesType.GetNameByKey(properData.Key),
                            "+" + PropertiesType.GetAttrValue(properData.Key, properData.Val, false), true);
                        // With no master level reached yet, the current half repeats the next
                        // template's property name with "+0", so the two halves of the row line
                        // up.
                        if (currentData == null)
                        {
                            strengthItems[i].SetCurrentValue(PropertiesType.GetNameByKey(properData.Key), "+0");
                        }
                    }
                    else
                    {
                        strengthItems[i].SetTargetValue(string.Empty, string.Empty, false);
                        if (currentData == null)
                        {
                            strengthItems[i].SetCurrentValue(string.Empty, string.Empty, false);
                        }
                    }
                }
                else
                {
                    // At the maximum, every row hides its target half and keeps only the current
                    // values.
                    strengthItems[i].SetTargetValue(string.Empty, string.Empty, false);
                }
            }
        }


        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// The item rows belong to this window and are destroyed with it; UIMasterItem removes its
        /// notification handlers in its own OnDestroy.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var item in itemList)
            {
                item.Destroy();
            }
        }
    }

    /// <summary>
    /// One item row showing the star frame, name, icon and a progress bar of the item's level,
    /// refine or wash value against the master requirement.
    /// </summary>
    class UIMasterItem : UIView
    {
        private UIPlus itemNameLabel;
        private Image itemImage;
        private UINormalProgressBar progress;

        private UISprite spItemBg;
        private CommonItemData itemData;
        private EquipItemTemplate equipmentTemplate;
        private TreasureItemTemplate treasureItemTemplate;
        /// <summary>
        /// Together with isLevel this picks the value the bar shows: level for level rows,
        /// refineLevel for equip refine rows, and washLevel for treasure refine rows.
        /// </summary>
        private bool isEquip;
        private bool isLevel;

        /// <summary>
        /// Only the root is stored here; child components are looked up in OnInitComponents.
        /// </summary>
        public UIMasterItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemNameLabel = this.FindChildComponent<UIPlus>("Label_ItemName");
            itemImage = this.FindChildComponent<Image>("Image_Item");
            progress = this.FindChildComponent<UINormalProgressBar>("NormalProgressBar");

            spItemBg = this.FindChildComponent<UISprite>("Sprite_ItemBg");

            // This event is subscribed by a literal string, and OnDestroy unsubscribes it with the
            // same literal, so the two strings must stay equal.
            NotificationManager.Instance.Subscribe("GC_ENHANCE_EQUIP_SUCC", GC_ENHANCE_EQUIP_SUCC);
            NotificationManager.Instance.Subscribe(NotificationType.GC_EQUIP_REFINE_RESULT, GC_EQUIP_REFINE_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, GC_ENHANCE_TREASURE_SUCC);
            NotificationManager.Instance.Subscribe(NotificationType.GC_WASH_TREASURE_SUCC, GC_WASH_TREASURE_SUCC);
            AddMouseClickEvent(ViewRoot, OnStrength);
        }

        /// <summary>
        /// Looks up the item by uuid, reads name, star and icon from the equip or treasure
        /// template, and sets the bar maximum; example: needLevel 40 and item level 25 show a bar
        /// at 25 of 40.
        /// </summary>
        public void SetData(bool isEquip, bool isLevel, int needLevel, string equipUuid)
        {
            this.isEquip = isEquip;
            this.isLevel = isLevel;
            itemData = ItemManager.Singleton.GetItemDataByuuID(equipUuid);
            var itemName = string.Empty;
            var itemIcon = string.Empty;
            var star = 0;
            var currentValue = 0;
            if (isEquip)
            {
                equipmentTemplate = ItemManager.Singleton.GetEquipItemTemplateById(itemData.templateId);
                itemName = equipmentTemplate.Name;
                star = equipmentTemplate.Star;
                itemIcon = equipmentTemplate.IconId.ToString();
                currentValue = isLevel ? itemData.level : itemData.refineLevel;

            }
            else
            {
                treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(itemData.templateId);
                itemName = treasureItemTemplate.Name;
                star = treasureItemTemplate.Star;
                itemIcon = treasureItemTemplate.IconId.ToString();
                currentValue = isLevel ? itemData.level : itemData.washLevel;
            }

            spItemBg.spriteName = ColorType.GetFrameByStar(star);
            itemNameLabel.Text = itemName;
            itemNameLabel.Color = ColorType.GetColorByStar(star);
            itemImage.Source = ResourcePath.GetItemImage(itemIcon);
            progress.CurrentValue = currentValue;
            progress.MaxValue = needLevel;
        }

        /// <summary>
        /// The payload is an object array holding a boxed short index and a boxed short level;
        /// unboxing with a different cast type would throw InvalidCastException.
        /// </summary>
        private void GC_ENHANCE_EQUIP_SUCC(MessageObject eb)
        {
            var values = (object[])eb.MsgValue;
            var index = (short)values[0];
            var nextLevel = (short)values[1];
            // The handler ignores items other than this row's own: its index must match and its
            // itemType must be 3.
            if (itemData == null || itemData.index != index || itemData.itemType != 3)
            {
                return;
            }
            itemData.level = nextLevel;
            // RefreshUi then sets CurrentValue again from the mode flags, so in a refine row this
            // level value is replaced by refineLevel.
            progress.CurrentValue = itemData.level;
            RefreshUi();
        }

        private void GC_ENHANCE_TREASURE_SUCC(MessageObject eb)
        {
            var values = (object[])eb.MsgValue;
            var index = (short)values[0];
            var nextLevel = (short)values[1];
            // The treasure handler accepts only this row's item with itemType 4.
            if (itemData == null || itemData.index != index || itemData.itemType != 4)
            {
                return;
            }
            itemData.level = nextLevel;
            progress.CurrentValue = itemData.level;
            RefreshUi();
        }

        /// <summary>
        /// Unlike the enhance handlers, this payload unboxes as int; refineLevel is narrowed to
        /// short for storage.
        /// </summary>
        private void GC_EQUIP_REFINE_RESULT(MessageObject eb)
        {
            var values = (object[])eb.MsgValue;
            var index = (int)values[0];
            var refineLevel = (int)values[1];
            var refineExp = (int)values[2];
            if (itemData == null || itemData.index != index || itemData.itemType != 3)
            {
                return;
            }
            itemData.refineLevel = (short)refineLevel;
            itemData.refineExp = refineExp;
            RefreshUi();

        }

        /// <summary>
        /// No field is written here; RefreshUi re-reads washLevel from the cached itemData.
        /// </summary>
        private void GC_WASH_TREASURE_SUCC(MessageObject eb)
        {
            var values = (object[])eb.MsgValue;
            var index = (short)values[0];
            if (itemData == null || itemData.index != index || itemData.itemType != 4)
            {
                return;
            }
            RefreshUi();
        }

        /// <summary>
        /// Repeats the display part of SetData without the uuid lookup and without touching
        /// MaxValue, which keeps the needLevel from the last SetData.
        /// </summary>
        private void RefreshUi()
        {
            var itemName = string.Empty;
            var itemIcon = string.Empty;
            var star = 0;
            var currentValue = 0;
            if (isEquip)
            {
                equipmentTemplate = ItemManager.Singleton.GetEquipItemTemplateById(itemData.templateId);
                itemName = equipmentTemplate.Name;
                star = equipmentTemplate.Star;
                itemIcon = equipmentTemplate.IconId.ToString();
                currentValue = isLevel ? itemData.level : itemData.refineLevel;

            }
            else
            {
                treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(itemData.templateId);
                itemName = treasureItemTemplate.Name;
                star = treasureItemTemplate.Star;
                itemIcon = treasureItemTemplate.IconId.ToString();
                currentValue = isLevel ? itemData.level : itemData.washLevel;
            }

            spItemBg.spriteName = ColorType.GetFrameByStar(star);
            itemNameLabel.Text = itemName;
            itemNameLabel.Color = ColorType.GetColorByStar(star);
            itemImage.Source = ResourcePath.GetItemImage(itemIcon);
            progress.CurrentValue = currentValue;

        }

        /// <summary>
        /// Level rows always open the detail view with mode 1; refine rows open it with mode 2 only
        /// when the character level reaches the function's open level, and otherwise show that
        /// function's tip.
        /// </summary>
        private void OnStrength(object sender, EventArgs e)
        {
            var curLevel = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            var openEquipLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.EquipRefine);
            var openRePoLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.TreasureRefine);
            if (isEquip)
            {
                if (isLevel)
                {
                    EquipDetailManager.Singleton.OpenEquipDetail(itemData,equipmentTemplate,1, false);
                }
                else
                {
                    if (curLevel >= openEquipLevel)
                    {
                        EquipDetailManager.Singleton.OpenEquipDetail(itemData, equipmentTemplate, 2, false);
                    }
                    else
                    {
                        BubbleManager.Instance.ShowBubble(LevelUpManager.Instance.GetLevelFunctionTemplate(FuncType.EquipRefine).GmCloseClientTips);
                    }
                }
            }
            else
            {
                if (isLevel)
                {
                    TreasureDetailManager.Singleton.OpenTreasureDetail(itemData, treasureItemTemplate, 1, false);
                }
                else
                {
                    if (curLevel >= openRePoLevel)
                    {
                        TreasureDetailManager.Singleton.OpenTreasureDetail(itemData, treasureItemTemplate, 2, false);
                    }
                    else
                    {
                        BubbleManager.Instance.ShowBubble(LevelUpManager.Instance.GetLevelFunctionTemplate(FuncType.TreasureRefine).GmCloseClientTips);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the same four handlers that OnInitComponents added.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_ENHANCE_EQUIP_SUCC", GC_ENHANCE_EQUIP_SUCC);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_EQUIP_REFINE_RESULT, GC_EQUIP_REFINE_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, GC_ENHANCE_TREASURE_SUCC);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_WASH_TREASURE_SUCC, GC_WASH_TREASURE_SUCC);
        }
    }

    /// <summary>
    /// A property row with a current half and a target half that can be shown or hidden separately.
    /// </summary>
    class UIMasterLevelItem : UIView
    {
        private GameObject currentObj;
        private UILabel currentNameLabel;
        private UILabel currentValueLabel;

        private GameObject targetObj;
        private UILabel nextNameLabel;
        private UILabel nextValueLabel;

        public UIMasterLevelItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            currentObj = FindChild("Current");
            currentNameLabel = this.FindChildComponent<UILabel>("Label_CurrentItemName");
            currentValueLabel = this.FindChildComponent<UILabel>("Label_CurrentItemValue");

            targetObj = FindChild("Target");
            nextNameLabel = this.FindChildComponent<UILabel>("Label_NextItemName");
            nextValueLabel = this.FindChildComponent<UILabel>("Label_NextItemValue");
        }

        /// <summary>
        /// The labels are written even when show is false, and only the Current object's visibility
        /// changes.
        /// </summary>
        public void SetCurrentValue(string title, string currentValue, bool show = true)
        {
            currentNameLabel.text = title;
            currentValueLabel.text = currentValue;
            currentObj.SetActive(show);
        }

        public void SetTargetValue(string title, string targetValue, bool show = true)
        {
            nextNameLabel.text = title;
            nextValueLabel.text = targetValue;
            targetObj.SetActive(show);
        }
    }
}
