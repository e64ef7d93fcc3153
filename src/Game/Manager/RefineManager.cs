/*
 * Lazily created singleton that holds the refine window's selections: heroes by long uuid, and
 * equipment and items by string uuid. Before a picker opens, Copy*ToTemp seeds the temp list from
 * the saved list. The picker then toggles ids through the SetSelect*Handler methods, and each
 * toggle sends a notification. Save*FromTemp commits the temp list on confirm, and the panels read
 * the saved lists, turning uuids into bag indices for requests. The candidate lists are unworn bag
 * entries, filtered and sorted. CheckPurple* runs an action at once, or only after the player
 * confirms.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Refine;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.UI;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Selection state of the refine window (refine, reborn and transfer): the saved lists the
    /// panels show and submit, and the temp lists the pickers edit until confirmed.
    /// </summary>
    public class RefineManager
    {
        /// <summary>
        /// Built on the first Singleton access; after Reset the next access builds a new instance
        /// with empty lists and default settings.
        /// </summary>
        private static RefineManager instance;

        public static RefineManager Singleton
        {
            get { return instance ?? (instance = new RefineManager()); }
        }

        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// Set by the window; CurOperationState decides how many items GetMaxSelectCount allows.
        /// </summary>
        public ContentRefine.RefineType CurState;
        public WindowRefine.OperationType CurOperationState;

        /// <summary>
        /// Slots of the refine panel; reborn and transfer take one item.
        /// </summary>
        public int MaxRefineSelectCount = 6;

        /// <summary>
        /// Saved lists, which the panels read, edit through Remove* and turn into indices.
        /// </summary>
        public List<long> SelectHeroList = new List<long>();
        public List<string> SelectEquipList = new List<string>();
        public List<string> SelectItemList = new List<string>();
        /// <summary>
        /// Temp lists, which the pickers edit; IsSelected* and CheckPurple* read these, not the
        /// saved lists.
        /// </summary>
        public List<long> SelectTempHeroList = new List<long>();
        public List<string> SelectTempEquipList = new List<string>();
        public List<string> SelectTempItemList = new List<string>();

        public void OpenRefine()
        {
            WindowManager.ToggleView(WindowType.WINDOW_REFINE, null);
        }

        public void CloseRefine()
        {
            // Clearing before hiding means the next OpenRefine starts with nothing selected.
            Clear();
            WindowManager.HideWindow(WindowType.WINDOW_REFINE, false, false);
        }

        /// <summary>
        /// Empties the saved selections.
        /// </summary>
        public void Clear()
        {
            SelectHeroList.Clear();
            SelectEquipList.Clear();
            SelectItemList.Clear();
            // Clear also empties the temp lists, so after it nothing is selected anywhere.
            ResetData();
        }

        /// <summary>
        /// Empties the temp selections.
        /// </summary>
        public void ResetData()
        {
            SelectTempHeroList.Clear();
            SelectTempEquipList.Clear();
            SelectTempItemList.Clear();
        }

        public int GetMaxSelectCount()
        {
            // With the default of 6, Refine allows six selections and every other operation allows
            // one.
            return CurOperationState == WindowRefine.OperationType.Refine ? MaxRefineSelectCount : 1;
        }

        /// <summary>
        /// Copy and Save build new lists, so the temp and saved lists never share one instance.
        /// Editing temp leaves saved unchanged until Save, and a list reference taken earlier no
        /// longer matches the field.
        /// </summary>
        public void CopyHeroListToTemp() { SelectTempHeroList = new List<long>(SelectHeroList); }
        public void CopyEquipListToTemp() { SelectTempEquipList = new List<string>(SelectEquipList); }
        public void CopyItemListToTemp() { SelectTempItemList = new List<string>(SelectItemList); }
        public void SaveHeroListFromTemp() { SelectHeroList = new List<long>(SelectTempHeroList); }
        public void SaveEquipListFromTemp() { SelectEquipList = new List<string>(SelectTempEquipList); }
        public void SaveItemListFromTemp() { SelectItemList = new List<string>(SelectTempItemList); }

        public bool IsSelectedHero(long uuid) { return SelectTempHeroList.Contains(uuid); }
        public bool IsSelectedEquip(string uuid) { return SelectTempEquipList.Contains(uuid); }
        public bool IsSelectedItem(string uuid) { return SelectTempItemList.Contains(uuid); }

        /// <summary>
        /// Remove* edits the saved lists directly, with no notification, unlike the handlers below.
        /// </summary>
        public void RemoveHero(long uuid) { SelectHeroList.Remove(uuid); }
        public void RemoveEquip(string uuid) { SelectEquipList.Remove(uuid); }
        public void RemoveItem(string uuid) { SelectItemList.Remove(uuid); }

        public void SetSelectHeroHandler(long uuid, bool isSelect)
        {
            SetSelect(SelectTempHeroList, uuid, isSelect);
            // The notification is sent after the list has changed, so listeners read the updated
            // selection.
            NotificationManager.Instance.Notify("REFINE_SELECT_HERO_CHANGE");
        }

        public void SetSelectEquipHandler(string uuid, bool isSelect)
        {
            SetSelect(SelectTempEquipList, uuid, isSelect);
            NotificationManager.Instance.Notify("REFINE_SELECT_EQUIP_CHANGE");
        }

        public void SetSelectItemHandler(string uuid, bool isSelect)
        {
            SetSelect(SelectTempItemList, uuid, isSelect);
            NotificationManager.Instance.Notify("REFINE_SELECT_ITEM_CHANGE");
        }

        /// <summary>
        /// Removing before adding keeps an id from appearing twice and moves a reselected id to the
        /// end: with [a, b], selecting a gives [b, a]. Deselecting an absent id changes nothing.
        /// </summary>
        private static void SetSelect<T>(List<T> list, T id, bool isSelect)
        {
            list.Remove(id);
            if (isSelect)
            {
                list.Add(id);
            }
        }

        /// <summary>
        /// Bag indices of the selected equipment, as the refine/reborn requests take them.
        /// </summary>
        public List<short> GetSelectEquipIndexList()
        {
            return GetIndexList(SelectEquipList);
        }

        public List<short> GetSelectItemIndexList()
        {
            return GetIndexList(SelectItemList);
        }

        /// <summary>
        /// A uuid with no item data is skipped, so the result can be shorter than the selection;
        /// the order follows the selection.
        /// </summary>
        private static List<short> GetIndexList(List<string> uuids)
        {
            List<short> list = new List<short>();
            foreach (string uuid in uuids)
            {
                CommonItemData data = ItemManager.Singleton.GetItemDataByuuID(uuid);
                if (data != null)
                {
                    list.Add(data.index);
                }
            }
            return list;
        }

        public CommonItemData GetEquipmentItemById(string uuid)
        {
            return ItemManager.Singleton.GetItemDataByuuID(uuid);
        }

        public CommonItemData GetTreasuretemById(string uuid)
        {
            return ItemManager.Singleton.GetItemDataByuuID(uuid);
        }

        /// <summary>
        /// Unworn equipment (wearIndex 255); without purple (and better) ones when isContainPurple
        /// is false. Weakest first.
        /// </summary>
        public List<CommonItemData> GetAllRefineEquipmentItem(bool isContainPurple)
        {
            List<CommonItemData> list = new List<CommonItemData>();
            foreach (CommonItemData data in ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Equipment))
            {
                // The template is looked up so the star check can run; an item without a template
                // is left out, even when isContainPurple is true.
                EquipItemTemplate template = ItemManager.Singleton.GetEquipItemTemplateById(data.templateId);
                if (data.wearIndex == 255 && template != null && (isContainPurple || template.Star < HeroDefine.REFINE_NOT_STAR))
                {
                    list.Add(data);
                }
            }
            // The order comes from EquipSaleManager.SaleCompare, so the refine list is ordered the
            // same way as that comparer orders items.
            list.Sort(EquipSaleManager.SaleCompare);
            return list;
        }

        /// <summary>
        /// Unworn equipment that has been enhanced or refined, so rebirth gives something back.
        /// </summary>
        public List<CommonItemData> GetAllRebornEquipmentItem()
        {
            // The reborn list starts from the full list, purple included, and keeps only items
            // with level above 1 or refineLevel above 0. For example, level 1 with refineLevel 0
            // is dropped.
            return GetAllRefineEquipmentItem(true).FindAll(d => d.level > 1 || d.refineLevel > 0);
        }

        /// <summary>
        /// Unworn treasures, weakest first.
        /// </summary>
        public List<CommonItemData> GetAllRefineTreasureItem()
        {
            List<CommonItemData> list = new List<CommonItemData>();
            foreach (CommonItemData data in ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Treasure))
            {
                if (data.wearIndex == 255)
                {
                    list.Add(data);
                }
            }
            // Sorts by ascending star; a missing template counts as 0 and sorts first. List.Sort
            // is not stable, so items with equal stars may come in any order.
            list.Sort((l, r) => GetTreasureStar(l).CompareTo(GetTreasureStar(r)));
            return list;
        }

        public List<CommonItemData> GetAllRebornTreasureItem()
        {
            // Same rule as equipment rebirth, but for treasures washLevel takes the place of
            // refineLevel.
            return GetAllRefineTreasureItem().FindAll(d => d.level > 1 || d.washLevel > 0);
        }

        /// <summary>
        /// Treasures that carry levels to pass on.
        /// </summary>
        public List<CommonItemData> GetAllTransferTreasureItem()
        {
            return GetAllRefineTreasureItem().FindAll(d => d.level > 1);
        }

        private static int GetTreasureStar(CommonItemData data)
        {
            TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(data.templateId);
            return template == null ? 0 : template.Star;
        }

        /// <summary>
        /// Runs callback at once, or after the player confirms when a purple (or better) hero is
        /// among the temp selection.
        /// </summary>
        public void CheckPurpleHero(Action callback)
        {
            // A hero or template that can't be found counts as not purple, so it never triggers
            // the prompt.
            bool hasPurple = SelectTempHeroList.Exists(uuid =>
            {
                HeroData hero = HeroManager.Singleton.GetHerosById(uuid);
                HeroTemplate template = hero == null ? null : HeroManager.Singleton.GetHeroTemplate(hero.templateId);
                return template != null && template.Star >= HeroDefine.REFINE_NOT_STAR;
            });
            ConfirmPurple(hasPurple, callback);
        }

        public void CheckPurpleEquip(Action callback)
        {
            bool hasPurple = SelectTempEquipList.Exists(uuid =>
            {
                CommonItemData data = GetEquipmentItemById(uuid);
                EquipItemTemplate template = data == null ? null : ItemManager.Singleton.GetEquipItemTemplateById(data.templateId);
                return template != null && template.Star >= HeroDefine.REFINE_NOT_STAR;
            });
            ConfirmPurple(hasPurple, callback);
        }

        /// <summary>
        /// Without purple the callback runs at once, in the same call. Otherwise it runs only if
        /// the alert is confirmed; a cancel runs nothing.
        /// </summary>
        private static void ConfirmPurple(bool hasPurple, Action callback)
        {
            if (!hasPurple)
            {
                callback();
                return;
            }
            TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.refine, "refinePurpleTip"), true, isOk =>
            {
                if (isOk)
                {
                    callback();
                }
            });
        }
    }
}
