/*
 * Answers questions about items in the player's treasure bag: whether one is worn and by which
 * team hero, its attribute values at a given level or refine level, its level exp needs, filtered
 * candidate lists and a sort order. Wearing is read from wearIndex, where 0xff means not worn and
 * any other value indexes PlayerModelLocator's teamHeroUuids. Template data comes from ItemManager
 * and bag contents from ItemModelLocator on every call. Nothing is cached except the lazily
 * created singleton, which Reset discards.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using UnityEngine;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game;
using GameData = Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Manager
{
	class TreasureManager
{
    public TreasureManager()
    {
    }

   
    private static TreasureManager instance = null;
    public static TreasureManager Singleton
    {
        get
        {
            return instance ?? (instance = new TreasureManager() { });
        }
    }

    public void Reset()
    {
        instance = null;
    }

    //是否装备
    public bool IsWear(CommonItemData itemData)
    {
        // 0xff marks an unworn item; any other value is a slot in the team hero list.
        if (itemData == null || itemData.wearIndex == 0xff)
        {
            return false;
        }
        // A slot at or beyond the current team size counts as not worn, which also keeps the list
        // index in GetWearInHeroData in range.
        if (itemData.wearIndex < PlayerModelLocator.Singleton.teamHeroUuids.Count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public HeroData GetWearInHeroData(CommonItemData itemData)
    {
        if (!IsWear(itemData))
        {
            return null;
        }
        // In range because IsWear has just checked wearIndex against teamHeroUuids.Count.
        long heropID = PlayerModelLocator.Singleton.teamHeroUuids[itemData.wearIndex];
        return HeroManager.Singleton.GetHerosById(heropID);
    }

    public HeroTemplate GetWearInHeroTemplate(CommonItemData itemData)
    {
        // Null whenever GetWearInHeroData yields null, which includes every unworn item.
        HeroData herodata = GetWearInHeroData(itemData);
        if (herodata == null)
        {
            return null;
        }
        return HeroManager.Singleton.GetHeroTemplate(herodata.templateId);
    }

    //获取属性总数值
    public Dictionary<int, double> GetTreasureLevelAttrs(int level, TreasureItemTemplate itemTemplate)
    {
        Dictionary<int, double> toValue = new Dictionary<int, double>();
        foreach (KeyValuePair<int, HeroAttrAmend> kvp in itemTemplate.AttrAmends)
        {
            // Example: BaseVal 100 and ValPL 20 at level 3 give 100 + 2 * 20 = 140; at level 1 the
            // result is the base value alone.
            double value = kvp.Value.BaseVal + (level - 1) * kvp.Value.ValPL;
            // Percent entries come back negated, so 140 becomes -140 and callers receive them with
            // a negative sign.
            if (kvp.Value.Percent)
            {
                value *= -1;
            }
            if (toValue.ContainsKey(kvp.Key))
            {
                toValue[kvp.Key] += value;
            }
            else
            {
                toValue.Add(kvp.Key, value);
            }
        }
        return toValue;
    }

    public Dictionary<int, double> GetTreasureRefineAttrs(int washLevel, TreasureItemTemplate itemTemplate)
    {
        Dictionary<int, double> toValue = new Dictionary<int, double>();
        foreach (KeyValuePair<int, HeroAttrPair> kvp in itemTemplate.JlFixAttrs)
        {
            // Scales linearly with refine level: Val 15 at washLevel 2 gives 30, and washLevel 0
            // gives 0 for every entry. Percent entries are negated as in GetTreasureLevelAttrs.
            double value = washLevel * kvp.Value.Val;
            if (kvp.Value.Percent)
            {
                value *= -1;
            }
            if (toValue.ContainsKey(kvp.Key))
            {
                toValue[kvp.Key] += value;
            }
            else
            {
                toValue.Add(kvp.Key, value);
            }
        }
        return toValue;
    }

    //获取属性数值
    public double GetTreasureAttrValue(CommonItemData itemData,int key)
    {
        if (itemData == null)
        {
            return 0;
        }
        // Resolves the template from the item's templateId and uses the item's own level.
        TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(itemData.templateId);
        return GetTreasureAttrValue(template, itemData.level, key);
    }

    public double GetTreasureAttrValue(TreasureItemTemplate template, int level, int key)
    {
        if (template == null)
        {
            return 0;
        }
        // A key missing from AttrAmends gives 0. Unlike GetTreasureLevelAttrs, this path does not
        // apply the Percent flag, so the value keeps its sign.
        if (template.AttrAmends.ContainsKey(key))
        {
            return GetTotalValue(template.AttrAmends[key].BaseVal, template.AttrAmends[key].ValPL, level);
        }
        return 0;
    }

    //1星属性(_level=1) + （星级-1） * 升星属性
    private double GetTotalValue(double baseVal, double valPl, int level)
    {
        // Example: baseVal 50 and valPl 5 at level 4 give 50 + 15 = 65.
        return baseVal + (valPl * (level - 1));
    }

    public double GetTreasureAddValue(TreasureItemTemplate template, int key)
    {
        if (template == null)
        {
            return 0;
        }
        if (template.AttrAmends.ContainsKey(key))
        {
            // Returns the per-level increment alone, not the total; gives 0 when the template or
            // key is missing.
            return template.AttrAmends[key].ValPL;
        }
        return 0;
    }

    public TreasureLvLUpCostConf GetTreasureLvlUpCostTemplate(int star)
    {
        return ItemManager.Singleton.GetTreasureLvLUpCostTemplate( star);
    }

    public int GetTreasureLevelExp(TreasureItemTemplate template, int level)
    {
        if (template == null)
        {
            return 0;
        }
        // Returns 0 for a null template or for a level with no entry, the same as a level whose
        // listed exp is 0.
        if (template.UpLvlExps.ContainsKey(level))
        {
            return template.UpLvlExps[level];
        }
        return 0;
    }

    public List<CommonItemData> AllTreasureList
    {
        get
        {
            // Read from ItemModelLocator on each access.
            return ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Treasure);
        }
    }

    public List<CommonItemData> GetSelectTreasureList(int subType)
    {
        List<CommonItemData> list = new List<CommonItemData>();
        foreach (CommonItemData item in AllTreasureList)
        {
            // Each bag item needs a treasure template here, since the result is dereferenced
            // without a null check.
            TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(item.templateId);
            // Keeps unworn items of the given sub type and leaves out exp treasures.
            if (template.SubType == subType && !IsWear(item))
            {
                if (!template.ExpTreasure)
                    list.Add(item);
            }
        }
        return list;
    }

    //  获取可优炼
    public List<CommonItemData> GetCanMeltTreasure
    {
        get
        {
            List<CommonItemData> list = new List<CommonItemData>();
            foreach (CommonItemData item in AllTreasureList)
            {
                TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(item.templateId);
                // Only untouched 5-star items pass: unworn, smeltable, with no exp, still at level
                // 1 and never refined.
                if (IsWear(item)) continue;
                if (!template.CanSmelting) continue;
                if (template.Star != 5) continue;
				if (item.curExp != 0) continue;
				if (item.level != 1) continue;
				if (item.washLevel != 0) continue;

                list.Add(item);
            }
            return list;
        }
    }


    ///两件宝物比较
    public static int TreasureCompare(CommonItemData left, CommonItemData right)
    {
        // 0xff becomes -1. The next two checks put worn items before unworn ones and lower slots
        // before higher ones; for example, slot 2 against an unworn item returns -1.
        int leftWearIndex = left.wearIndex == 0xff ? -1 : left.wearIndex;
        int rightWearIndex = right.wearIndex == 0xff ? -1 : right.wearIndex;
        if (leftWearIndex != -1)
        {
            if (leftWearIndex < rightWearIndex || rightWearIndex == -1)
            {
                return -1;
            }
        }
        if (rightWearIndex != -1)
        {
            if (leftWearIndex > rightWearIndex || leftWearIndex == -1)
            {
                return 1;
            }
        }
        // From here both items share the same wear state and slot, for example both unworn.
        TreasureItemTemplate leftTreasureTemplate = ItemManager.Singleton.GetTreasureTemplateById(left.templateId);
        TreasureItemTemplate rightTreasureTemplate = ItemManager.Singleton.GetTreasureTemplateById(right.templateId);
        // A missing template is logged and the pair is treated as equal, which leaves their
        // relative order to the sort.
        if (leftTreasureTemplate == null)
        {
            Debug.Log("not founded leftTreasureTemplate:" + left.templateId);
            return 0;
        }

        if (rightTreasureTemplate == null)
        {
            Debug.Log("not founded rightTreasureTemplate:" + right.templateId);
            return 0;
        }
        // Higher star sorts first, then higher quality, refine level and level; lower templateId
        // and then lower bag index break any remaining ties.
        int leftStar = leftTreasureTemplate.Star, rightStar = rightTreasureTemplate.Star;
        if(leftStar > rightStar)
        {
            return -1;
        }else if(leftStar < rightStar)
        {
            return 1;
        }
        int leftQuality = leftTreasureTemplate.Quality, rightQuality = rightTreasureTemplate.Quality;
        if (leftQuality > rightQuality)
        {
            return -1;
        }else if(leftQuality < rightQuality)
        {
            return 1;
        }
        int leftWashLevel = left.washLevel, rightWashLevel = right.washLevel;
        if (leftWashLevel > rightWashLevel)
        {
            return -1;
        }else if(leftWashLevel < rightWashLevel)
        {
            return 1;
        }
        int leftLevel = left.level, rightLevel = right.level;
        if (leftLevel > rightLevel)
        {
            return -1;
        }else if(leftLevel < rightLevel)
        {
            return 1;
        }
        int leftTemplateId = left.templateId, rightTemplateId = right.templateId;
        if (leftTemplateId < rightTemplateId)
        {
            return -1;
        }else if(leftTemplateId > rightTemplateId)
        {
            return 1;
        }
        long leftIndex = left.index, rightIndex = right.index;
        if(leftIndex < rightIndex)
        {
            return -1;
        }else if(leftIndex > rightIndex)
        {
            return 1;
        }
        return 0;
    }
}
}
