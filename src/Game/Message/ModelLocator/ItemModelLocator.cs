/*
 * Stores bag contents as one item list per ItemManager.BagType, plus a list of equipment chips and
 * a list of awake items. The constructor creates an entry for every bag type. The update methods
 * take a bag id as a byte and ignore ids with no entry. They find items by slot index, or by uuid
 * for fashion, and change them in place. Awake item changes send notifications so listeners can
 * refresh. The instance is created lazily, and Reset drops it.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Message.ModelLocator
{
	public class ItemModelLocator : Model
	{
		private static ItemModelLocator instance = null;
		public static ItemModelLocator Singleton
		{
			get
			{
				if (instance == null)
				{
					instance = new ItemModelLocator();
				}
				return instance;
			}
		}
		
		public void Reset()
		{
			instance = null;
		}
		
		private Dictionary<int, List<CommonItemData>> itemDict;
		
		private Dictionary<int, int> bagDict;

		public List<EquipChipInfoData> EquipChips;
		
		public List<AwakeItemMsgInfoData> AwakeItemList;
		
		public ItemModelLocator()
		{
			itemDict = new Dictionary<int, List<CommonItemData>>();
			bagDict = new Dictionary<int, int>();
			
			EquipChips = new List<EquipChipInfoData>();
			
			// Gives each enum value an empty list, which lets GetBagItemData index the dictionary
			// without checking for the key.
			foreach(ItemManager.BagType bagType in Enum.GetValues(typeof(ItemManager.BagType))) 
			{
				itemDict.Add((int)bagType, new List<CommonItemData>());
				bagDict.Add((int)bagType, 0);
			}
		}
		
		/// <summary>
		/// Returns the stored list itself, not a copy, so changes made by the caller change the
		/// model.
		/// </summary>
		public List<CommonItemData> GetBagItemData(ItemManager.BagType bagType)
		{
			return itemDict[(int)bagType];
		}
		
		/// <summary>
		/// Replaces the whole list, but only for a bag id the constructor registered.
		/// </summary>
		public void UpdateBag(byte bagId, List<CommonItemData> items)
		{
			if (itemDict.ContainsKey(bagId))
			{
				itemDict[bagId] = items;
			}
		}
		
		/// <summary>
		/// Inserts or replaces by slot index. With slots 3, 5 and 7, an update for slot 5 replaces
		/// the item at position 1 and stops, so nothing is appended. An update for slot 9 ends the
		/// loop with index 3 equal to Count, so the item is appended.
		/// </summary>
		public void UpdateItem(byte bagId, CommonItemData item)
		{
			if (itemDict.ContainsKey(bagId))
			{
				List<CommonItemData> items = itemDict[bagId];

				int index = 0;
				foreach (CommonItemData data in items)
				{
					if (data.index == item.index) 
					{
						items[index] = item;
						break;
					}
					index += 1;
				}
				
				// new item in bag
				if (index == items.Count)
				{
					items.Add(item);
				}
			}
		}
		
		/// <summary>
		/// Removes the first item with that slot index; nothing happens if there is none.
		/// </summary>
		public void RemoveItem(byte bagId, int index)
		{
			if (itemDict.ContainsKey(bagId))
			{
				List<CommonItemData> items = itemDict[bagId];
				
				foreach (CommonItemData data in items)
				{
					if (data.index == index) 
					{
						// The break is needed because removing from the list invalidates the
						// foreach enumerator.
						itemDict[bagId].Remove(data);
						break;
					}
				}
			}
		}
		
		public void AddEquipmentFrag(List<EquipChipInfoData> equipChips)
		{
			EquipChips = equipChips;
		}
		
		/// <summary>
		/// Inserts or replaces by templateId. When no chip matches, index equals count after the
		/// loop and the chip is appended.
		/// </summary>
		public void UpdateEquipFrag(EquipChipInfoData equipChip)
		{
			int index = 0;
			int count = EquipChips.Count;
			for (; index < count; index ++)
			{
				EquipChipInfoData data = EquipChips[index];
				if (equipChip.templateId == data.templateId)
				{
					EquipChips[index] = equipChip;
					break;
				}
			}
			
			if (index == count)
			{
				EquipChips.Add(equipChip);
			}
		}
		
		/// <summary>
		/// Sets the level to enhanceLvl, whereas UpdateTreasureLevel adds to it.
		/// </summary>
		public void UpdateEquipLevel(byte bagId, short index, short enhanceLvl)
		{
			if (itemDict.ContainsKey(bagId))
			{
				List<CommonItemData> items = itemDict[bagId];
				int position = 0;
				foreach (CommonItemData data in items)
				{
					if (data.index == index) 
					{
						items[position].level = enhanceLvl;
						break;
					}
					position += 1;
				}
			}
		}
		
		public void UpdateEquipRefineLevel(byte bagId, short index, short refinelevel, short refineExp)
		{
			if (itemDict.ContainsKey(bagId))
			{
				List<CommonItemData> items = itemDict[bagId];
				int position = 0;
				foreach (CommonItemData data in items)
				{
					if (data.index == index) 
					{
						items[position].refineLevel = refinelevel;
						items[position].refineExp = refineExp;
						break;
					}
					position += 1;
				}
			}
		}
		
		/// <summary>
		/// Adds enhanceLvl to the current level and sets curExp outright. For example, level 4 with
		/// enhanceLvl 2 becomes 6.
		/// </summary>
		public void UpdateTreasureLevel(byte bagId, short index, short enhanceLvl, int curExp)
		{
			if (itemDict.ContainsKey(bagId))
			{
				List<CommonItemData> items = itemDict[bagId];
				int position = 0;
				foreach (CommonItemData data in items)
				{
					if (data.index == index) 
					{
						items[position].level += enhanceLvl;
						items[position].curExp = curExp;
						break;
					}
					position += 1;
				}
			}
		}
		
		/// <summary>
		/// Increments washLevel by exactly one per call.
		/// </summary>
		public void UpdateTreasureRefineLevel(byte bagId, short index)
		{
			if (itemDict.ContainsKey(bagId))
			{
				List<CommonItemData> items = itemDict[bagId];
				int position = 0;
				foreach (CommonItemData data in items)
				{
					if (data.index == index) 
					{
						items[position].washLevel ++;
						break;
					}
					position += 1;
				}
			}
		}
		
		public void AddAwakeItems(List<AwakeItemMsgInfoData> awakenItemList)
		{
			AwakeItemList = awakenItemList;
		}
		
		/// <summary>
		/// AwakeItemList must be set through AddAwakeItems first, because it has no initializer.
		/// For each update, the list is searched from the end by templateId. A count of 0 or less
		/// removes the item; otherwise the item is replaced and an update notification is sent. The
		/// remove notification is sent once, after all updates. For example, [A, B] with updates B
		/// count 0 and C count 2 gives [A, C], one add notification and one remove notification.
		/// </summary>
		public void UpdateAwakeItem(List<AwakeItemMsgInfoData> updateItemList)
		{
			int updateIndex = 0;
			int updateCount = updateItemList.Count;
			bool needNotifyRemove = false;
			for (; updateIndex < updateCount; ++updateIndex)
			{
				AwakeItemMsgInfoData updateItem = updateItemList[updateIndex];
				bool updateItemExist = false;

				int index = 0;
				int count = AwakeItemList.Count;
				for (index = count-1; index >= 0; --index)
				{
					if (updateItem.templateId == AwakeItemList[index].templateId)
					{
						if (updateItem.count <= 0)
						{
							AwakeItemList.RemoveAt(index);
							needNotifyRemove = true;
						}
						else
						{
							AwakeItemList[index] = updateItem;
						
							NotificationManager.Instance.Notify("GC_AWAKE_ITEM_UPDATE", updateItem);
						}

						updateItemExist = true;
						break;
					}
				}

				// An unknown template is appended and announced even when its count is 0 or less.
				if (!updateItemExist)
				{
					AwakeItemList.Add(updateItem);
					NotificationManager.Instance.Notify("GC_AWAKE_ITEM_ADD", updateItem);
				}
			}

			if (needNotifyRemove)
			{
				NotificationManager.Instance.Notify("GC_AWAKE_ITEM_REMOVE");
			}
		}

		/// <summary>
		/// Matched by uuid in the Fashion bag, not by slot index.
		/// </summary>
		public void UpdateFashionLevel(string itemUuid, short enhanceLvl)
		{
			// Changes only the first uuid match and sets the level rather than adding to it.
			int key = (int)ItemManager.BagType.Fashion;
			if (itemDict.ContainsKey(key))
			{
				List<CommonItemData> items = itemDict[key];
				foreach (CommonItemData data in items)
				{
					if (data.uuid == itemUuid) 
					{
						data.level = enhanceLvl;
						break;
					}
				}
			}
		}
	}
}
