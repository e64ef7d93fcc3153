/*
 * Computes equipment stats and orders equipment lists. Attribute maps are built from item
 * templates by level and by refine level, and star progress is read from an item's JSON extra info
 * and then drives the god-skill lookup and the star bonus total. Worn items are traced to heroes
 * through a team slot index, with 255 meaning not worn. The static comparers are Sort-style
 * delegates that put better or more useful entries first, and they read templates through
 * ItemManager.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.Template.itemconf;


namespace Assets.Scripts.Game.Manager
{
    public class EquipManager
    {
        /// <summary>
        /// Keys looked up in the JSON object stored in an item's extraInfo.
        /// </summary>
        public const string EQUIP_STAR_LEVEL = "STAR";
        public const string EQUIP_STAR_EXP = "EXP";
        public EquipManager() { }

        /// <summary>
        /// Created lazily by Singleton; Reset clears it, so the next access builds a fresh, empty
        /// manager.
        /// </summary>
        static EquipManager instance = null;
        public static EquipManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new EquipManager();
                }
                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }


        /// <summary>
        /// Returns attribute key to value for an equip at a level: BaseVal plus ValPL for each
        /// level above 1. For example, BaseVal 10, ValPL 2 and level 5 give 10 + 4 * 2 = 18.
        /// Percent amends are stored negated (-18), so the sign marks them. Entries that share a
        /// Key are summed into one value.
        /// </summary>
        public Dictionary<int, double> GetEquipLevelAttrs(int level, EquipItemTemplate itemTemplate)
        {
            Dictionary<int, double> attrs = new Dictionary<int, double>();
            foreach (var kvp in itemTemplate.AttrAmends)
            {
                var value = kvp.Value;
                double val = value.BaseVal + (level - 1) * value.ValPL;
                if (value.Percent)
                    val *= -1;
                if (attrs.ContainsKey(value.Key))
                {
                    attrs[value.Key] += val;
                }
                else
                {
                    attrs.Add(value.Key, val);
                }
            }

            return attrs;
        }

        /// <summary>
        /// Refine bonus is Val times refineLevel from the refine template matched by the equip's
        /// star and sub type, so refine level 0 yields zeros. With no matching template the map is
        /// empty. Percent values are negated and duplicate keys are summed, as in
        /// GetEquipLevelAttrs.
        /// </summary>
        public Dictionary<int, double> GetEquipRefineAttrs(int refineLevel, EquipItemTemplate itemTemplate)
        {
            Dictionary<int, double> attrs = new Dictionary<int, double>();
            EquipRefinePropsTemplate template = ItemManager.Singleton.
                GetEquipRefinePropsTemplate(itemTemplate.Star, itemTemplate.SubType);
            if (template != null)
            {
                foreach (var kvp in template.EffectPropers)
                {
                    var value = kvp.Value;
                    double val = refineLevel * value.Val;
                    if (value.Percent)
                        val *= -1;
                    if (attrs.ContainsKey(value.Key))
                    {
                        attrs[value.Key] += val;
                    }
                    else
                    {
                        attrs.Add(value.Key, val);
                    }
                }
            }

            return attrs;
        }

        /// <summary>
        /// wearIndex 255 means the item is unworn, which gives null; any other value is used as an
        /// index into the team hero uuid list.
        /// </summary>
        public HeroData GetHeroWearEquip(CommonItemData itemData)
        {
            if (itemData == null)
            {
                return null;
            }
            HeroData heroData = null;
            byte index = itemData.wearIndex;
            if (index != 255)
            {
                long heroId = PlayerModelLocator.Singleton.teamHeroUuids[index];
                heroData = HeroManager.Singleton.GetHerosById(heroId);
            }
            return heroData;
        }
        public HeroTemplate GetHeroTempWearEquip(CommonItemData itemData)
        {
            HeroTemplate heroTemplate = null;
            HeroData heroData = GetHeroWearEquip(itemData);
            if (heroData != null)
            {
                heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            }
            return heroTemplate;
        }

        /// <summary>
        /// type picks a range of team positions: 0 means 0 to 5, 1 means 0 to 3, and 2 means 4 to
        /// 5. Any other type leaves the range empty, so the result is empty. The result is the
        /// template ids of the equips in the hero's own slot; blank uuids are skipped and items
        /// that can't be found are logged.
        /// </summary>
        public List<int> GetEquipInHero(HeroData heroData, byte type = 0)
	    {
            List<int> data = new List<int>();
            if (heroData != null)
            {
                int formation = HeroManager.Singleton.GetHeroProperty(heroData, Constant.RoleProperties.HERO_TEAM_POSITION);
                int dataLength = 0;
                int i = 0;
				switch (type)
				{
					case 0:
						dataLength = 6;
						i = 0;
						break;
					case 1:
						dataLength = 4;
						i = 0;
						break;
					case 2:
						dataLength = 6;
						i = 4;
						break;
					default:
						break;
				}

                if (formation >= i && formation < dataLength)
                {
                    foreach (string uid in PlayerModelLocator.Singleton.equips[formation].equipUuid)
                    {
                        if (!string.IsNullOrEmpty(uid))
                        {
                            CommonItemData itemData = ItemManager.Singleton.GetItemDataByuuID(uid);
                            if (itemData != null)
                            {
                                data.Add(itemData.templateId);   
                            }
                            else
                            {
                                UnityEngine.Debug.Log("not found CommonItemData:" + uid);
                            }
                        }
                    }
                }
            }
            return data;
	    }

        /// <summary>
        /// True only when the template has star-up entries and is at least 5 star.
        /// </summary>
        public bool CheckEquipStar(EquipItemTemplate itemTemplate)
        {
            bool isStar = ItemManager.Singleton.GetEquipStarListByTempId(itemTemplate.Id).Count > 0;
            return isStar == true && itemTemplate.Star >= 5;
        }

        /// <summary>
        /// Reads the current star from extraInfo, then walks down to level 0 and returns the skill
        /// of the highest level that has both a template and a skill. For example, at star 3 with a
        /// skill defined only at level 1, the level 1 skill is returned. Null or empty extraInfo
        /// leaves star at 0, so only level 0 is checked.
        /// </summary>
        public SkillTemplate CheckGodSkill(CommonItemData itemData)           
        {
            int star = 0;
            int exp = 0;
            GetEquipStar(itemData.extraInfo, ref star, ref exp);
            for (int i = star; i >= 0; --i)
            {
                EquipStarUpTemplate esTemplate = ItemManager.Singleton.GetEquipStarUpTemplate(itemData.templateId, i);
                if (esTemplate != null)
                {
                    SkillTemplate skillTemplate = SkillManager.Singleton.GetSkillTemplate(esTemplate.SkillId);
                    if (skillTemplate != null)
                    {
                        return skillTemplate;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// star and exp are set only when extraInfo is non-empty and holds the matching key;
        /// otherwise the caller's values stay as they were, which is why callers start them at 0.
        /// </summary>
        public void GetEquipStar(string extraInfo, ref int star, ref int exp)
        {
            if (!string.IsNullOrEmpty(extraInfo))
            {
                Dictionary<string, object> data = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                if (data.ContainsKey(EquipManager.EQUIP_STAR_LEVEL))
                {
                    star = Convert.ToInt32(data[EquipManager.EQUIP_STAR_LEVEL]);
                }
                if (data.ContainsKey(EquipManager.EQUIP_STAR_EXP))
                {
                    exp = Convert.ToInt32(data[EquipManager.EQUIP_STAR_EXP]);
                }
            }
        }

        /// <summary>
        /// Star levels are counted from 0, so a list of 6 star-up entries gives a max star of 5; a
        /// null list gives 0.
        /// </summary>
        public int GetMaxStar(int equipId)
        {
            List<EquipStarUpTemplate> tempList = ItemManager.Singleton.GetEquipStarListByTempId(equipId);
            return tempList != null ? tempList.Count - 1 : 0;
        }

        /// <summary>
        /// Adds the full bonus of each level below star (MaxExp * PropVal + UpAddPropVal), then the
        /// partial bonus of exp at the current star. For example, level 0 with 100, 0.5 and 10
        /// gives 60, level 1 with 200, 0.5 and 20 gives 120, and exp 30 at level 2 with PropVal 1
        /// gives 30, so the total is 210. The result is truncated to a whole number.
        /// </summary>
        public double GetEquipPropValue(int equipId, int star, int exp)
        {
            double totalPropValue = 0.0f;
            for (int i = 0; i < star; ++i)
            {
                EquipStarUpTemplate esTemplate = ItemManager.Singleton.GetEquipStarUpTemplate(equipId, i);
                if (esTemplate != null)
                {
                    totalPropValue += esTemplate.MaxExp * esTemplate.PropVal + esTemplate.UpAddPropVal;
                }
            }

            if (exp > 0)
            {
                EquipStarUpTemplate upTemplate = ItemManager.Singleton.GetEquipStarUpTemplate(equipId, star);
                if (upTemplate != null)
                {
                    totalPropValue += exp * upTemplate.PropVal;
                }
            }

            return (int)totalPropValue;
        }

        /// <summary>
        /// Worn items come first, ordered by wear slot ascending, and then unworn ones. Ties are
        /// broken by star, quality, refine level and level, each descending, then by template id
        /// and bag index ascending.
        /// </summary>
        public static int EquipCompare ( CommonItemData left, CommonItemData right )
        {
            EquipItemTemplate template1 = ItemManager.Singleton.GetEquipItemTemplateById(left.templateId);
            EquipItemTemplate template2 = ItemManager.Singleton.GetEquipItemTemplateById(right.templateId);

			// 255 is mapped to -1 so the two checks below can treat unworn as "after any worn
			// slot" instead of as the largest slot.
			int leftWear = left.wearIndex == 0xff ? -1 : (int)left.wearIndex;
			int rightWear = right.wearIndex == 0xff ? -1 : (int)right.wearIndex;
            if (((leftWear != -1 && (leftWear < rightWear || rightWear == -1))))
            {
                return -1;
            }
            if (rightWear != -1 && ( leftWear > rightWear || leftWear == -1 ))
            {
                return 1;
            }

            int star1 = template1.Star;
            int star2 = template2.Star;
            if (star1 > star2)
            {
                return -1;
            }
            if (star1 < star2)
            {
                return 1;
            }

            int quality1 = template1.Quality;
            int quality2 = template2.Quality;
            if (quality1 > quality2)
            {
                return -1;
            }
            if (quality1 < quality2)
            {
                return 1;
            }

            int refine1 = left.refineLevel;
            int refine2 = right.refineLevel;
            if (refine1 > refine2)
            {
                return -1;
            }
            if (refine1 < refine2)
            {
                return 1;
            }
            int level1 = left.level;
            int level2 = right.level;
            if (level1 > level2)
            {
                return -1;
            }
            if (level1 < level2)
            {
                return 1;
            }
            int tmpId1 = left.templateId;
            int tmpId2 = right.templateId;
            if (tmpId1 < tmpId2)
            {
                return -1;
            }
            if (tmpId1 > tmpId2)
            {
                return 1;
            }
            long index1 = left.index;
            long index2 = right.index;
            if (index1 < index2)
            {
                return -1;
            }
            if (index1 > index2)
            {
                return 1;
            }
            return 0;
        }
        public static int EquipFragCompare(EquipChipInfoData left, EquipChipInfoData right)
        {
            EquipItemTemplate template1 = ItemManager.Singleton.GetEquipItemTemplateById(left.templateId);
            EquipItemTemplate template2 = ItemManager.Singleton.GetEquipItemTemplateById(right.templateId);
            // A missing template logs and reports the pair as equal, so the sort keeps running.
            if (template1 == null)
            {
                UnityEngine.Debug.Log("not founded leftEquipItemTemplate:" + left.templateId);
                return 0;
            }
            if (template2 == null)
            {
                UnityEngine.Debug.Log("not founded rightEquipItemTemplate:" + right.templateId);
                return 0;
            }

            // Fragments that have enough to compose are moved to the front. When both sides can
            // compose, or neither can, the remaining keys below decide the order.
            if (right.count >= template2.ComposeNeedCount && left.count < template1.ComposeNeedCount)
            {
                return 1;
            }
            if (left.count >= template1.ComposeNeedCount && right.count < template2.ComposeNeedCount)
            {
                return -1;
            }
            // Star, quality and owned count are descending, and template id ascending is the final
            // tie break.
            int star1 = template1.Star;
            int star2 = template2.Star;
            if (star1 > star2)
            {
                return -1;
            }
            if (star1 < star2)
            {
                return 1;
            }

            int quality1 = template1.Quality;
            int quality2 = template2.Quality;
            if (quality1 > quality2)
            {
                return -1;
            }
            if (quality1 < quality2)
            {
                return 1;
            }
            int count1 = left.count;
            int count2 = right.count;
            if (count1 > count2)
            {
                return -1;
            }
            if (count1 < count2)
            {
                return 1;
            }
            int tmpId1 = left.templateId;
            int tmpId2 = right.templateId;
            if (tmpId1 < tmpId2)
            {
                return -1;
            }
            if (tmpId1 > tmpId2)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Ascending by star level, so a sorted star-up list runs from level 0 upward.
        /// </summary>
        public static int EquipStarCompare(EquipStarUpTemplate left, EquipStarUpTemplate right)
        {
            int level1 = left.Level;
            int level2 = right.Level;
            if (level1 < level2)
            {
                return -1;
            }
            if (level1 > level2)
            {
                return 1;
            }
            return 0;
        }
    }
}
