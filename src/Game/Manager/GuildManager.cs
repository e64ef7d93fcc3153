/*
 * Answers guild configuration lookups and display-text helpers on top of the Guild template set,
 * and supplies static comparers for sorting guild, member and raid-reward lists sent by the
 * server. Lookups either index a template dictionary directly, returning null on a missing key, or
 * scan its values for a matching field. Building levels combine the server building list in
 * GuildModelLocator with its per-building upgrade dictionary and take the larger value.
 * Repeat-purchase cost lookups fall back to the table's last row once the requested count runs
 * past the table. The instance is a lazily created singleton that Reset discards.
 */
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Manager
{
    public class GuildManager
    {
        public GuildManager()
        { }

        /// <summary>
        /// Set on the first Singleton access and cleared by Reset.
        /// </summary>
        private static GuildManager m_Instance = null;
		
		/// <summary>
		/// Builds the instance on first access and again after each Reset.
		/// </summary>
		public static GuildManager Singleton 
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new GuildManager();
				}
				return m_Instance;
			}
		}
        /// <summary>
        /// Clears only the static reference. The manager keeps no other state, because template
        /// data is read again on every access through guild.
        /// </summary>
        public void Reset() { m_Instance = null; }

        /// <summary>
        /// Fetched from TemplateManager on every access and never cached, so each lookup below sees
        /// the template set TemplateManager currently holds.
        /// </summary>
        private Guild guild
        {
            get
            {
                return TemplateManager.GetTemplate<Guild>();
            }
        }

        public GuildTemplate GetGuildTemplate()
        {
            return guild.GuildTemplate;
        }

        /// <summary>
        /// Keyed by building id; returns null when the id has no config row.
        /// </summary>
        public GuildBuildingConfigTemplate GuildBuildingConfigTemplates(int buildingId)
        {
            if (guild.GuildBuildingConfigTemplates.ContainsKey(buildingId))
            {
                return guild.GuildBuildingConfigTemplates[buildingId];
            }
            return null;
        }

        /// <summary>
        /// Keyed by the given id in GuildConstructionTemplates; returns null on a miss.
        /// </summary>
        public GuildConstructionTemplate GetGuildConstructionTemplateByGuildId(int id)
        {
            if (guild.GuildConstructionTemplates.ContainsKey(id))
            {
                return guild.GuildConstructionTemplates[id];                
            }
            return null;
        }

        /// <summary>
        /// Returns the template dictionary object itself, so any change a caller makes to it
        /// changes the shared template data.
        /// </summary>
        public Dictionary<int, GuildBuildingLevelUpTemplate> GuildBuildingLevelUpTemplates()
        {
            return guild.GuildBuildingLevelUpTemplates;
        }

        /// <summary>
        /// 获取公会建筑升级模板
        /// </summary>
        /// <returns></returns>
        public List<GuildBuildingLevelUpTemplate> GetTemplatesByBuildingId(int bId)
        {
            // Scans every level-up template and keeps those whose BuildingId matches, in
            // dictionary enumeration order. The result is an empty list, never null, when nothing
            // matches.
            List<GuildBuildingLevelUpTemplate> list = new List<GuildBuildingLevelUpTemplate>();
            foreach (var item in guild.GuildBuildingLevelUpTemplates)
            {
                if (item.Value.BuildingId == bId)
                {
                    list.Add(item.Value);
                }
            }
            return list;
        }

        /// <summary>
        /// 通过ID与等级获取升级模板
        /// </summary>
        /// <returns></returns>
        public GuildBuildingLevelUpTemplate GetLevelUpTemplateByBuildingIdAndLevel(int bId,int lv)
        {
            // Starts from a default-constructed template, so when no row has the requested level
            // the caller gets an object with default field values instead of null.
            GuildBuildingLevelUpTemplate temp = new GuildBuildingLevelUpTemplate();
            List<GuildBuildingLevelUpTemplate> list = GetTemplatesByBuildingId(bId);
            foreach (var item in list)
            {
                if (item.BuildingLevel == lv)
                {
                    temp = item;
                    // The first row with the matching level wins.
                    break;
                }
            }
            return temp;
        }

        public int LevelUpLimit()
        {          
            // Treats the number of level rows for building id 1 as the level cap. For example, if
            // building 1 has 10 level-up rows, this returns 10.
            return GetTemplatesByBuildingId(1).Count;          
        }

        public List<GuildFlagTemplate> GetGuildFlagTemplates()
        {
            // Copies the flag template values into a new list in dictionary enumeration order.
            List<GuildFlagTemplate> list = new List<GuildFlagTemplate>();
            foreach (var item in guild.GuildFlagTemplate)
            {
                list.Add(item.Value);
            }
            return list;
        }

        public List<Message.ModelLocator.GuanGongRewardItemData> GetGuanGongRewardItemDatas()
        {
            List<Message.ModelLocator.GuanGongRewardItemData> list =
              new List<Message.ModelLocator.GuanGongRewardItemData>();
            // Builds one reward entry per level-up row of building id 3, pairing the row's
            // BuildingLevel with a reward id taken from its effect.
            var templates = GetTemplatesByBuildingId(3);
            if (templates != null)
            {
                Message.ModelLocator.GuanGongRewardItemData itemData = null;
                foreach (var temp in templates)
                {
                    itemData = new Message.ModelLocator.GuanGongRewardItemData();
                    itemData.titleLv = temp.BuildingLevel;
                    // int.Parse throws if Param2st is null or is not an integer string.
                    itemData.rewardId = int.Parse(temp.BuildingEffect.Param2st);
                    list.Add(itemData);
                }
            }
            return list;
        }

        /// <summary>
        /// 通过建筑ID获取建筑当前等级
        /// </summary>
        /// <param name="bId"></param>
        /// <returns></returns>
        public int GetBuildingCurLevelByBuildingId(int bId)
        {
            // Starts at 0 and takes the level from the first server entry with a matching
            // buildingId. It stays 0 when the server list has no entry for the building.
            int lv = 0;
            //公会建筑等级
            List<Message.Data.GuildBuildingData> guildBuildingDatas = Message.ModelLocator.GuildModelLocator.Singleton.GuildBuildingDatas;
            foreach (Message.Data.GuildBuildingData data in guildBuildingDatas)
            {
                if (data.buildingId == bId)
                {
                    lv = data.buildingLevel;
                    break;
                }
            }

            //初始化公会建筑等级
            int currbuildingLevel = 0;
            if (Message.ModelLocator.GuildModelLocator.Singleton.buildingTypeAndUpLevelDic.ContainsKey(bId))
            {
                currbuildingLevel = Message.ModelLocator.GuildModelLocator.Singleton.buildingTypeAndUpLevelDic[bId];
            }
            // Keeps the larger of the two sources. For example, a list level of 3 and a dictionary
            // level of 4 gives 4. A building found in neither source gives 0.
            if (lv < currbuildingLevel)
            {
                lv = currbuildingLevel;
            }

            return lv;
        }

        public GuildGrainfieldConfigTemplate GetGuildGrainfieldConfigTemplatesByLevel(int level)
        {
            // Returns the first config whose Level equals the argument, or null when there is
            // none.
            GuildGrainfieldConfigTemplate found = null;
            foreach (var item in guild.GuildGrainfieldConfigTemplates)
            {
                if (item.Value.Level == level)
                {
                    found = item.Value;
                    break;
                }
            }
            return found;
        }

        public int GetGranaryCollectTotalBuyTimes()
        {
            // The row count of the buy-collection table is the total number of purchases allowed.
            return guild.GuildBuyCollectionTimesTemplate.Count;
        }

        public int GetGranaryBuyCollectionCostByTimes(int buyTimes)
        {            
			// buyTimes counts purchases already made, so the price of the next purchase is on the
			// row whose Times is buyTimes + 1. For example, after 2 purchases the row with Times 3
			// is used.
			var tmp = buyTimes + 1;
            var dicTemp = guild.GuildBuyCollectionTimesTemplate;
            
            int cost = -1;
            foreach (var item in dicTemp)
            {
                if (item.Value.Times == tmp)
                {
                    cost = item.Value.Yuanbao;
                    break;
                }
            }

            // With no matching row, the price of the last row in dictionary enumeration order
            // applies, so purchases past the table repeat that price. Last() throws
            // InvalidOperationException on an empty table.
            if(cost == -1)
            {
                cost = dicTemp.Last().Value.Yuanbao;
            }
            return cost;
        }

        public int GetHarvestSmallTotalTimes()
        {
            return guild.GuildSmallHarvestTemplate.Count;
        }

        /// <summary>
        /// Unlike the granary cost, currentTimes is matched against Times directly, with no +1. It
        /// falls back to the last row in the same way.
        /// </summary>
        public int GetHarvestSmallCostByTimes(int currentTimes)
        {                   
            var dicTemp = guild.GuildSmallHarvestTemplate;
            int cost = -1; 
            foreach (var item in dicTemp)
            {
                if (item.Value.Times == currentTimes)
                {
                    cost = item.Value.NeedGuildContrib;
                    break;
                }
            }
            if(cost == -1)
            {
                cost = dicTemp.Last().Value.NeedGuildContrib;
            }
             
            return cost;
        }

        public GuildSkillTemplate GetGuildSkillTemplateByIdAndLevel(int skillId, int lv)
        {
            // Scans every skill row without breaking, so when several rows match both skillId and
            // level, the last one enumerated is returned. Returns null when none match.
            GuildSkillTemplate template = null;
            foreach (var item in guild.GuildSkillTemplate)
            {
                if(item.Value.SkillId == skillId && item.Value.SkillLv == lv)
                {
                    template = item.Value;
                }
            }
            return template;
        }

        public GuildSkillTemplate GetGuildSkillTemplate(int skillId)
        {
            GuildSkillTemplate template;
            // Uses skillId as the dictionary key itself, not the SkillId field compared above.
            // TryGetValue leaves template null on a miss.
            guild.GuildSkillTemplate.TryGetValue(skillId, out template);
            return template;
        }

        /// <summary>
        /// 通过类型获取建设类型名称
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetConstrutionNameByType(int type)
        {
            // Type n from 1 to 5 maps to the faction key contrib(n-1), for example 3 to contrib2.
            // Any other type returns an empty string.
            string name = string.Empty;
            switch (type)
            {
                case 1:
                    name = Lang.GetValue(MoudleName.faction, "contrib0");
                    break;
                case 2:
                    name = Lang.GetValue(MoudleName.faction, "contrib1");
                    break;
                case 3:
                    name = Lang.GetValue(MoudleName.faction, "contrib2");
                    break;
                case 4:
                    name = Lang.GetValue(MoudleName.faction, "contrib3");
                    break;
                case 5:
                    name = Lang.GetValue(MoudleName.faction, "contrib4");
                    break;
            }
            return name;
        }

        /// <summary>
        /// 通过等级获取成员职位名称
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public string GetGuildMemberRankLevel(int level)
        {
            // Ranks 1 to 7 each map to one faction text key. Any other value returns an empty
            // string.
            string name = string.Empty;
            switch (level)
            {
                case 1:
                    name = Lang.GetValue(MoudleName.faction, "Leader");
                    break;
                case 2:
                    name = Lang.GetValue(MoudleName.faction, "Deputy");
                    break;
                case 3:
                    name = Lang.GetValue(MoudleName.faction, "TopElite");
                    break;
                case 4:
                    name = Lang.GetValue(MoudleName.faction, "ExpertElite");
                    break;
                case 5:
                    name = Lang.GetValue(MoudleName.faction, "Member");
                    break;
                case 6:
                    name = Lang.GetValue(MoudleName.faction, "CommonMember");
                    break;
                case 7:
                    name = Lang.GetValue(MoudleName.faction, "Applicant");
                    break;
            }
            return name;
        }

        //同上，不带颜色
        public string GetGuildMemberRankLevelWithNoColor(int level)
        {
            // Uses the N-suffixed keys for ranks 1 to 6.
            string name = string.Empty;
            switch (level)
            {
                case 1:
                    name = Lang.GetValue(MoudleName.faction, "LeaderN");
                    break;
                case 2:
                    name = Lang.GetValue(MoudleName.faction, "DeputyN");
                    break;
                case 3:
                    name = Lang.GetValue(MoudleName.faction, "TopEliteN");
                    break;
                case 4:
                    name = Lang.GetValue(MoudleName.faction, "ExpertEliteN");
                    break;
                case 5:
                    name = Lang.GetValue(MoudleName.faction, "MemberN");
                    break;
                case 6:
                    name = Lang.GetValue(MoudleName.faction, "CommonMemberN");
                    break;
                case 7:
                    // Rank 7 uses the same "Applicant" key as GetGuildMemberRankLevel, with no N
                    // suffix.
                    name = Lang.GetValue(MoudleName.faction, "Applicant");
                    break;
            }
            return name;
        }

        /// <summary>
        /// 通过排序，只针对服务器数据
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static int FactionListCompare(Message.Data.GuildData left, Message.Data.GuildData right)
        {
            if (left == null)
            {
                UnityEngine.Debug.Log("not founded leftGuildData");
                return 0;
            }
            if (right == null)
            {
                UnityEngine.Debug.Log("not founded rightGuildData");
                return 0;
            }
            bool leftIsStageSpolit = false;
            bool rightIsStageSpolit = false;
            string leftHint = left.extraInfo;
            if (!string.IsNullOrEmpty(leftHint))
            {
                // extraInfo is parsed as a JSON object. A missing "s" key counts as false, and the
                // (bool) cast needs the stored value to be a JSON boolean.
                Dictionary<string, object> data = Json.Deserialize(leftHint) as Dictionary<string, object>;
                leftIsStageSpolit = data.ContainsKey("s") ? (bool)data["s"] : false;
            }

            string rightHint = right.extraInfo;
            if (!string.IsNullOrEmpty(rightHint))
            {
                Dictionary<string, object> data = Json.Deserialize(rightHint) as Dictionary<string, object>;
                rightIsStageSpolit = data.ContainsKey("s") ? (bool)data["s"] : false;
            }

            if (leftIsStageSpolit && !rightIsStageSpolit)
            {
                return -1;
            }
            else if (!leftIsStageSpolit && rightIsStageSpolit)
            {
                return 1;
            }

            long leftStageSpolitPoint = left.totalZhanli;
            long rightStageSpolitPoint = right.totalZhanli;
            if (leftStageSpolitPoint > rightStageSpolitPoint)
            {
                return -1;
            }
            else if (leftStageSpolitPoint < rightStageSpolitPoint)
            {
                return 1;
            }

            int leftLevel = left.level;
            int rightLevel = right.level;
            if (leftLevel > rightLevel)
            {
                return -1;
            }
            else if (leftLevel < rightLevel)
            {
                return 1;
            }

            int leftLeaderLevel = left.leaderLevel;
            int rightLeaderLevel = right.leaderLevel;
            if (leftLeaderLevel > rightLeaderLevel)
            {
                return -1;
            }
            else if (leftLeaderLevel < rightLeaderLevel)
            {
                return 1;
            }

            int leftCurMemberNum = left.curMemberNum;
            int rightCurMemberNum = right.curMemberNum;
            if (leftCurMemberNum > rightCurMemberNum)
            {
                return -1;
            }
            else if (leftCurMemberNum < rightCurMemberNum)
            {
                return 1;
            }
            // sn is the only key sorted ascending. For example, two guilds equal on every earlier
            // key with sn 3 and sn 7 sort with sn 3 first.
            int leftSn = left.sn;
            int rightSn = right.sn;
            if (leftSn > rightSn)
            {
                return 1;
            }
            else if (leftSn < rightSn)
            {
                return -1;
            }

            return 0;
        }

        public static int FactionMemebersListCompare(Message.Data.GuildMemberData left, Message.Data.GuildMemberData right)
        {
            if (left == null)
            {
                UnityEngine.Debug.Log("not founded leftGuildMemberData");
                return 0;
            }
            if (right == null)
            {
                UnityEngine.Debug.Log("not founded rightGuildMemberData");
                return 0;
            }
            // The entry whose roleUUID matches the current player's character sorts ahead of all
            // others. Members are then ordered by higher curContrib and finally by lower
            // contribRank number.
            bool leftIsSelf = (left.roleUUID == Message.ModelLocator.PlayerModelLocator.Singleton.character.roleUUID);
            bool rightIsSelf = (right.roleUUID == Message.ModelLocator.PlayerModelLocator.Singleton.character.roleUUID);
            if (leftIsSelf && !rightIsSelf)
            {
                return -1;
            }
            else if (!leftIsSelf && rightIsSelf)
            {
                return 1;
            }

            long leftContrib = left.curContrib;
            long rightContrib = right.curContrib;
            if (leftContrib > rightContrib)
            {
                return -1;
            }
            else if (leftContrib < rightContrib)
            {
                return 1;
            }

            int leftContribRank = left.contribRank;
            int rightContribRank = right.contribRank;
            if (leftContribRank > rightContribRank)
            {
                return 1;
            }
            else if (leftContribRank < rightContribRank)
            {
                return -1;
            }

            return 0;
        }

        public static int FactionRaidFirstRewardListCompare(Moudles.Faction.FirstClearReward left, Moudles.Faction.FirstClearReward right)
        {
            if (left == null)
            {
                UnityEngine.Debug.Log("not founded leftFirstClearReward");
                return 0;
            }
            if (right == null)
            {
                UnityEngine.Debug.Log("not founded rightFirstClearReward");
                return 0;
            }
            // Sorts by ascending Status, then by ascending Raid.Id. Raid must be non-null whenever
            // two statuses tie.
            int leftStatu = left.Status;
            int rightStatu = right.Status;
            if (leftStatu > rightStatu)
            {
                return 1;
            }
            else if (leftStatu < rightStatu)
            {
                return -1;
            }

            int leftRank = left.Raid.Id;
            int rightRank = right.Raid.Id;
            if (leftRank > rightRank)
            {
                return 1;
            }
            else if (leftRank < rightRank)
            {
                return -1;
            }

            return 0;
        }
    }
}
