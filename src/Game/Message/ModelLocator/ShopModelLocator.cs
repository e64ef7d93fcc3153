/*
 * Caches the goods list of each shop type and a refresh flag per type, behind a SingletonProvider
 * instance whose Clear Reset calls. AddGoods replaces a type's whole list, and UpdateBuyResult
 * then changes purchase counts on entries in that list. ResetRefresh marks every ShopType as
 * needing a refresh, NeedRefresh reads the flag, and FinishRefresh clears it once the caller has
 * reloaded. IsSignShop reports whether an item id is listed in AwakeItems.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    class ShopModelLocator : Model
    {
        private Dictionary<int, List<GoodsItemData>> goodsDict = new Dictionary<int, List<GoodsItemData>>();
        private Dictionary<int, bool> needRefreshDict = new Dictionary<int, bool>();

        public List<int> AwakeItems = new List<int>();
        public int MaxSignNum = 20;

        public static ShopModelLocator Instance
        {
            get
            {
                return SingletonProvider<ShopModelLocator>.Instance;
            }
        }

        public void Reset()
        {
            SingletonProvider<ShopModelLocator>.Clear();
        }

        public void AddGoods(int shopType, List<GoodsItemData> goods)
        {
            // Stores the caller's list reference and replaces any earlier list for that type, so
            // later buy updates change the caller's objects.
            goodsDict[shopType] = goods;
        }

        public void UpdateBuyResult(int shopType, int goodId, int itemCount, string extraInfo)
        {
            List<GoodsItemData> goodsList = GetGoodsDataList(shopType);
            if (null == goodsList)
            {
                return;
            }
            foreach (var goods in goodsList)
            {
                if (goods.goodsId == goodId)
                {
                    //购买的数目
                    int buyCount = itemCount / goods.itemCount;
                    goods.buyCount += buyCount;
                    goods.extraInfo = extraInfo;
                    break;
                }
            }
        }

        public List<GoodsItemData> GetGoodsDataList(int shopType)
        {
            if (goodsDict.ContainsKey(shopType))
            {
                return goodsDict[shopType];
            }
            return null;
        }

        public GoodsItemData GetGoodsData(int shopType, int goodId)
        {
            List<GoodsItemData> goodsList = GetGoodsDataList(shopType);
            if (null == goodsList) return null;
            foreach (var goods in goodsList)
            {
                if (goods.goodsId == goodId)
                {
                    return goods;
                }
            }
            return null;
        }

        public void ResetRefresh()
        {
            // Sets the flag to true for each defined ShopType, adding keys that are missing. After
            // this call NeedRefresh is true for every type; before any call it is false for all.
            foreach (ShopType type in Enum.GetValues(typeof(ShopType)))
            {
                if (needRefreshDict.ContainsKey((int)type))
                {
                    needRefreshDict[(int)type] = true;
                }
                else
                {
                    needRefreshDict.Add((int)type, true);
                }
            }
        }

        public bool NeedRefresh(int shopType)
        {
            if (needRefreshDict.ContainsKey(shopType))
            {
                return needRefreshDict[shopType];
            }
            return false;
        }

        public void FinishRefresh(int shopType)
        {
            // The indexer adds the key if it is missing, so this works even before ResetRefresh
            // has run.
            needRefreshDict[shopType] = false;
        }

        public bool IsSignShop(int itemId)
        {
            return AwakeItems.Contains(itemId);
        }
    }
}
