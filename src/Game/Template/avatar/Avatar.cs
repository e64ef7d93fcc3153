/*
 * Declares the Avatar data as four int-keyed dictionaries. The suit records use AvatarSuitTemplate
 * from the item namespace, and the property lists use AmendTemplate from there as well, so edits
 * to those item types change what this table holds.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Template.avatar
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Avatar.json.
    /// </summary>
    public class Avatar
    {
        public Dictionary<int, AvatarBonusTemplate> AvatarBonusTmpls = new Dictionary<int, AvatarBonusTemplate>();
        public Dictionary<int, AvatarEnhanceCostTemplate> AvatarEnhanceCostTempls = new Dictionary<int, AvatarEnhanceCostTemplate>();
        public Dictionary<int, AvatarEnhanceTemplate> AvatarEnhanceTmpls = new Dictionary<int, AvatarEnhanceTemplate>();
        public Dictionary<int, AvatarSuitTemplate> AvatarSuitTmpls = new Dictionary<int, AvatarSuitTemplate>();
    }

    public class AvatarEnhanceCostTemplate
    {
        /// <summary>
        /// A list of BonusInfo entries kept in the given order; an empty list is a legal value.
        /// </summary>
        public List<BonusInfo> CostList = new List<BonusInfo>();
        public int EnhanceLevel;
        public int Quality;
    }

    public class AvatarEnhanceTemplate
    {
        public int AvatarId;
        public int EnhanceLevel;
        /// <summary>
        /// Each level record carries its own EnhanceProps list, so properties for different
        /// EnhanceLevel values are stored separately, not summed here.
        /// </summary>
        public List<AmendTemplate> EnhanceProps = new List<AmendTemplate>();
        public int SkillId;
    }

    public class AvatarBonusTemplate
    {
        public int BoyAvartar;
        public int GirlAvatar;
    }
}
