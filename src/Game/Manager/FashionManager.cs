/*
 * Answers fashion UI queries by combining avatar template data with the player's Fashion bag. It
 * covers suits filtered by sex and ordered, enhancement bonuses summed up to a level, the next
 * talent unlock, enhancement costs, and which suits are fully owned. The Avatar template is
 * fetched once. Enhancement templates are grouped by avatar id on first use and kept, and the
 * query methods sort those cached lists in place. Ownership and wear state are read fresh from
 * ItemModelLocator on every call. Two comparers order suits and fashion items for display, and
 * Reset drops the singleton so the next access rebuilds both caches.
 */
namespace Assets.Scripts.Game.Manager
{
    using Assets.Scripts.Core;
    using Assets.Scripts.Core.Utils.Text;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Template;
    using Assets.Scripts.Game.Template.avatar;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using System;
    using System.Collections.Generic;

    internal class FashionManager
    {
        /// <summary>
        /// Filled on first read of the Avatar property, and kept until Reset discards this
        /// instance.
        /// </summary>
        private Avatar mAvatar;
        /// <summary>
        /// Maps AvatarId to that avatar's enhance templates. It is built once by enhanceDicts, and
        /// its lists are sorted in place by the level queries below.
        /// </summary>
        private Dictionary<int, List<AvatarEnhanceTemplate>> _enhanceDicts;

        private static FashionManager instance = null;

        public static FashionManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new FashionManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Only the static reference is cleared. The next Singleton access builds a new instance
        /// with empty caches, so template data is reloaded and regrouped, while code still holding
        /// the old instance keeps its old caches.
        /// </summary>
        public void Reset()
        {
            instance = null;
        }

        private Avatar Avatar
        {
            get
            {
                if (this.mAvatar == null)
                {
                    this.mAvatar = TemplateManager.GetTemplate<Avatar>();
                }
                return this.mAvatar;
            }
        }

        /// <summary>
        /// Groups every enhance template by AvatarId in one pass over AvatarEnhanceTmpls.Values.
        /// Within a list, order follows that dictionary's enumeration, so callers that depend on
        /// level order sort first.
        /// </summary>
        public Dictionary<int, List<AvatarEnhanceTemplate>> enhanceDicts
        {
            get
            {
                if (_enhanceDicts == null)
                {
                    _enhanceDicts = new Dictionary<int, List<AvatarEnhanceTemplate>>();
                    foreach (AvatarEnhanceTemplate avatarEnhanceTemplate in Avatar.AvatarEnhanceTmpls.Values)
                    {
                        int avatarId = avatarEnhanceTemplate.AvatarId;
                        if (_enhanceDicts.ContainsKey(avatarId))
                        {
                            _enhanceDicts[avatarId].Add(avatarEnhanceTemplate);
                        }
                        else
                        {
                            _enhanceDicts.Add(avatarId, new List<AvatarEnhanceTemplate>
                            { 
                                avatarEnhanceTemplate
                            });
                        }
                    }
                }

                return _enhanceDicts;
            }
        }

        /// <summary>
        /// Keeps suits whose SexType equals sex and sorts them ascending with SuitSort. The result
        /// is a new list, and it is empty when no suit matches.
        /// </summary>
        public List<AvatarSuitTemplate> GetAvatarSuitTemplateList(int sex)
        {
            List<AvatarSuitTemplate> list = new List<AvatarSuitTemplate>();
            foreach (AvatarSuitTemplate current in Avatar.AvatarSuitTmpls.Values)
            {
                if (current.SexType == sex)
                {
                    list.Add(current);
                }
            }
            list.Sort(new Comparison<AvatarSuitTemplate>(this.SuitSort));
            return list;
        }

        /// <summary>
        /// Sums the enhancement props of every template for avatarId whose EnhanceLevel is at or
        /// below level. Values are keyed by PropertiesType.GetKeyByAmendKey. Example: levels 1, 2,
        /// 3 give the same property +10, +5, +8; level 2 yields 15 for that key. Indexing
        /// enhanceDicts throws when avatarId has no enhance templates.
        /// </summary>
        public Dictionary<int, double> GetAvatatLevelAttrs(int level, int avatarId)
        {
            Dictionary<int, double> dictionary = new Dictionary<int, double>();
            List<AvatarEnhanceTemplate> list = enhanceDicts[avatarId];
            // The in-place ascending sort is what makes the break below correct: once one template
            // is above level, every later one is too.
            list.Sort(new Comparison<AvatarEnhanceTemplate>(this.EnhanceSort));
            foreach (AvatarEnhanceTemplate current in list)
            {
                if (current.EnhanceLevel > level)
                {
                    break;
                }
                // Templates with null EnhanceProps still count as reached levels but add nothing.
                if (current.EnhanceProps != null)
                {
                    foreach (AmendTemplate amendTemplate in current.EnhanceProps)
                    {
                        int keyByAmendKey = PropertiesType.GetKeyByAmendKey(amendTemplate.AmendKey);
                        if (dictionary.ContainsKey(keyByAmendKey))
                        {
                            dictionary[keyByAmendKey] += amendTemplate.AmendValue;
                        }
                        else
                        {
                            dictionary.Add(keyByAmendKey, amendTemplate.AmendValue);
                        }
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Returns the lowest-level template above level that carries a skill (SkillId not 0), or
        /// null when none remains. Example: skill templates at levels 3 and 6 with level 4 give the
        /// level 6 template.
        /// </summary>
        public AvatarEnhanceTemplate GetTalentIdByLevel(int level, int avatarId)
        {
            List<AvatarEnhanceTemplate> list = enhanceDicts[avatarId];
            list.Sort(new Comparison<AvatarEnhanceTemplate>(this.EnhanceSort));
            foreach (AvatarEnhanceTemplate current in list)
            {
                if (current.EnhanceLevel > level && current.SkillId != 0)
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// Exact EnhanceLevel match after sorting, so the lowest-ordered template at that level
        /// wins; null when the level is absent.
        /// </summary>
        public AvatarEnhanceTemplate GetAvatarEnhanceTemplate(int level, int avatarId)
        {
            List<AvatarEnhanceTemplate> list = enhanceDicts[avatarId];
            list.Sort(new Comparison<AvatarEnhanceTemplate>(this.EnhanceSort));
            foreach (AvatarEnhanceTemplate avatarEnhanceTemplate in list)
            {
                if (avatarEnhanceTemplate.EnhanceLevel == level)
                {
                    return avatarEnhanceTemplate;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the avatar's skill-bearing templates (SkillId not 0) into a new list sorted by
        /// level; the cached list is not sorted here.
        /// </summary>
        public List<AvatarEnhanceTemplate> GetTanlentEnhanceListById(int avatarId)
        {
            List<AvatarEnhanceTemplate> list = new List<AvatarEnhanceTemplate>();
            foreach (AvatarEnhanceTemplate avatarEnhanceTemplate in enhanceDicts[avatarId])
            {
                if (avatarEnhanceTemplate.SkillId != 0)
                {
                    list.Add(avatarEnhanceTemplate);
                }
            }
            list.Sort(new Comparison<AvatarEnhanceTemplate>(this.EnhanceSort));
            return list;
        }

        /// <summary>
        /// Linear scan for Quality equal to star and EnhanceLevel equal to level; the first match
        /// in dictionary order is returned, otherwise null.
        /// </summary>
        public AvatarEnhanceCostTemplate GetAvatarEnhanceCostTemplate(int star, int level)
        {
            foreach (AvatarEnhanceCostTemplate avatarEnhanceCostTemplate in Avatar.AvatarEnhanceCostTempls.Values)
            {
                if (avatarEnhanceCostTemplate.Quality == star && avatarEnhanceCostTemplate.EnhanceLevel == level)
                {
                    return avatarEnhanceCostTemplate;
                }
            }
            return null;
        }

        /// <summary>
        /// A suit is active when every non-zero equip id is owned according to IsContainEquips;
        /// zero ids are skipped, so a suit whose ids are all zero counts as active. Each
        /// IsContainEquips call rescans the bag, so the cost grows with suits × equips × bag size.
        /// The result keeps SuitSort order.
        /// </summary>
        public List<AvatarSuitTemplate> GetActiveSuitList(int sex)
        {
            List<AvatarSuitTemplate> avatarSuitTemplateList = this.GetAvatarSuitTemplateList(sex);
            List<AvatarSuitTemplate> activeSuits = new List<AvatarSuitTemplate>();
            foreach (AvatarSuitTemplate current in avatarSuitTemplateList)
            {
                bool ownsAll = true;
                foreach (int equipId in current.EquipIds)
                {
                    if (equipId != 0)
                    {
                        if (!this.IsContainEquips(equipId))
                        {
                            ownsAll = false;
                            break;
                        }
                    }
                }
                if (ownsAll)
                {
                    activeSuits.Add(current);
                }
            }
            return activeSuits;
        }

        /// <summary>
        /// Returns the first suit, in dictionary order, whose EquipIds contains the given id, or
        /// null.
        /// </summary>
        public AvatarSuitTemplate GetSuitTemplateByEquipId(int avatarId)
        {
            foreach (AvatarSuitTemplate current in Avatar.AvatarSuitTmpls.Values)
            {
                if (current.EquipIds.Contains(avatarId))
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds display lines: normal props come fully formatted from PropertiesType, and PvP
        /// props are the GetPVPAttrName label followed by the formatted value. Null prop arrays are
        /// skipped.
        /// </summary>
        public List<string> GetSuitAttrs(AvatarSuitTemplate avatarSuitTemplate)
        {
            List<string> list = new List<string>();
            if (avatarSuitTemplate.NoramlProps != null)
            {
                foreach (AmendTemplate amendTemplate in avatarSuitTemplate.NoramlProps)
                {
                    list.Add(PropertiesType.GetContentByAmendKey(amendTemplate.AmendKey, amendTemplate.AmendValue));
                }
            }
            if (avatarSuitTemplate.PvpProps != null)
            {
                foreach (AmendTemplate amendTemplate2 in avatarSuitTemplate.PvpProps)
                {
                    list.Add(this.GetPVPAttrName(amendTemplate2.AmendKey) + PropertiesType.GetValueByAmendKey(amendTemplate2.AmendKey, amendTemplate2.AmendValue));
                }
            }
            return list;
        }

        /// <summary>
        /// Maps attribute name to formatted value; when two props share a name, the first one seen
        /// is kept. Normal props are read before PvP ones, so they win any clash, and PvP keys with
        /// no label share the empty-string name, so only the first of them is kept.
        /// </summary>
        public Dictionary<string, string> GetSuitAttrDict(AvatarSuitTemplate avatarSuitTemplate)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            string attrName = string.Empty;
            if (avatarSuitTemplate.NoramlProps != null)
            {
                foreach (AmendTemplate amendTemplate in avatarSuitTemplate.NoramlProps)
                {
                    attrName = PropertiesType.GetNameByAmendKey(amendTemplate.AmendKey);
                    if (!dictionary.ContainsKey(attrName))
                    {
                        dictionary.Add(attrName, PropertiesType.GetValueByAmendKey(amendTemplate.AmendKey, amendTemplate.AmendValue));
                    }
                }
            }
            if (avatarSuitTemplate.PvpProps != null)
            {
                foreach (AmendTemplate amendTemplate2 in avatarSuitTemplate.PvpProps)
                {
                    attrName = this.GetPVPAttrName(amendTemplate2.AmendKey);
                    if (!dictionary.ContainsKey(attrName))
                    {
                        dictionary.Add(attrName, PropertiesType.GetValueByAmendKey(amendTemplate2.AmendKey, amendTemplate2.AmendValue));
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Only the two property keys checked here get a localized PvP label; any other key returns
        /// an empty string.
        /// </summary>
        private string GetPVPAttrName(string amendKey)
        {
            int keyByAmendKey = PropertiesType.GetKeyByAmendKey(amendKey);
            string attrName = string.Empty;
            if (keyByAmendKey == 319)
            {
                attrName = Lang.GetValue(MoudleName.roleProperties, "pvpReduce");
            }
            else if (keyByAmendKey == 318)
            {
                attrName = Lang.GetValue(MoudleName.roleProperties, "pvpAdd");
            }
            return attrName;
        }

        /// <summary>
        /// Sex 1 picks BoyAvartar and sex 2 picks GirlAvatar. Any other sex leaves avatarId at 0,
        /// and that 0 is still passed to GetAvatarItemTemplate. An unknown shopId returns null.
        /// </summary>
        public AvatarItemTemplate GetShopAvatarItemTemplate(int shopId, int sex)
        {
            if (Avatar.AvatarBonusTmpls.ContainsKey(shopId))
            {
                AvatarBonusTemplate avatarBonusTemplate = Avatar.AvatarBonusTmpls[shopId];
                int avatarId = 0;
                if (sex == 1)
                {
                    avatarId = avatarBonusTemplate.BoyAvartar;
                }
                if (sex == 2)
                {
                    avatarId = avatarBonusTemplate.GirlAvatar;
                }
                return ItemManager.Singleton.GetAvatarItemTemplate(avatarId);
            }
            return null;
        }

        /// <summary>
        /// Compares avatarId with the Id of the avatar item template resolved from each bag entry's
        /// templateId, and returns on the first match.
        /// </summary>
        public bool IsContainEquips(int avatarId)
        {
            List<CommonItemData> bagItemData = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Fashion);
            foreach (CommonItemData current in bagItemData)
            {
                AvatarItemTemplate avatarItemTemplate = ItemManager.Singleton.GetAvatarItemTemplate(current.templateId);
                if (avatarItemTemplate.Id == avatarId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The bag entry with wearIndex 0 is the worn one; its templateId is returned, or 0 when
        /// none is worn.
        /// </summary>
        public int WearAvatarId
        {
            get
            {
                List<CommonItemData> bagItemData = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Fashion);
                foreach (CommonItemData current in bagItemData)
                {
                    if (current.wearIndex == 0)
                    {
                        return current.templateId;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// A null bag counts the same as an empty one.
        /// </summary>
        public bool IsHaveFashion
        {
            get
            {
                List<CommonItemData> bagItemData = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Fashion);
                return bagItemData != null && bagItemData.Count > 0;
            }
        }

        /// <summary>
        /// Matches templateId directly and returns null when the item is not in the bag;
        /// FashionSort relies on that null to mark unowned items.
        /// </summary>
        public CommonItemData GetCommomItemData(int avatarId)
        {
            List<CommonItemData> bagItemData = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Fashion);
            foreach (CommonItemData current in bagItemData)
            {
                if (current.templateId == avatarId)
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first suit under SuitSort, which means the lowest Star, then the lowest
        /// Quality, then the lowest Id; null when the sex has no suits.
        /// </summary>
        public AvatarSuitTemplate GetFirsSuitTemplate(int sex)
        {
            List<AvatarSuitTemplate> avatarSuitTemplateList = this.GetAvatarSuitTemplateList(sex);
            avatarSuitTemplateList.Sort(new Comparison<AvatarSuitTemplate>(this.SuitSort));
            if (avatarSuitTemplateList.Count > 0)
            {
                return avatarSuitTemplateList[0];
            }
            return null;
        }

        /// <summary>
        /// Parses extraInfo as a JSON object and converts the value under key "6" to an int. It
        /// returns 0 for a null or empty string and when the key is absent.
        /// </summary>
        public int GetJsonAvatarId(string extraInfo)
        {
            int result = 0;
            if (!string.IsNullOrEmpty(extraInfo))
            {
                Dictionary<string, object> dictionary = (Json.Deserialize(extraInfo) as Dictionary<string, object>);
                result = (dictionary.ContainsKey("6") ? Convert.ToInt32(dictionary["6"]) : 0);
            }
            return result;
        }

        public int RecastGold
        {
            get
            {
                return ItemManager.Singleton.GetItemConfigTemplate.AvatarRebornCost;
            }
        }

        /// <summary>
        /// Ascending by EnhanceLevel; the level queries above depend on this order.
        /// </summary>
        private int EnhanceSort(AvatarEnhanceTemplate left, AvatarEnhanceTemplate right)
        {
            return left.EnhanceLevel.CompareTo(right.EnhanceLevel);
        }

        /// <summary>
        /// Ordering for fashion lists: owned before unowned, worn before unworn, then higher Star,
        /// higher Quality, higher owned level (unowned counts as level 1), and finally lower Id.
        /// Example: two owned, unworn items with equal Star and Quality at levels 5 and 3 put the
        /// level 5 item first. Each comparison scans the bag twice.
        /// </summary>
        public int FashionSort(AvatarItemTemplate leftTemplate, AvatarItemTemplate rightTemplate)
        {
            CommonItemData leftItemData = this.GetCommomItemData(leftTemplate.Id);
            CommonItemData rightItemData = this.GetCommomItemData(rightTemplate.Id);
            if (leftItemData != null && rightItemData == null)
            {
                return -1;
            }
            if (leftItemData == null && rightItemData != null)
            {
                return 1;
            }
            // Only owned items can be worn, so a missing bag entry counts as not worn.
            bool leftWorn = leftItemData != null && leftItemData.wearIndex == 0;
            bool rightWorn = rightItemData != null && rightItemData.wearIndex == 0;
            if (leftWorn && !rightWorn)
            {
                return -1;
            }
            if (!leftWorn && rightWorn)
            {
                return 1;
            }
            if (leftTemplate.Star > rightTemplate.Star)
            {
                return -1;
            }
            if (leftTemplate.Star < rightTemplate.Star)
            {
                return 1;
            }
            int leftQuality = leftTemplate.Quality;
            int rightQuality = rightTemplate.Quality;
            if (leftQuality > rightQuality)
            {
                return -1;
            }
            if (leftQuality < rightQuality)
            {
                return 1;
            }
            int leftLevel = (leftItemData == null) ? 1 : leftItemData.level;
            int rightLevel = (rightItemData == null) ? 1 : rightItemData.level;
            if (leftLevel > rightLevel)
            {
                return -1;
            }
            if (leftLevel < rightLevel)
            {
                return 1;
            }
            int leftId = leftTemplate.Id;
            int rightId = rightTemplate.Id;
            if (leftId < rightId)
            {
                return -1;
            }
            if (leftId > rightId)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Compares suits by the template of their first equip id: ascending Star, then ascending
        /// Quality, then ascending Id, which is the reverse of FashionSort's star and quality
        /// direction. Every suit must have at least one equip id.
        /// </summary>
        public int SuitSort(AvatarSuitTemplate left, AvatarSuitTemplate right)
        {
            AvatarItemTemplate leftTemplate = ItemManager.Singleton.GetAvatarItemTemplate(left.EquipIds[0]);
            AvatarItemTemplate rightTemplate = ItemManager.Singleton.GetAvatarItemTemplate(right.EquipIds[0]);
            if (leftTemplate.Star > rightTemplate.Star)
            {
                return 1;
            }
            if (leftTemplate.Star < rightTemplate.Star)
            {
                return -1;
            }
            int leftQuality = leftTemplate.Quality;
            int rightQuality = rightTemplate.Quality;
            if (leftQuality > rightQuality)
            {
                return 1;
            }
            if (leftQuality < rightQuality)
            {
                return -1;
            }
            int leftId = leftTemplate.Id;
            int rightId = rightTemplate.Id;
            if (leftId < rightId)
            {
                return -1;
            }
            if (leftId > rightId)
            {
                return 1;
            }
            return 0;
        }
    }
}
