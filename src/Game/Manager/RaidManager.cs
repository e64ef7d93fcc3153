/*
 * Looks up raid data from the template object returned by the Raid property and combines it with
 * player progress from RaidModelLocator, GuildModelLocator and PlayerModelLocator. It answers
 * questions about stages and chapters: which stage is current, whether a chapter or stage is open
 * or cleared, how many stars exist or were earned, and how drop and activity rewards are computed.
 * Stages form chains linked through NextStageId, starting from first-stage ids in the base raid
 * template, and many methods walk these chains. GetRaidAndStageMapByRaidType caches one
 * chapter-to-ordered-stages map per battle type on first use. A few methods drive UI: buying extra
 * guild raid attempts through a confirm dialog, and opening the map selection window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// The stage map cache and the three mission ids live on the object returned by Instance, so
    /// they last as long as SingletonProvider keeps that object.
    /// </summary>
    public class RaidManager
    {
        /// <summary>
        /// Filled on the first call to GetRaidAndStageMapByRaidType and not rebuilt afterwards. For
        /// each battle type, it maps a raid id to that raid's stage ids in the order the
        /// NextStageId chain visits them.
        /// </summary>
        Dictionary<RaidConstent.PveBattleType, Dictionary<int, List<int>>> raidAndStagesMaps = null;//存储着PveBattleType和对应的raidId 和 有序的raidStageId数组
        /// <summary>
        /// A value of -1 means no id has been set, and the matching property then derives the id
        /// from progress data. The setters store only positive values, so once set, the field does
        /// not go back to -1 on this instance.
        /// </summary>
        private int curEliteMissionId = -1;
        private int curMissionId = -1;
        /// <summary>
        /// Written only by the CurFamousMissionId setter; nothing here reads it back.
        /// </summary>
        private int curFamousMissionId = -1;
        public static RaidManager Instance
        {
            get { return SingletonProvider<RaidManager>.Instance; }
        }
        /// <summary>
        /// Clears the instance held by SingletonProvider rather than resetting fields one by one.
        /// </summary>
        public void Reset()
        {
            SingletonProvider<RaidManager>.Clear();
        }

        /// <summary>
        /// Fetched from TemplateManager on every access instead of being cached; every table lookup
        /// below goes through this property.
        /// </summary>
        public Raid Raid
        {
            get
            {
                return TemplateManager.GetTemplate<Raid>();
            }
        }

        /// <summary>
        /// Returns null when the key is missing. The other TryGetValue-based getters below behave
        /// the same way.
        /// </summary>
        public UniqueRewardCritTemplate GetUniqueRewardCrit(int type)
        {
            UniqueRewardCritTemplate template = null; 
            Raid.UniqueRewardCritTmpls.TryGetValue(type, out template);
            return template;
        }

        public RaidTemplate GetRaidTemplate(int templateId)
        {
            RaidTemplate tmpl;
            Raid.RaidTmpls.TryGetValue(templateId, out tmpl);
            return tmpl;
        }

        public RaidStageTemplate GetRaidStageTemplate(int templateId)
        {
            RaidStageTemplate tmpl;
            Raid.RaidStageTmpls.TryGetValue(templateId, out tmpl);
            return tmpl;
        }

        /// <summary>
        /// Walks the guild raid chain from FirstGuildRaidStageId and collects each stage id until
        /// it reaches the guild's current stage. Example: for the chain 501→502→503 with current
        /// stage 503, the result is [501, 502]. If the current stage is not on the chain, the walk
        /// continues until a NextStageId is missing from the table.
        /// </summary>
        public List<int> AllClearFactionIds()
        {
            List<int> lst = new List<int>();
            int stageId = RaidManager.Instance.GetBaseRaidTemplate().FirstGuildRaidStageId;
            int currStageId = GuildModelLocator.Singleton.currentStageId;
            RaidStageTemplate temp;
            int id = stageId;
            // The counter caps the walk at 1000 stages. Once a lookup misses or hits the current
            // stage, id stops changing, so the remaining iterations repeat the same lookup and add
            // nothing.
            for (int i = 1000; i >0; i--)
            {
                Raid.RaidStageTmpls.TryGetValue(id, out temp);
                if (temp != null && temp.Id != currStageId)
                {
                    id = temp.NextStageId;
                    lst.Add(temp.Id);
                }
            }

            return lst;
        }
        public RaidBuyTimesTemplate GetBuyTimesTemplate(int id)
        {
            RaidBuyTimesTemplate temp;
            Raid.RaidBuyTimesTmpls.TryGetValue(id, out temp);

            return temp;
        }
        /// <summary>
        /// The key is a purchase ordinal: ExtendTimes looks up buyTimes + 1 to price the next
        /// purchase.
        /// </summary>
        public GuildRaidBuyTimesTemplate GetGuildRaidBuyTimesTemplate(int times)
        {
            GuildRaidBuyTimesTemplate temp;
            Raid.GuildBuyTimesTmpls.TryGetValue(times, out temp);
            return temp;
        }
        
        /// <summary>
        /// The guild raid base configuration is stored under key 1; this returns null if that row
        /// is absent.
        /// </summary>
        public GuildRaidBaseTemplate GetGuildRaidBaseTemplate()
        {
                GuildRaidBaseTemplate temp;
                Raid.GuildRadBaseTmpls.TryGetValue(1, out temp);
                return temp;
        }
        /// <summary>
        /// ExtendTimes treats this row count as the maximum number of purchases, with one row per
        /// purchase ordinal.
        /// </summary>
        public int GuildRaidBuyTimesTemplateCount()
        {
            int count=0;
               count = Raid.GuildBuyTimesTmpls.Count;
            return count;
        }
        /// <summary>
        /// Compares the attempts already bought with the buy-times row count. Example: 5 rows and
        /// buyTimes 2 give canBuyTimes 3, with the cost read from row 3. When purchases remain, it
        /// shows a confirm alert with that cost and count; otherwise it shows a limit bubble
        /// instead.
        /// </summary>
        public void ExtendTimes()
        {
            int currBuyTimes = GuildModelLocator.Singleton.buyTimes;
            int totalTimes = RaidManager.Instance.GuildRaidBuyTimesTemplateCount();
            int canBuyTimes = totalTimes - currBuyTimes;
            if (canBuyTimes > 0)
            {
                int nextTimes = currBuyTimes + 1;
                GuildRaidBuyTimesTemplate buyTimesTemp = RaidManager.Instance.GetGuildRaidBuyTimesTemplate(nextTimes);
                if (buyTimesTemp == null)
                {
                    Debug.Log("not found :GuildRaidBuyTimesTemplate");
                }
                int costDiamond = RaidManager.Instance.GetGuildRaidBuyTimesTemplate(nextTimes).Cost;
                // The localized text receives the diamond cost as argument 0 and the remaining
                // count as argument 1. The buy request is sent only from the callback when isOk is
                // true, so cancelling sends nothing.
                TipManager.Instance.Alert(-1, string.Format(Lang.GetValue(MoudleName.factionraid, "buyTimes"), costDiamond, canBuyTimes), true, delegate(bool isOk)
                {
                    if (isOk)
                    {
                        Message.Message.GuildraidCGMessage.CG_GUILD_BUY_TIMES();
                    }
                }, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"), Lang.GetValue(MoudleName.raid, "buyItem"), string.Empty, false, false);
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.factionraid, "buyLimit"));
            }
        }
        public RaidActivityTemplate GetActivityTemplate(int tempId)
        {
            RaidActivityTemplate activityTemp;
            Raid.RaidActivityTmpls.TryGetValue(tempId, out  activityTemp);
            return activityTemp;
        }

        /// <summary>
        /// Uses the indexer rather than TryGetValue, so a table without key 1 throws
        /// KeyNotFoundException instead of returning null. Every first-stage id used by the chain
        /// walks comes from this row.
        /// </summary>
        public RaidBaseTemplate GetBaseRaidTemplate()
        {
            return Raid.RaidBaseTmpls[1];
        }
        public DamangeRewardTemplate GetDamangeRewardTemplate(int index)
        {
            DamangeRewardTemplate temp;
            Raid.DamangeTmpls.TryGetValue(index, out temp);
            return temp;
        }
        /// <summary>
        /// CalExtraRewardFromRound passes a round number as this key, so the table is read by round
        /// there.
        /// </summary>
        public RoundRewardTemplate GetRoundRewardTemplate(int activityId)
        {
            RoundRewardTemplate temp;
            Raid.RoundTmpls.TryGetValue(activityId, out temp);
            return temp;
        }
        /// <summary>
        /// Returns null, not an empty list, when no raid matches. Matches come in the dictionary's
        /// enumeration order.
        /// </summary>
        public List<RaidTemplate> GetRaidTempsByType(int raidType)
        {
            List<RaidTemplate> templist = null;
            foreach (var pair in Raid.RaidTmpls)
            {
                if (pair.Value.RaidType == raidType)
                {
                    if (templist == null)
                        templist = new List<RaidTemplate>();
                    templist.Add(pair.Value);
                }
            }
            return templist;
        }
        /// <summary>
        /// 根据章节id得到对应的关卡列表
        /// </summary>
        /// <param name="raidId"></param>
        /// <returns></returns>
        public List<RaidStageTemplate> GetStagesByRaidId(int raidId)
        {
            // Same rule: null when nothing matches. Stages come in dictionary enumeration order,
            // not chain order, so callers that need order sort the result (IsRaidClear by Id,
            // GetUniqueTemplateList by UniqueStageIndex). Each call builds a new list, so sorting
            // it leaves the template tables untouched.
            List<RaidStageTemplate> templist = null;
            foreach (var pair in Raid.RaidStageTmpls)
            {
                RaidStageTemplate stageTemp = pair.Value;
                if (stageTemp.RaidId == raidId)
                {
                    if (templist == null)
                        templist = new List<RaidStageTemplate>();
                    templist.Add(stageTemp);
                }
            }
            return templist;
        }

        /// <summary>
        /// 关卡地图
        /// key:章节id,value:关卡id的列表
        /// </summary>
        /// <param name="raidType"></param>
        /// <returns></returns>
        public Dictionary<int, List<int>> GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType raidType)
        {
            // The first call builds the maps for all five battle types at once, walking each chain
            // from its first-stage id in the base template. Later calls reuse them, so template
            // changes after that point are not reflected on this instance.
            if (raidAndStagesMaps == null)
            {
                raidAndStagesMaps = new Dictionary<RaidConstent.PveBattleType, Dictionary<int, List<int>>>
                                        {
                                            { RaidConstent.PveBattleType.Normal, GetRaidAndStageMaps(this.GetBaseRaidTemplate().FirstStageId) },
                                            { RaidConstent.PveBattleType.Elite, GetRaidAndStageMaps(this.GetBaseRaidTemplate().FirstEliteStageId) },
                                            { RaidConstent.PveBattleType.FamousHero, GetRaidAndStageMaps(this.GetBaseRaidTemplate().FirstMingjiangStageId) },
                                            { RaidConstent.PveBattleType.Epic, GetRaidAndStageMaps(this.GetBaseRaidTemplate().FirstShishiStageId) },
                                            { RaidConstent.PveBattleType.Faction, GetRaidAndStageMaps(this.GetBaseRaidTemplate().FirstGuildRaidStageId) }
                                        };
            }

            // Battle types that fail this check get null instead of a map.
            if ((int)raidType <= 4 || raidType == RaidConstent.PveBattleType.Faction)
            {
                return raidAndStagesMaps[raidType];
            }
            else
                return null;
        }

        /// <summary>
        /// Orders raid templates by ascending Id; the signature fits Comparison&lt;RaidTemplate&gt;
        /// for List.Sort.
        /// </summary>
        public static int ItemCompare(RaidTemplate left, RaidTemplate right)
        {
            int x = left.Id;
            int y = right.Id;

            if (x > y) return 1;
            if (x < y) return -1;

            return 0;
        }


        /// <summary>
        /// 从第一个关卡开始，构造出一个关卡地图（未必非常完整），若将来某一类型关卡数据不是连续的，需要修改这里的代码
        /// </summary>
        /// <param name="firstStageId"></param>
        /// <returns></returns>
        private Dictionary<int, List<int>> GetRaidAndStageMaps(int firstStageId)
        {
            // Walks from firstStageId along NextStageId until it reaches 0, starting a new list
            // whenever the raid id changes. Example: 101 (raid 1) → 102 (raid 1) → 201 (raid 2) →
            // 0 gives {1: [101, 102], 2: [201]}. A stage id missing from RaidStageTmpls throws
            // KeyNotFoundException because the indexer is used.
            Dictionary<int, List<int>> maps = new Dictionary<int, List<int>>();
            int stageId = firstStageId;
            RaidStageTemplate stageTemp = Raid.RaidStageTmpls[stageId];

            int currentRaidId = stageTemp.RaidId;
            List<int> sortedStageIds = new List<int>() { firstStageId };
            maps.Add(currentRaidId, sortedStageIds);

            int nextStageId = stageTemp.NextStageId;

            while (nextStageId != 0)
            {
                RaidStageTemplate currStageTemp = Raid.RaidStageTmpls[nextStageId];
                // sortedStageIds still refers to the list already stored in maps, so adding here
                // extends that raid's entry in place.
                if (currStageTemp.RaidId == currentRaidId)
                {
                    sortedStageIds.Add(nextStageId);
                }
                else
                {
                    // A change of raid id opens a new entry. If a raid id seen earlier in the
                    // chain reappears, maps.Add throws ArgumentException, so each chapter's stages
                    // must be contiguous in the chain.
                    currentRaidId = currStageTemp.RaidId;
                    stageId = nextStageId;
                    sortedStageIds = new List<int>() { stageId };
                    maps.Add(currentRaidId, sortedStageIds);
                }
                nextStageId = currStageTemp.NextStageId;
            }
            return maps;
        }

        public int CurEliteMissionId
        {
            get
            {
                    // An id set through the setter takes priority. Otherwise the current elite
                    // stage is recomputed from elite progress on every read.
                    if (this.curEliteMissionId != -1)
                        return curEliteMissionId;
                    
                    return GetCurStageFromRaidInfos(RaidModelLocator.Instance.EliteRaidInfos, RaidConstent.SelMapType.EliteRaid);
            }
            set
            {
                // Zero, negative and unchanged values are ignored, so the notification fires only
                // when the stored id actually changes to a positive value.
                if (value > 0 && curEliteMissionId != value)
                {
                    this.curEliteMissionId = value;
                    NotificationManager.Instance.Notify(NotificationType.CUR_ELITE_STAGE_CHANGED,value);
                }
            }
        }

        public int CurMissionId
        {
            get
            {
                    // Same rule as the elite property: a set id wins, otherwise the current stage
                    // is derived from normal progress on each read.
                    if (this.curMissionId != -1)
                        return curMissionId;

                    return GetCurStageFromRaidInfos(RaidModelLocator.Instance.NormalRaidInfos, RaidConstent.SelMapType.NormalRaid);
            }
            set
            {
                if (value > 0 && curMissionId != value)
                {
                    this.curMissionId = value;
                    NotificationManager.Instance.Notify(NotificationType.CUR_STAGE_CHANGED, value);
                }
            }
        }
        /// <summary>
        /// Write-only. Readers get the current famous stage from GetCurFamousMissionId, which
        /// computes it from FamousClearId instead of this field.
        /// </summary>
        public int CurFamousMissionId
        {
            set
            {
                if (value > 0 && curFamousMissionId != value)
                {
                    this.curFamousMissionId = value;
                    NotificationManager.Instance.Notify(NotificationType.CUR_FAMOUS_STAGE_CHANGED, value);
                }
            }
        }
        /// <summary>
        /// Walks the famous hero chain from FirstMingjiangStageId while each stage is listed in
        /// FamousClearId. It returns the first stage not listed, or 0 when every stage up to the
        /// end of the chain is listed. Example: chain 301→302→303 with 301 and 302 cleared returns
        /// 303. curStageId is used only to decide whether epic stages are stepped over.
        /// </summary>
        public int GetCurFamousMissionId(int curStageId)
        {
            // notEpic is true when curStageId is not an epic stage. Only then does the walk skip an epic
            // stage that follows a cleared famous stage, by jumping to its NextStageId.
            bool notEpic = this.GetEpic(curStageId) == null;
            int id = this.GetBaseRaidTemplate().FirstMingjiangStageId;
            // Contains is called directly, so FamousClearId must be non-null whenever the first id
            // is non-zero.
            while (id != 0 && RaidModelLocator.Instance.FamousClearId.Contains(id))
            {
                RaidStageTemplate raidStageTemplate = this.GetRaidStageTemplate(id);
                id = raidStageTemplate.NextStageId;
                if (notEpic)
                {
                    RaidStageTemplate epic = this.GetEpic(id);
                    if (epic != null)
                    {
                        // Example: 301 is cleared and is followed by epic stage 350, whose
                        // NextStageId is 302. The walk jumps to 302 and then tests 302 against the
                        // clear list; stage 350 itself is never tested.
                        id = epic.NextStageId;
                    }
                }
            }
            return id;
        }
        /// <summary>
        /// Same walk as the famous version over the guild chain, testing membership in
        /// GuildModelLocator's AllClearFactionIds list. curStageId is not read, and no stages are
        /// skipped.
        /// </summary>
        public int GetCurFactionMissionId(int curStageId)
        {
            int id = this.GetBaseRaidTemplate().FirstGuildRaidStageId;
            while (id != 0 && GuildModelLocator.Singleton.AllClearFactionIds.Contains(id))
            {
                RaidStageTemplate raidStageTemplate = this.GetRaidStageTemplate(id);
                id = raidStageTemplate.NextStageId;
            }
            return id;
        }
        /// <summary>
        /// Returns the stage template only when its raid's type is Epic, and null for unknown stage
        /// ids or other types. Callers use the result both as a yes/no test and as the stage
        /// itself. The raid template of a known stage must exist.
        /// </summary>
        public RaidStageTemplate GetEpic(int stageId)
        {
            RaidStageTemplate stageTemp = RaidManager.Instance.GetRaidStageTemplate(stageId);
            if (stageTemp != null)
            {
                RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(stageTemp.RaidId);
                if (raidTemplate.RaidType == (int)RaidConstent.PveBattleType.Epic)
                {
                    return stageTemp;
                }
            }
            return null;
        }
        /// <summary>
        /// Follows NextStageId from the given stage until it reaches a stage in a different raid,
        /// then returns that raid's id. Example: 102 (raid 1) → 103 (raid 1) → 201 (raid 2) returns
        /// 2. It returns 0 when the input is 0 or the chain runs out first. A non-zero id must name
        /// a known stage.
        /// </summary>
        public int GetNextRaidId(int currentMissionId)
        {
            if (currentMissionId == 0)
                return 0;

            RaidStageTemplate currentStageTemp = GetRaidStageTemplate(currentMissionId);
            int currentRaidId = currentStageTemp.RaidId;

            int nextStageId = currentStageTemp.NextStageId;
            RaidStageTemplate nextStageTemp = GetRaidStageTemplate(nextStageId);
            if (nextStageTemp == null)
                return 0;

            while (currentRaidId == nextStageTemp.RaidId)
            {
                nextStageTemp = GetRaidStageTemplate(nextStageTemp.NextStageId);
                if (nextStageTemp == null)
                    return 0;
            }
            return nextStageTemp.RaidId;
        }
        //根据对应关卡的raidInfos找到最大的关卡
        public int GetCurStageFromRaidInfos(List<RaidInfoData> raidInfos, RaidConstent.SelMapType type)
        {
            // Takes the last stage entry of the last raid entry and returns that stage's
            // NextStageId, so progress lists must put the furthest stage last. Example: a last
            // entry with stageTempId 105, whose NextStageId is 106, gives 106. With no progress,
            // it falls back to the type's first stage; types other than EliteRaid and NormalRaid
            // fall back to 0.
            int firstStageId=0;
            switch (type)
            {
                case RaidConstent.SelMapType.EliteRaid:
                    firstStageId = this.GetBaseRaidTemplate().FirstEliteStageId;
                    break;
                case RaidConstent.SelMapType.NormalRaid:
                    firstStageId = this.GetBaseRaidTemplate().FirstStageId;
                    break;
            }
            if (raidInfos == null||raidInfos.Count==0)
            {
                return firstStageId;
            }

            int count = raidInfos.Count;
            RaidInfoData raidInfo = raidInfos[count - 1];
            List<RaidStageInfoData> stageInfo = raidInfo.stageInfo;
            if (stageInfo == null || stageInfo.Count == 0)
            {
                return firstStageId;
            }

            int stageTempId = stageInfo[stageInfo.Count - 1].stageTempId;
            // Uses the indexer, so a progress stage id missing from RaidStageTmpls throws rather
            // than falling back.
            return RaidManager.Instance.Raid.RaidStageTmpls[stageTempId].NextStageId;
        }

        /// <summary>
        /// A curStageId of 0 starts from UniqueFirstStageId. The result is every stage of the raid
        /// that owns that stage, sorted by UniqueStageIndex. It is an empty list when the stage is
        /// unknown or its raid has no stages.
        /// </summary>
        public List<RaidStageTemplate> GetUniqueTemplateList(int curStageId)
        {           
            List<RaidStageTemplate> tempList = new List<RaidStageTemplate>(3);
            if (curStageId == 0)
            {
                curStageId = this.GetBaseRaidTemplate().UniqueFirstStageId;
            }
            RaidStageTemplate stageTemplate = GetRaidStageTemplate(curStageId);
            if (stageTemplate != null)
            {
                List<RaidStageTemplate> raidStages = this.GetStagesByRaidId(stageTemplate.RaidId);
                if (raidStages != null)
                {
                    tempList = raidStages;
                }
            }
            //按UniqueStageIndex排序
            tempList.Sort(RaidStageTemplateCompare);
            return tempList;
        }

        /// <summary>
        /// Ascending by UniqueStageIndex. List.Sort is unstable, so stages with equal indexes may
        /// come out in any order.
        /// </summary>
        private static int RaidStageTemplateCompare(RaidStageTemplate left, RaidStageTemplate right)
        {
            int x = left.UniqueStageIndex;
            int y = right.UniqueStageIndex;

            if (x > y) return 1;
            if (x < y) return -1;

            return 0;
        }
        /// <summary>
        /// Uses the same 0-means-UniqueFirstStageId rule as GetUniqueTemplateList and returns the
        /// owning raid's AllStarRewardItem. It returns null when the stage is unknown.
        /// </summary>
        public List<int> GetUniqueRewardList(int curStageId)
        {
            if (curStageId == 0)
            {
                curStageId = this.GetBaseRaidTemplate().UniqueFirstStageId;
            }

            RaidStageTemplate stageTemplate = GetRaidStageTemplate(curStageId);
            if (stageTemplate != null)
            {
                return GetRaidTemplate(stageTemplate.RaidId).AllStarRewardItem;
            }

            return null;
        }

        public PassConditionTemplate GetPassConditionTemplate(int templateId)
        {
            PassConditionTemplate template;
            Raid.PassConditionTmpls.TryGetValue(templateId, out template);
            return template;
        }

        /// <summary>
        /// 得到指定raidId的索引
        /// </summary>
        /// <param name="raidId"></param>
        /// <returns></returns>
        public int IndexOfRaidFromRaidStageMap(int raidId)
        {
            // Only battle types whose numeric value is below 3 are passed, with their chain map
            // and the raid id, to GameUtils.GetIndexFromDictionary; every other type returns -1.
            // The raid id must exist, because raidTmpl is dereferenced unchecked.
            RaidTemplate raidTmpl = GetRaidTemplate(raidId);
            RaidConstent.PveBattleType raidType = (RaidConstent.PveBattleType)raidTmpl.RaidType;
            if ((int)raidType < 3)
            {
                return GameUtils.GetIndexFromDictionary(GetRaidAndStageMapByRaidType(raidType), raidId);
            }
            else
                return -1;
        }

        /// <summary>
        /// 得到章节的总星数
        /// </summary>
        /// <param name="raidId"></param>
        /// <returns></returns>
        public int GetMaxStarByRaidId(int raidId)
        {
            // Each stage counts for three stars. Example: a chapter with 8 stages in its chain map
            // gives 24. Only Normal and Elite chapters are counted; other types, and raids missing
            // from the map, give 0.
            RaidTemplate raidTmpl = GetRaidTemplate(raidId);
            RaidConstent.PveBattleType raidType = (RaidConstent.PveBattleType)raidTmpl.RaidType;
            Dictionary<int, List<int>> raidAndStages = null;

            switch (raidType)
            {
                case RaidConstent.PveBattleType.Elite:
                    raidAndStages = GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Elite);
                    break;
                case RaidConstent.PveBattleType.Normal:
                    raidAndStages = GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Normal);
                    break;
                default:
                    break;
            }

            if (raidAndStages != null && raidAndStages.ContainsKey(raidId))
            {
                List<int> lst = raidAndStages[raidId];
                return lst.Count * 3;
            }

            return 0;
        }
        /// <summary>
        /// 得到已经得到的星数
        /// </summary>
        /// <param name="raidId"></param>
        /// <returns></returns>
        public int GetReceivedStar(int raidId)
        {
            // Sums star over the stage entries of the chapter's progress entry. Example: stars 3,
            // 2 and 1 give 6. It returns 0 for battle types other than Normal and Elite, when the
            // progress list is null, or when the player has no entry for this chapter.
            RaidTemplate raidTmpl = GetRaidTemplate(raidId);
            List<RaidInfoData> raidInfoDatas = null;
            RaidConstent.PveBattleType raidType = (RaidConstent.PveBattleType)raidTmpl.RaidType;
            switch (raidType)
            {
                case RaidConstent.PveBattleType.Elite:
                    raidInfoDatas = RaidModelLocator.Instance.EliteRaidInfos;
                    break;
                case RaidConstent.PveBattleType.Normal:
                    raidInfoDatas = RaidModelLocator.Instance.NormalRaidInfos;
                    break;
                default:
                    break;
            }

            if (raidInfoDatas == null)
            {
                return 0;
            }

            RaidInfoData raidInfo = raidInfoDatas.Find(raidInfo0 => raidInfo0.raidTemplateId == raidId);
            if (raidInfo == null)
            {
                return 0;
            }

            List<RaidStageInfoData> stageInfos = raidInfo.stageInfo;
            int receivedstar = 0;
            for (int i = 0; i < stageInfos.Count; ++i)
            {
                RaidStageInfoData stageInfo = stageInfos[i];
                receivedstar += stageInfo.star;
            }
            return receivedstar;
        }

        /// <summary>
        /// 获取raids 的数据
        /// </summary>
        /// <param name="raidId"></param>
        /// <returns></returns>
        public RaidInfoData GetRaidInfoData(int raidId)
        {
            // Returns the player's progress entry for a Normal or Elite chapter, and null for
            // other types or chapters without an entry. Unlike GetReceivedStar, the progress list
            // is not null-checked here.
            RaidTemplate raidTmpl = GetRaidTemplate(raidId);
            RaidConstent.PveBattleType raidType = (RaidConstent.PveBattleType)raidTmpl.RaidType;

            switch (raidType)
            {
                case RaidConstent.PveBattleType.Normal:
                    List<RaidInfoData> normalInfoList = RaidModelLocator.Instance.NormalRaidInfos;
                    RaidInfoData normalInfo = normalInfoList.Find(info => info.raidTemplateId == raidId);
                    if (normalInfo != null)
                    {
                        return normalInfo;
                    }
                    break;
                case RaidConstent.PveBattleType.Elite:
                    List<RaidInfoData> eliteInfoList = RaidModelLocator.Instance.EliteRaidInfos;
                    RaidInfoData eliteInfo = eliteInfoList.Find(info => info.raidTemplateId == raidId);
                    if (eliteInfo != null)
                    {
                        return eliteInfo;
                    }
                    break;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// 判断章节是否开启
        /// </summary>
        /// <param name="raidId"></param>
        /// <returns></returns>
        public bool IsRaidOpen(int raidId)
        {
            // Resolves the template and delegates to the overload below; raidId must name an
            // existing raid.
            RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(raidId);
            return IsRaidOpen(raidTemplate);
        }

        public bool IsRaidOpen(RaidTemplate raidTemplate)
        {
            // The player's level must reach OpenLvl first. Then every positive id in PreStageId
            // must be cleared, and ids of zero or below are ignored. A null PreStageId means only
            // the level counts. Example: OpenLvl 20, level 25 and PreStageId [0, 105] make the
            // chapter open exactly when stage 105 is cleared.
            int openLv = raidTemplate.OpenLvl;
            int playerLvl = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            if (playerLvl < openLv)
            {
                return false;
            }
            List<int> preStageId = raidTemplate.PreStageId;
            if (preStageId == null)
            {
                return true;
            }
            for (int i = 0, count = preStageId.Count; i < count; i++)
            {
                int stageId = preStageId[i];
                if (stageId > 0)
                {
                    bool cleared = this.IsStageClear(stageId);
                    if (!cleared)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 判断章节是否通关
        /// </summary>
        /// <param name="raidId"></param>
        /// <returns></returns>
        public bool IsRaidClear(int raidId)
        {
            // A chapter counts as cleared when its stage with the highest Id is cleared, so stage
            // ids within a chapter are expected to rise toward the last stage. The raid must have
            // at least one stage, because the list is sorted and indexed directly.
            List<RaidStageTemplate> stages = GetStagesByRaidId(raidId);
            stages.Sort((x, y) => x.Id.CompareTo(y.Id));
            RaidStageTemplate stageTemp = stages[stages.Count - 1];
            return IsStageClear(stageTemp.Id);
        }

        /// <summary>
        /// 判断关卡是否通关
        /// </summary>
        /// <param name="stageId"></param>
        /// <returns></returns>
        public bool IsStageClear(int stageId)
        {
            RaidStageTemplate raidStage = RaidManager.Instance.GetRaidStageTemplate(stageId);
            return IsStageClear(raidStage);
        }

        /// <summary>
        /// Each battle type checks a different source. FamousHero and Epic use FamousClearId.
        /// Normal and Elite look for the stage in the chapter's progress entry with star above
        /// zero. Faction recomputes the guild chain walk through AllClearFactionIds. A null
        /// template returns false.
        /// </summary>
        public bool IsStageClear(RaidStageTemplate raidStage)
        {
            if (raidStage == null)
            {
                return false;
            }
            int stageId = raidStage.Id;
            int raidId = raidStage.RaidId;

            RaidTemplate template = GetRaidTemplate(raidId);
            RaidConstent.PveBattleType type = (RaidConstent.PveBattleType)template.RaidType;

            if (type == RaidConstent.PveBattleType.FamousHero || type == RaidConstent.PveBattleType.Epic)
            {
                List<int> clearList = RaidModelLocator.Instance.FamousClearId;
                if (clearList != null && clearList.Contains(stageId))
                {
                    return true;
                }
            }

            // NormalRaidInfos is iterated directly, so it must be non-null when a Normal stage is
            // checked. A stage entry with zero stars does not count as cleared.
            if (type == RaidConstent.PveBattleType.Normal)
            {
                List<RaidInfoData> raidList = RaidModelLocator.Instance.NormalRaidInfos;
                foreach (var raid in raidList)
                {
                    if (raid.raidTemplateId == raidId)
                    {
                        foreach (var stage in raid.stageInfo)
                        {
                            if (stage.stageTempId == stageId && stage.star > 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            if (type == RaidConstent.PveBattleType.Elite)
            {
                List<RaidInfoData> raidList = RaidModelLocator.Instance.EliteRaidInfos;
                return raidList != null &&
                      raidList.Exists(
                          info =>
                          info.raidTemplateId == raidId &&
                          info.stageInfo.Exists(stage => stage.stageTempId == stageId && stage.star > 0));
            }
            // Faction stages trigger a full walk of the guild chain on every call.
            if (type == RaidConstent.PveBattleType.Faction)
            {
                List<int> lst = RaidManager.Instance.AllClearFactionIds();
                if (lst != null && lst.Contains(stageId))
                {
                    return true;
	            }
            }
            
            return false;
        }
        /// <summary>
        /// 计算掉落的银币数量
        /// </summary>
        /// <param name="raidStageTemplate"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetSliverDropCount(RaidStageTemplate raidStageTemplate, DifficultyGrop difficultyGrop, int level=0)
        {
            // Silver is the level row's RaidDropBaseSilver times the difficulty's DropSilver, plus
            // the stage's own DropSilver. Example: 100 × 2 + 50 = 250. With the default level of
            // 0, the level-0 row is used; GetLevelUpTemplate must return a row for the given
            // level.
            int stageSilver = raidStageTemplate.DropSilver;

            LevelUpTemplate levelUpTemplate = LevelUpManager.Instance.GetLevelUpTemplate(level);
            return levelUpTemplate.RaidDropBaseSilver * difficultyGrop.DropSilver + stageSilver;
        }
        /// <summary>
        /// 计算经验的掉落
        /// </summary>
        /// <param name="raidStageTemplate"></param>
        /// <returns></returns>
        public int GetExpDropCount(RaidStageTemplate raidStageTemplate)
        {
            // Experience is player level times the stage's ExpMultiply. Example: level 30 with a
            // multiplier of 5 gives 150.
            int playerLvl = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);

            return playerLvl * raidStageTemplate.ExpMultiply;
        }     
        /// <summary>
        /// 通过伤害得到额外获得奖励
        /// </summary>
        /// <param name="damage"></param>
        /// <param name="raidActivityTemplate"></param>
        /// <returns></returns>
        public int CalExtraRewardFromDamage(int damage, RaidActivityTemplate raidActivityTemplate)
        {
            // Among this activity's damage reward rows, takes the largest ExtraReward whose
            // TotalDamange is strictly below damage. Example: thresholds 1000→5 and 5000→20 with
            // damage 5000 give 5, because equality does not pass. It starts at 0, so passing no
            // threshold gives 0.
            int extra = 0;
            Dictionary<int, DamangeRewardTemplate> tempDict = RaidManager.Instance.GetDamangeRewardTempByActId(raidActivityTemplate.Id);
            foreach (KeyValuePair<int, DamangeRewardTemplate> pair in tempDict)
            {
                DamangeRewardTemplate tmpl = pair.Value;

                if (tmpl != null && damage > tmpl.TotalDamange)
                {
                    extra = Math.Max(extra, tmpl.ExtraReward);
                }
            }
            return extra;
        }
        /// <summary>
        /// 通过伤害计算最终获得的物品
        /// </summary>
        /// <param name="totalDamage"></param>
        /// <param name="raidActivityTemplate"></param>
        /// <returns></returns>
        public int CalTotalRewardFromDamage(int totalDamage, RaidActivityTemplate raidActivityTemplate)
        {
            int extraReward = CalExtraRewardFromDamage(totalDamage, raidActivityTemplate);
            // The damage term is truncated toward zero by the int cast. Example: base 10, damage
            // 2000, DropCoff 0.01 and extra 5 give 35 before clamping.
            int reward = raidActivityTemplate.DropBaseCount + (int)(totalDamage * raidActivityTemplate.DropCoff) + extraReward;

            reward = Math.Min(reward, raidActivityTemplate.DropMax);
            // DropMin is applied after DropMax, so when DropMin is larger than DropMax the result
            // is DropMin.
            reward = Math.Max(reward, raidActivityTemplate.DropMin);

            return reward;
        }
        /// <summary>
        /// 通过题目数量得到的额外物品奖励
        /// </summary>
        /// <param name="round"></param>
        /// <param name="activeId"></param>
        /// <returns></returns>
        public int CalExtraRewardFromRound(int round, int activeId)
        {
            // The round reward row is looked up by round number, then the DailyRaidReward entry
            // for this activity is searched. It returns 0 when either is missing.
            RoundRewardTemplate tmpl = GetRoundRewardTemplate(round);
            if (tmpl != null)
            {
                List<DailyRaidRewardTemp> dailyReward = tmpl.DailyRaidReward;
                DailyRaidRewardTemp temp = dailyReward.Find(t => t.ActivityId == activeId);
                if (temp != null)
                {
                    return temp.Reward;
                }
            }
            return 0;
        }

        public int CalTotalRewardFromRound(int round, RaidActivityTemplate raidActivityTemplate)
        {
            // Same shape as the damage formula, using the round count. Example: base 10, extra 4,
            // round 8 and DropCoff 1.5 give 10 + 4 + 12 = 26, then clamped the same way.
            int reward = raidActivityTemplate.DropBaseCount + CalExtraRewardFromRound(round, raidActivityTemplate.Id) + (int)(round * raidActivityTemplate.DropCoff);
            reward = Math.Min(reward, raidActivityTemplate.DropMax);
            reward = Math.Max(reward, raidActivityTemplate.DropMin);
            return reward;
        }

        public Dictionary<int, DamangeRewardTemplate> GetDamangeRewardTempByActId(int actId)
        {
            // Builds a new dictionary on each call, keyed like DamangeTmpls.
            // CalExtraRewardFromDamage takes a maximum, so the enumeration order of the result
            // does not affect it.
            Dictionary<int, DamangeRewardTemplate> tempDict = new Dictionary<int, DamangeRewardTemplate>();
            foreach (var pair in Raid.DamangeTmpls)
            {
                if (pair.Value.DailyActivityId == actId)
                {
                    tempDict.Add(pair.Key, pair.Value);
                }
            }
            return tempDict;
        }


        public GuildRaidRandomEventTemplate GetGuildRaidRandomEventTemplateByEventId(int eventId)
        {
            // Returns null for event ids missing from the table.
            if (Raid.GuildRandomEventTmpls.ContainsKey(eventId))
            {
                return Raid.GuildRandomEventTmpls[eventId];
            }
            else
            {
                return null;
            }
        }
        public GuildRaidInspireTemplate GetGuildRaidInspireTemplate(int inspireId)
        {
            if (Raid.GuildInspireTmpls.ContainsKey(inspireId))
            {
                return Raid.GuildInspireTmpls[inspireId];
            }
            else
            {
                return null;
            }
        }

        public string GetDropItemStrByType(int dropItemType)
        {
            // Maps the numeric drop type to a localized label; Currency gets the silver label.
            // Types outside the three cases return an empty string.
            RaidConstent.DropItemType type = (RaidConstent.DropItemType)dropItemType;
            switch (type)
            {
                case RaidConstent.DropItemType.Item:
                    return Lang.GetValue(MoudleName.roleProperties, "item");
                case RaidConstent.DropItemType.Hero:
                    return Lang.GetValue(MoudleName.roleProperties, "hero");
                case RaidConstent.DropItemType.Currency:
                    return Lang.GetValue(MoudleName.roleProperties, "silver");
                default:
                    break;
            }
            return string.Empty;
        }

        public string GetPassCondition(RaidTemplate raidTemplate)
        {
            // Builds tip text only when PreStageId has exactly two entries. Epic chapters use the
            // first entry and all others use the second. The text names the chapter owning that
            // prerequisite stage, and FamousHero chapters also pass its Chapter value. In every
            // other case the result is an empty string. PreStageId must be non-null here.
            List<int> stageIds = raidTemplate.PreStageId;
            string str = string.Empty;
            if (stageIds.Count == 2)
            {
                int stageId = raidTemplate.RaidType == (int)RaidConstent.PveBattleType.Epic ? stageIds[0] : stageIds[1];
                RaidStageTemplate preStageTemp = GetRaidStageTemplate(stageId);
                if (preStageTemp != null)
                {
                    int preRaidId = preStageTemp.RaidId;
                    RaidTemplate preRaidTemp = GetRaidTemplate(preRaidId);
                    if (preRaidTemp != null)
                    {
                        if (raidTemplate.RaidType == (int)RaidConstent.PveBattleType.FamousHero)
                        {
                            str = string.Format(Lang.GetValue(MoudleName.raid, "openTip1"), preRaidTemp.Chapter, preRaidTemp.RaidName);
                        }
                        else if (raidTemplate.RaidType == (int)RaidConstent.PveBattleType.Epic)
                        {
                            str = string.Format(Lang.GetValue(MoudleName.raid, "openTip2"), preRaidTemp.RaidName);
                        }
                        else
                        {
                            str = string.Format(Lang.GetValue(MoudleName.raid, "openTip3"), preRaidTemp.RaidName);  
                        }
                    }
                }
            }
            return str;
        }

        public void EnterMissionScene(RaidConstent.SelMapType type)
        {
            // All windows are closed before the map selection window opens with the chosen type.
            // An exception from ShowWindow is logged by message and swallowed, so the caller
            // carries on with no windows shown.
            WindowManager.ClearAllWindow();
            try
            {
                WindowManager.ShowWindow(WindowType.WINDOW_SELECTMAP, type, null, 0);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
    }


}
