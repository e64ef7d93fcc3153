/*
 * Answers hero queries for the UI and for battle setup by joining static template tables, read
 * through the hero template container, with the player's live hero list from PlayerModelLocator.
 * Per-hero numeric stats are key/value pairs that GetHeroProperty scans, returning 0 when a key is
 * absent. The filters, capability checks and comparers read team position, level and other stats
 * through it. Team position sorts heroes into the player's own hero (0), formation members,
 * partners (6 and up, except 255) and unassigned heroes (-1 or 255). HeroCompare and
 * HeroSpiritCompare give the sort order for hero and spirit lists.
 */
using Assets.Scripts.Game.Constant;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.UI;
using UnityEngine;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Core.World;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// 武将管理
    /// </summary>
    public class HeroManager
    {
        #region 单例模式
        /// <summary>
        /// Built lazily on first Singleton access and not locked, so it assumes all access comes
        /// from one thread; the class holds no other state, so dropping it via Reset only forces a
        /// fresh empty instance.
        /// </summary>
        private static HeroManager instance = null;
        public static HeroManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new HeroManager();
                }
                return instance;
            }
        }
        /// <summary>
        /// Fetched from TemplateManager on every access rather than cached here, so each template
        /// lookup below sees whatever container TemplateManager currently holds.
        /// </summary>
        public Assets.Scripts.Game.Template.Hero.Hero hero
        {
            get
            {
                return Assets.Scripts.Game.Template.TemplateManager.GetTemplate<Assets.Scripts.Game.Template.Hero.Hero>();
            }
        }
        /// <summary>
        /// Clears the static instance; callers that kept the old reference keep using it, while the
        /// next Singleton read builds a new one.
        /// </summary>
        public void Reset()
        {
            instance = null;
        }
        #endregion
        #region 模板数据
        //根据模板id获取武将模板数据
        public HeroTemplate GetHeroTemplate(int templateId)
        {
            // Checks the key first so an unknown id yields null instead of a KeyNotFoundException;
            // callers such as HeroCompare use the result without a null check.
            if (hero.HeroTmpls.ContainsKey(templateId))
                return hero.HeroTmpls[templateId];
            else
                return null;
        }

        //获取武将升级模板数据
        public HeroLevelUpTemplate GetHeroLevelUpTemplate(int level)
        {
            // Keyed by hero level; GetHeroSilver in the sale manager walks this table from level 1
            // upward and indexes NeedExp by star.
            if (hero.LvlUpTmpls.ContainsKey(level))
                return hero.LvlUpTmpls[level];
            else
                return null;
        }

        //获取武将升阶的模板
        public HeroImproveTemplate GetHeroImproveTemplate(int star, int improveLevel)
        {
            // Linear scan with no index on (star, improveLevel); the first match in dictionary
            // enumeration order wins, and null means no row has that pair.
            foreach (HeroImproveTemplate t in hero.ImproveTmpls.Values)
            {
                if (t.Star == star && t.ImproveLevel == improveLevel)
                    return t;
            }
            return null;
        }

        //获取武将领军升级的模板
        public LeaderImproveTemplate GetLeaderImproveTemplate(int star, int improveLevel)
        {
            // Same (star, improveLevel) scan as the improve lookup, over the leader-improve table;
            // null when nothing matches.
            foreach (LeaderImproveTemplate t in hero.LeaderImproveTmpls.Values)
            {
                if (t.Star == star && t.ImproveLevel == improveLevel)
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown fetter id rather than throwing.
        /// </summary>
        public HeroFettersTemplate GetHeroFettersTemplate(int fetterId)
        {
            if (hero.FettersTmpls.ContainsKey(fetterId))
                return hero.FettersTmpls[fetterId];
            else
                return null;
        }

        //获取武将位置模板
        public TeamPostionTemplate GetTeamPosTemplate(int id)
        {
            // TryGetValue leaves the out variable at its default, so a missing id returns null.
            TeamPostionTemplate template;
            hero.TeamPositionTmpls.TryGetValue(id, out template);
            return template;
        }

        /// <summary>
        /// Missing position index yields null through TryGetValue's default.
        /// </summary>
        public HeroCheerPosition GetHeroCheerPositionTemplate(int positionIndex)
        {
            HeroCheerPosition template;
            hero.HeroCheerPositions.TryGetValue(positionIndex, out template);
            return template;
        }

        //获取武将助阵比例模板
        public HeroCheerRatio GetHeroCheerRatioTemplate(int star)
        {
            // Keyed by star; null when no ratio row exists for that star.
            HeroCheerRatio template;
            hero.HeroCheerRatios.TryGetValue(star, out template);
            return template;
        }
        #endregion

        //根据武将id获取武将属性值
        public int GetHeroProperty(long uuid, int key)
        {
            // Finds the hero by uuid and delegates to the HeroData overload; an unknown uuid
            // returns 0, the same as a known hero without that key, so callers cannot tell the two
            // apart.
            foreach (HeroData heroData in PlayerModelLocator.Singleton.heros)
            {
                if (heroData.uuid == uuid)
                {
                    return GetHeroProperty(heroData, key);
                }
            }

            return 0;
        }

        /// <summary>
        /// Linear search of the hero's property pairs; the first pair with a matching key wins, and
        /// a null hero, a null property list or a missing key all give 0.
        /// </summary>
        public int GetHeroProperty(HeroData heroData, int key)
        {
            if (heroData == null || heroData.intProperties == null)
            {
                return 0;
            }
            foreach (KeyValuePairIntData keyValue in heroData.intProperties)
            {
                if (keyValue.key == key)
                {
                    return keyValue.value;
                }
            }

            return 0;

        }

        /// <summary>
        /// Matches OpenLevel exactly, not "at or below": with talent entries opening at 3 and 5,
        /// improveLevel 5 yields the second skill and improveLevel 4 yields null.
        /// </summary>
        public SkillTemplate GetPassiveSkillTemplate(HeroTemplate heroTemplate, int improveLevel)
        {
            SkillTemplate skillTemplate = null;
            if (heroTemplate == null || heroTemplate.TalentSkill == null)
                return skillTemplate;
            foreach (TalentSkillTemp temp in heroTemplate.TalentSkill)
            {
                if (temp.OpenLevel == improveLevel)
                {
                    skillTemplate = SkillManager.Singleton.GetSkillTemplate(temp.SkillId);
                    break;
                }
            }
            return skillTemplate;
        }

        // 根据出战位置获取武将
        public List<BattleAttackerData> GetTeamHeros()
        {
            // Empty list is the result both when team data is missing and when every slot is
            // empty.
            List<BattleAttackerData> attackerDatas = new List<BattleAttackerData>();

            //player
            List<byte> teamViews = PlayerModelLocator.Singleton.teamView;
            // teamView holds, per battle slot, an index into teamHeroUuids; -1 in teamHeroUuids
            // marks an empty slot.
            List<long> heroUuids = PlayerModelLocator.Singleton.teamHeroUuids;
            if (teamViews == null || heroUuids == null)
            {
                Debug.Log("teamViews:" + teamViews + " heroUuids:" + heroUuids);
                return attackerDatas;
            }
            for (int i = 0; i < teamViews.Count; i++)
            {
                // Example: teamView [2,0] and teamHeroUuids [11,-1,22] give slot 0 the hero 22 and
                // slot 1 the hero 11; Position records the slot i, not the uuid index.
                long uuid = heroUuids[teamViews[i]];
                if (uuid != -1)
                {
                    foreach (HeroData heroData in PlayerModelLocator.Singleton.heros)
                    {
                        if (heroData.uuid == uuid)
                        {
                            BattleAttackerData data = new BattleAttackerData();
                            data.Position = (byte)i;
                            data.HeroData = heroData;
                            data.HeroTemplate = GetHeroTemplate(heroData.templateId);
                            attackerDatas.Add(data);
                        }
                    }
                }
            }

            return attackerDatas;
        }

        #region 熔炼、转生、服丹、武将列表等
        /// <summary>
        /// 可提炼的武将列表
        /// </summary>
        /// <returns></returns>
        public List<HeroData> GetAllRefineHeros(bool isContainPurple = true)
        {
            // Candidates must be unassigned, unlocked (lock status 0) and at least
            // REFINE_MIN_STAR; the template is dereferenced without a null check, so every hero
            // needs a known template id.
            List<HeroData> refineHeros = new List<HeroData>();
            foreach (HeroData heroData in PlayerModelLocator.Singleton.heros)
            {
                HeroTemplate template = GetHeroTemplate(heroData.templateId);
                int locateType = GetHeroProperty(heroData, RoleProperties.HERO_TEAM_POSITION);
                if (locateType == -1 || locateType == 255)  //武将没有加入武将队列
                {
                    if (GetHeroProperty(heroData, RoleProperties.HERO_LOCK_STATUS) == 0 &&
                        template.Star >= HeroDefine.REFINE_MIN_STAR)
                    {
                        // With isContainPurple false, heroes at REFINE_NOT_STAR or higher are
                        // dropped as well.
                        if (isContainPurple)
                        {
                            refineHeros.Add(heroData);
                        }
                        else
                        {
                            if (template.Star < HeroDefine.REFINE_NOT_STAR)
                                refineHeros.Add(heroData);
                        }
                    }
                }
            }
            // Reversing after HeroCompare flips the whole order, so lower team positions, lower
            // stars and lower levels come first, and among equals the larger template id and uuid
            // lead.
            refineHeros.Sort(HeroCompare);
            refineHeros.Reverse();
            return refineHeros;
        }

        /// <summary>
        /// 可转生的武将列表
        /// </summary>
        /// <returns></returns>
        public List<HeroData> GetAllRebornHeros()
        {
            // Same unassigned, unlocked and minimum-star filter as the refine list, plus a
            // progress requirement.
            List<HeroData> refineHeros = new List<HeroData>();
            foreach (HeroData heroData in PlayerModelLocator.Singleton.heros)
            {
                HeroTemplate template = GetHeroTemplate(heroData.templateId);
                int locateType = GetHeroProperty(heroData, RoleProperties.HERO_TEAM_POSITION);
                if (locateType == -1 || locateType == 255)  //武将没有加入武将队列
                {
                    if (GetHeroProperty(heroData, RoleProperties.HERO_LOCK_STATUS) == 0 &&
                        template.Star >= HeroDefine.REFINE_MIN_STAR)
                    {
                        // Only heroes already raised past 1 in level, improve level or fate level
                        // qualify; a fresh hero at 1/1/1 has nothing to reset.
                        if (GetHeroProperty(heroData, RoleProperties.HERO_LEVEL) > 1
                            || GetHeroProperty(heroData, RoleProperties.HERO_IMPROVE_LEVEL) > 1
                            || GetHeroProperty(heroData, RoleProperties.HERO_FATE_LEVEL) > 1)
                        {
                            refineHeros.Add(heroData);
                        }
                    }
                }
            }
            // Reversed after HeroCompare, giving the same ascending order as the refine list.
            refineHeros.Sort(HeroCompare);
            refineHeros.Reverse();
            return refineHeros;
        }

        /// <summary>
        /// 可以进行熔炼出售的武将列表
        /// </summary>
        /// <returns></returns>
        public List<HeroData> GetSelectHeros()
        {
            // Takes every unassigned hero with no lock or star check.
            List<HeroData> selectHeros = new List<HeroData>();
            foreach (HeroData heroData in PlayerModelLocator.Singleton.heros)
            {
                int locateType = GetHeroProperty(heroData, RoleProperties.HERO_TEAM_POSITION);
                if (locateType == -1 || locateType == 255)  //武将没有加入武将队列
                    selectHeros.Add(heroData);
            }

            // Kept in HeroCompare order without the reverse used by the refine and reborn lists.
            selectHeros.Sort(HeroCompare);
            return selectHeros;
        }
        #endregion

        //根据国家获取武将
        public List<HeroTemplate> GetHeroTempsByCounty(sbyte county)
        {
            // Scans every hero template; the order follows the dictionary's enumeration, and no
            // sort is applied.
            List<HeroTemplate> tempLates = new List<HeroTemplate>();

            foreach (HeroTemplate template in hero.HeroTmpls.Values)
            {
                if (template.Country == county)
                    tempLates.Add(template);
            }

            return tempLates;
        }

        /// <summary>
        /// Returns the count of the first spirit entry with this template id, or 0 when the player
        /// holds none.
        /// </summary>
        public int GetHeroSpriteCountByTempId(int tempId)
        {
            List<HeroSpiritInfoData> heroSpiriteinfoDatas = PlayerModelLocator.Singleton.heroSpirits;

            for (int i = 0, cnt = heroSpiriteinfoDatas.Count; i < cnt; i++)
            {
                HeroSpiritInfoData data = heroSpiriteinfoDatas[i];
                if (data.templateId == tempId)
                {
                    return data.count;
                }
            }

            return 0;
        }

        /// <summary>
        /// 是否有此id的hero
        /// </summary>
        public bool HasSomeTempIdHero(int heroTempId)
        {
            // Any owned hero with this template id counts, whatever its team position.
            List<HeroData> heroDatas = PlayerModelLocator.Singleton.heros;

            for (int i = 0, count = heroDatas.Count; i < count; i++)
            {
                HeroData data = heroDatas[i];

                if (data.templateId == heroTempId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 是否有此id的武将
        /// </summary>
        public bool HasFormationByTempId(int heroTempId)
        {
            // Counts only formation members that are not partners, which includes the player's own
            // hero (position 0) and positions 1 to 5.
            List<HeroData> heroDatas = PlayerModelLocator.Singleton.heros;

            for (int i = 0, count = heroDatas.Count; i < count; i++)
            {
                HeroData data = heroDatas[i];

                if (data.templateId == heroTempId && IsFarmation(data) && !IsPartner(data))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 是否有此id的助阵
        /// </summary>
        public bool HasPartnerByTempId(int heroTempId)
        {
            // True when some hero of this template sits at position 6 or higher, 255 excluded.
            List<HeroData> heroDatas = PlayerModelLocator.Singleton.heros;

            for (int i = 0, count = heroDatas.Count; i < count; i++)
            {
                HeroData data = heroDatas[i];

                if (data.templateId == heroTempId && IsPartner(data))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts every owned copy of the template, assigned or not.
        /// </summary>
        public int GetHeroCountByTempleId(int templeId)
        {
            int count = 0;

            foreach (HeroData heroData in PlayerModelLocator.Singleton.heros)
            {
                if (heroData.templateId == templeId)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Linear scan by uuid; null when the hero is not in the player's list, and the sale
        /// manager dereferences the result directly.
        /// </summary>
        public HeroData GetHerosById(long uuid)
        {
            List<HeroData> datas = PlayerModelLocator.Singleton.heros;

            for (int i = 0, count = datas.Count; i < count; i++)
            {
                HeroData data = datas[i];

                if (data.uuid == uuid)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false for null. Because GetHeroProperty answers 0 for a missing key, a hero
        /// without a team-position entry reads as the player's own hero here and in IsFarmation.
        /// </summary>
        public bool IsPartner(HeroData heroData)
        {
            if (heroData == null)
            {
                return false;
            }

            int locateType = Singleton.GetHeroProperty(heroData, RoleProperties.HERO_TEAM_POSITION);

            // 255 is excluded even though it is above 6, so only positions 6 to 254 count as
            // partners.
            return locateType >= 6 && locateType != 255;
        }

        // 玩家自己的武将
        public bool IsPlayerHero(HeroData heroData)
        {
            if (heroData == null)
            {
                return false;
            }

            int locateType = Singleton.GetHeroProperty(heroData, RoleProperties.HERO_TEAM_POSITION);

            // Example: position 0 gives true; 3 or 7 give false.
            return locateType == 0;
        }

        /// <summary>
        /// 是否是阵型的武将， 包括玩家自己
        /// </summary>
        public bool IsFarmation(HeroData heroData)
        {
            if (heroData == null)
            {
                return false;
            }

            int locateType = Singleton.GetHeroProperty(heroData, RoleProperties.HERO_TEAM_POSITION);

            // Accepts 0 through 254, so the player's own hero, positions 1 to 5 and partners all
            // count; -1 and 255 do not.
            return locateType >= 0 && locateType != 255;
        }

        //获取玩家的武将
        public HeroData GetPlayerHero()
        {
            // Returns the first hero whose team position is 0, or null when the list is missing or
            // no such hero exists.
            List<HeroData> datas = PlayerModelLocator.Singleton.heros;

            if (datas == null)
            {
                return null;
            }

            foreach (HeroData data in datas)
            {
                if (IsPlayerHero(data))
                {
                    return data;
                }
            }

            return null;
        }

        //武将槽已满
        public bool HasBagFull
        {
            get
            {
                // Full when the owned count reaches the bag-size property; with a bag size of 50,
                // 50 heroes already count as full.
                return PlayerModelLocator.Singleton.heros.Count >= PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_HERO_BAG_SIZE);
            }
        }

        //系统开启，是否可以强化
        public bool IsCanLevelUp(HeroData heroData)
        {
            if (heroData == null)
                return false;
            // The player's own hero cannot use the level-up feature even when that feature is
            // open.
            bool isPlayerHero = Singleton.IsPlayerHero(heroData);
            if (isPlayerHero)
                return false;
            return FuncOpenManager.Instance.IsFuncOpen((int)Assets.Scripts.Game.Manager.FuncType.HeroUpgrade);
        }

        //是否可以培养
        public bool IsCanTrain(HeroData heroData)
        {
            // Only the null check and the feature switch decide this; the hero itself is not
            // examined further.
            if (heroData == null)
                return false;
            return FuncOpenManager.Instance.IsFuncOpen((int)Assets.Scripts.Game.Manager.FuncType.HeroTrain);
        }

        //是否可以突破
        public bool IsCanBreak(HeroData heroData)
        {
            if (heroData == null)
                return false;
            // Needs the hero's template star to reach ImproveMinStar from the shared config and
            // the breakthrough feature to be open; the template is dereferenced without a null
            // check.
            HeroConfigTemplate heroConfigTemplate = Singleton.GetHeroConfigTemplate;
            HeroTemplate template = Singleton.GetHeroTemplate(heroData.templateId);
            return template.Star >= heroConfigTemplate.ImproveMinStar && FuncOpenManager.Instance.IsFuncOpen((int)Assets.Scripts.Game.Manager.FuncType.CharacterThrough);
        }

        //是否可以参悟
        public bool IsCanDestiny(HeroData heroData)
        {
            if (heroData == null)
                return false;
            // Same star gate as breakthrough but against FateMinStar and the fate feature switch.
            HeroConfigTemplate heroConfigTemplate = Singleton.GetHeroConfigTemplate;
            HeroTemplate template = Singleton.GetHeroTemplate(heroData.templateId);
            return template.Star >= heroConfigTemplate.FateMinStar && FuncOpenManager.Instance.IsFuncOpen((int)Assets.Scripts.Game.Manager.FuncType.HeroFate);
        }

        //是否可以觉醒
        public bool IsCanWake(HeroData heroData)
        {
            if (heroData == null)
                return false;
            // All three must hold: the template allows awakening, level is at least
            // AwakeStartLevel, and the awaken feature is open.
            int level = GetHeroProperty(heroData, RoleProperties.HERO_LEVEL);
            HeroConfigTemplate heroConfigTemplate = Singleton.GetHeroConfigTemplate;
            HeroTemplate template = Singleton.GetHeroTemplate(heroData.templateId);
            return template.CanAwake && level >= heroConfigTemplate.AwakeStartLevel && FuncOpenManager.Instance.IsFuncOpen((int)Assets.Scripts.Game.Manager.FuncType.HeroAwake);
        }

        //type为0，则判断所有功能
        public bool IsCanUpgrade(HeroData heroData, int type = 0)
        {
            // Types 1 to 5 check one feature each; any other value besides 0 returns false.
            switch (type)
            {
                //升级是否可以升级
                case 0:
                    // The || chain stops at the first feature that is available, so later checks
                    // are skipped once one passes.
                    return IsCanLevelUp(heroData) || IsCanTrain(heroData)
                        || IsCanBreak(heroData) || IsCanDestiny(heroData) || IsCanWake(heroData);
                //强化是否可以升级
                case 1:
                    return IsCanLevelUp(heroData);
                //培养是否可以升级
                case 2:
                    return IsCanTrain(heroData);
                //突破是否可以升级
                case 3:
                    return IsCanBreak(heroData);
                //参悟是否可以升级
                case 4:
                    return IsCanDestiny(heroData);
                //觉醒是否可以升级
                case 5:
                    return IsCanWake(heroData);
            }
            return false;
        }

        #region 武将培养消耗类型模板
        //获取武将培养消耗类型模板数据
        public HeroTrainTemplate GetHeroTrainTemplate(int type)
        {
            // Keyed by train cost type; null for an unknown type.
            if (hero.TrainTmpls.ContainsKey(type))
                return hero.TrainTmpls[type];
            else
                return null;
        }
        #endregion

        #region 武将提炼模板
        /// <summary>
        /// 获取武将公用模板
        /// </summary>
        public HeroConfigTemplate GetHeroConfigTemplate
        {
            get
            {
                // Copies the config values into an array on every read and returns the first in
                // enumeration order, so the table is expected to hold a single row.
                HeroConfigTemplate[] templates = hero.ConfigTmpls.Values.ToArray();
                return templates[0];
            }

        }
        #endregion

        //根据等级获取武将参悟模板
        public HeroFateTemplate GetHeroFateTemplate(int level)
        {
            if (hero.FateTmpls.ContainsKey(level))
                return hero.FateTmpls[level];
            else
                return null;
        }

        #region 通用
        //获取武将国家对应的标志
        public string GetHeroCountrySpriteName(sbyte country)
        {
            // Maps each known country to a flag sprite name; an unknown country gives an empty
            // string.
            switch (country)
            {
                case CountryType.COUNTRY_WEI:
                    return "flag_wei";
                case CountryType.COUNTRY_SHU:
                    return "flag_shu";
                case CountryType.COUNTRY_WU:
                    return "flag_wu";
                case CountryType.COUNTRY_QUN:
                    return "flag_group";
                default:
                    return string.Empty;
            }
        }

        //根据武将星级获取武将颜色
        public string GetHeroColorName(int star)
        {
            // Looks up a localized color name for each quality constant; an unmatched star value
            // gives an empty string.
            switch (star)
            {
                case QualityType.Quality_WHITE:
                    return Lang.GetValue(MoudleName.atlas, "heroWhite");
                case QualityType.Quality_GREEN:
                    return Lang.GetValue(MoudleName.atlas, "heroGreen");
                case QualityType.Quality_BLUE:
                    return Lang.GetValue(MoudleName.atlas, "heroBlue");
                case QualityType.Quality_PURPLE:
                    return Lang.GetValue(MoudleName.atlas, "heroPurple");
                case QualityType.Quality_ORANGE:
                    return Lang.GetValue(MoudleName.atlas, "heroOrange");
                case QualityType.Quality_RED:
                    return Lang.GetValue(MoudleName.atlas, "heroRed");
                case QualityType.Quality_GOLD:
                    return Lang.GetValue(MoudleName.atlas, "heroGolden");
                default:
                    return string.Empty;
            }
        }

        //获取武将属性对应的描述
        public string GetHeroAtkTypeName(sbyte atkType)
        {
            // Unknown attack types fall back to the "hero_none" key rather than an empty string.
            switch (atkType)
            {
                case AttackType.PHY_ATK:
                    return "hero_phyatk";
                case AttackType.MAGIC_ATK:
                    return "hero_magicatk";
                case AttackType.DEFENSE:
                    return "hero_defense";
                case AttackType.RECOVERY:
                    return "hero_recovery";
                default:
                    return "hero_none";
            }
        }

        //用于显示(XXX+0)
        public string GetHeroName(int improveLevel, string name, bool isPlayer = false)
        {
            string prefixName = string.Empty;

            // Zero gives no suffix; any other value is appended as " +n", including negatives such
            // as " +-1".
            string suffixName = improveLevel == 0 ? string.Empty : (" +" + improveLevel);

            if (!isPlayer)
            {
                // Thresholds are checked from highest down, so each level gets one prefix only: 3
                // to 5 heroName1, 6 to 8 heroName2, 9 heroName3, 10 and up heroName4; below 3 has
                // none. Example: 7 and "X" give heroName2 + "X" + " +7".
                if (improveLevel >= 10)
                {
                    prefixName = Lang.GetValue(MoudleName.heroWindow, "heroName4");
                }
                else if (improveLevel >= 9)
                {
                    prefixName = Lang.GetValue(MoudleName.heroWindow, "heroName3");
                }
                else if (improveLevel >= 6)
                {
                    prefixName = Lang.GetValue(MoudleName.heroWindow, "heroName2");
                }
                else if (improveLevel >= 3)
                {
                    prefixName = Lang.GetValue(MoudleName.heroWindow, "heroName1");
                }
            }
            else
            {
                // For the player the passed name is replaced by the character name, and no prefix
                // is added whatever the improve level.
                name = PlayerModelLocator.Singleton.character.name;
            }

            return prefixName + name + suffixName;
        }

        /// <summary>
        /// 武将的排序规则为(队伍,星级,品质,合成次数,等级,转生,模板ID,uuid)
        /// </summary>
        public static int HeroCompare(HeroData left, HeroData right)
        {
            // Team position comes from the HeroData field, not from the HERO_TEAM_POSITION
            // property that the filters read.
            int leftPosition = left.teamPosition;
            int rightPosition = right.teamPosition;

            HeroTemplate leftTemplate = HeroManager.Singleton.GetHeroTemplate(left.templateId);
            HeroTemplate rightTemplate = HeroManager.Singleton.GetHeroTemplate(right.templateId);

            // Lower team position sorts first; when positions are equal, the later keys all rank
            // higher values first, except template id and uuid, which rank lower values first.
            if (leftPosition < rightPosition)
            {
                return -1;
            }
            else if (leftPosition > rightPosition)
            {
                return 1;
            }

            else
            {
                // Templates are dereferenced without a null check here, so both heroes need a
                // known template id once their positions tie.
                int leftTmplStar = leftTemplate.Star;
                int rightTmplStar = rightTemplate.Star;

                if (leftTmplStar > rightTmplStar)
                {
                    return -1;
                }
                else if (leftTmplStar < rightTmplStar)
                {
                    return 1;
                }
                else
                {
                    int leftQuality = leftTemplate.Quality;
                    int rightQuality = rightTemplate.Quality;

                    if (leftQuality > rightQuality)
                    {
                        return -1;
                    }
                    else if (leftQuality < rightQuality)
                    {
                        return 1;
                    }
                    else
                    {
                        // The sort key labelled compose count in the summary is read from
                        // HERO_FATE_LEVEL.
                        int leftCompose = HeroManager.Singleton.GetHeroProperty(left, RoleProperties.HERO_FATE_LEVEL);
                        int rightCompose = HeroManager.Singleton.GetHeroProperty(right, RoleProperties.HERO_FATE_LEVEL);

                        if (leftCompose > rightCompose)
                        {
                            return -1;
                        }
                        else if (leftCompose < rightCompose)
                        {
                            return 1;
                        }
                        else
                        {
                            int leftLevel = HeroManager.Singleton.GetHeroProperty(left, RoleProperties.HERO_LEVEL);
                            int rightLevel = HeroManager.Singleton.GetHeroProperty(right, RoleProperties.HERO_LEVEL);

                            if (leftLevel > rightLevel)
                            {
                                return -1;
                            }
                            else if (leftLevel < rightLevel)
                            {
                                return 1;
                            }
                            else
                            {
                                // The reborn key from the summary reads HERO_IMPROVE_LEVEL; 0 is
                                // returned only when template id and uuid also match.
                                int leftImprove = HeroManager.Singleton.GetHeroProperty(left, RoleProperties.HERO_IMPROVE_LEVEL);
                                int rightImprove = HeroManager.Singleton.GetHeroProperty(right, RoleProperties.HERO_IMPROVE_LEVEL);

                                if (leftImprove > rightImprove)
                                {
                                    return -1;
                                }
                                else if (leftImprove < rightImprove)
                                {
                                    return 1;
                                }
                                else
                                {
                                    int leftTmpId = left.templateId;
                                    int rightTmpId = right.templateId;

                                    if (leftTmpId < rightTmpId)
                                    {
                                        return -1;
                                    }
                                    else if (leftTmpId > rightTmpId)
                                    {
                                        return 1;
                                    }
                                    else
                                    {
                                        long leftId = left.uuid;
                                        long rightId = right.uuid;

                                        if (leftId < rightId) // 先提升的放前面
                                        {
                                            return -1;
                                        }
                                        else if (leftId > rightId)
                                        {
                                            return 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            return 0;
        }

        /// <summary>
        /// Orders hero spirits for display: composable spirits first, then templates with a
        /// formation hero, then templates with a partner, then star, quality and count descending,
        /// then template id ascending.
        /// </summary>
        public static int HeroSpiritCompare(HeroSpiritInfoData left, HeroSpiritInfoData right)
        {
            HeroTemplate leftTemplate = Singleton.GetHeroTemplate(left.templateId);
            HeroTemplate rightTemplate = Singleton.GetHeroTemplate(right.templateId);

            // Returns 1 whenever either template is missing, so the result ignores which side is
            // missing and the ordering among such entries depends on the sort's calls.
            if (leftTemplate == null || rightTemplate == null)
            {
                return 1;
            }

            // A spirit counts as composable only when the template allows composing and the held
            // count reaches ComposeCount; for example 30 of 30 qualifies, 29 does not.
            bool leftHasEnough = left.count >= leftTemplate.ComposeCount && leftTemplate.CanCompose;
            bool rightHasEnough = right.count >= rightTemplate.ComposeCount && rightTemplate.CanCompose;

            if (leftHasEnough && !rightHasEnough)
            {
                return -1;
            }
            else if (!leftHasEnough && rightHasEnough)
            {
                return 1;
            }
            else
            {
                // Each comparison rescans the whole hero list twice per key, so sorting cost grows
                // with both list sizes.
                bool leftHasFormation = Singleton.HasFormationByTempId(left.templateId);
                bool rightHasFormation = Singleton.HasFormationByTempId(right.templateId);

                if (leftHasFormation && !rightHasFormation)
                {
                    return -1;
                }
                else if (!leftHasFormation && rightHasFormation)
                {
                    return 1;
                }
                else
                {
                    bool leftHasPartner = Singleton.HasPartnerByTempId(left.templateId);
                    bool rightHasPartner = Singleton.HasPartnerByTempId(right.templateId);

                    if (leftHasPartner && !rightHasPartner)
                    {
                        return -1;
                    }
                    else if (!leftHasPartner && rightHasPartner)
                    {
                        return 1;
                    }
                    else
                    {
                        int leftTmplStar = leftTemplate.Star;
                        int rightTmplStar = rightTemplate.Star;

                        if (leftTmplStar > rightTmplStar)
                        {
                            return -1;
                        }
                        else if (leftTmplStar < rightTmplStar)
                        {
                            return 1;
                        }

                        else
                        {
                            int leftQuality = leftTemplate.Quality;
                            int rightQuality = rightTemplate.Quality;

                            if (leftQuality > rightQuality)
                            {
                                return -1;
                            }
                            else if (leftQuality < rightQuality)
                            {
                                return 1;
                            }
                            else
                            {
                                // Among otherwise equal spirits the larger held count comes first.
                                int leftCount = left.count;
                                int rightCount = right.count;

                                if (leftCount > rightCount)
                                {
                                    return -1;
                                }
                                else if (leftCount < rightCount)
                                {
                                    return 1;
                                }
                                else
                                {
                                    int leftTmpId = left.templateId;
                                    int rightTmpId = right.templateId;

                                    if (leftTmpId < rightTmpId)
                                    {
                                        return -1;
                                    }
                                    else if (leftTmpId > rightTmpId)
                                    {
                                        return 1;
                                    }
                                }
                            }
                        }
                    }
                }

            }

            return 0;
        }
        #endregion
    }
}
