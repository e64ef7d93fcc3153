/*
 * Holds shared state and time arithmetic for the lingdi feature. It works out patrol lengths,
 * which interval a timestamp falls in, which baodong entries are handled or pending, and the
 * countdown to the next reward. Total patrol time comes from the cost template for patrolTimeType,
 * scaled by 3600. The interval comes from the patrol template for patrolType. Both are multiplied
 * by 1000 and compared with millisecond server timestamps and patrolStartTime. The class also
 * looks up lingdi templates, picks random robots, builds UI render models, and lists heroes
 * eligible to patrol. That list reads patrol state that only AddPatrolHeros fills.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Lingdi;
using Assets.Scripts.Game.Template.Monster;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.Hero;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// 领地管理器
    /// </summary>
    public class LingDiManager
    {
        public static string Clock_LingdiPartol = "Clock_LingdiPartol_";
        public static string Clock_LingdiReward = "Clock_LingdiReward";

        /// <summary>
        /// 1:增加英雄 2:巡逻中 3:巡逻完成
        /// </summary>
        public enum LingdiStatus
        {
            addHero = 1,
            patroling = 2,
            patrolFinish = 3,
        }

        public enum LingdiType
        {
            self = 1,
            friend = 2,
        }

        public enum PatrolType
        {
            normal = 1, //1 普通巡逻，2 中巡逻，3 强巡逻
            middle = 2,
            most = 3,
        }

        public enum PatrolTimeType
        {
            four = 1, //1 普通巡逻时长(4小时)，2 中巡逻时长(8小时)，3 强巡逻时长(12小时)
            eight = 2,
            Twelve = 3,

        }

        private static LingDiManager instance;

        /// <summary>
        /// Created on first access. After Reset, the next access starts with currentType self and
        /// an empty patrol list.
        /// </summary>
        public static LingDiManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new LingDiManager();
                }
                return instance;
            }
        }
        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// No method in this class reads the fields below; they carry state between callers.
        /// </summary>
        public LingdiType currentType = LingdiType.self;
        public long friendUuid;
        public string friendName;
        public int helpZhenyaTimes;
        public int selectHeroTemplateId = 0;
        public LingdiInfoData currentLingdiInfoData;
        public int battleStageId = 0;

        /// <summary>
        /// 获取当前巡逻的下标
        /// </summary>
        public int GetCurrentPartolIndex(LingdiInfoData lingdiInfoData)
        {
            // Returns the interval index the patrol is in at the current server time, clamped to
            // the last interval once the full length has run.
            int totalMills = GetPartolTotalTime(lingdiInfoData) * 1000;
            long singleMills = GetPartolSingleTime(lingdiInfoData) * 1000;
            long runMills = TimeUtils.GetServerTimeStampNow - lingdiInfoData.patrolStartTime;
            return GetIndexByRunTime(runMills, totalMills, singleMills);
        }

        /// <summary>
        /// 通过时间获取对应下标
        /// </summary>
        public int GetZhenyaPartolIndex(LingdiInfoData lingdiInfoData, long zhenyaTime)
        {
            // Same index arithmetic as the current index, but measured at the given zhenya
            // timestamp instead of now.
            int totalMills = GetPartolTotalTime(lingdiInfoData) * 1000;
            long singleMills = GetPartolSingleTime(lingdiInfoData) * 1000;
            long runMills = zhenyaTime - lingdiInfoData.patrolStartTime;
            return GetIndexByRunTime(runMills, totalMills, singleMills);
        }

        /// <summary>
        /// 获取巡逻总时间
        /// </summary>
        public int GetPartolTotalTime(LingdiInfoData lingdiInfoData)
        {
            LingdiPatrolCostTemplate patrolCostTemplate = GetLingdiPatrolCostTemplate((PatrolTimeType)lingdiInfoData.patrolTimeType);
            // PatrolTotalTime is multiplied by 3600 to give seconds, so a value of 4 returns
            // 14400.
            return patrolCostTemplate.PatrolTotalTime * 3600;
        }

        /// <summary>
        /// 获取巡逻单次时间
        /// </summary>
        public int GetPartolSingleTime(LingdiInfoData lingdiInfoData)
        {
            LingdiPatrolTemplate patrolTemplate = GetLingdiPatrolTemplate((PatrolType)lingdiInfoData.patrolType);
            // Returned as stored; callers multiply it by 1000 before comparing with millisecond
            // timestamps.
            return patrolTemplate.PatrolInterval;
        }

        /// <summary>
        /// 通过时间获取下标
        /// </summary>
        private int GetIndexByRunTime(long runMills, long totalMills, long singleMills)
        {
            // times is the number of whole intervals in the patrol, and the result is the 0-based
            // interval that runMills falls in. Example: a total of 14400000 ms and an interval of
            // 3600000 ms give times 4. Then runMills 5000000 is below 7200000 and gives 1, while
            // anything at or past 14400000 gives 3. A negative runMills gives 0. If the interval
            // does not divide the total and runMills lies in the leftover part, the loop ends with
            // index equal to times.
            int times = (int)(totalMills / singleMills);
            int index = 0;
            if (runMills >= totalMills)
            {
                index = times - 1;
            }
            else
            {
                for (; index < times; index++)
                {
                    if (runMills < singleMills * (index + 1))
                    {
                        break;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// 当前城市是否正在暴动
        /// </summary>
        public bool IsCityRioting(LingdiInfoData lingdiInfoData)
        {
            // Only a patrolling lingdi can report true. The first loop keeps the interval index of
            // the last entry, in list order, with a nonzero zhenyaTime, or -1 if there is none.
            // The result is true when some baodong entry lies after that interval and no later
            // than the current one. Example: last zhenya in interval 1, current interval 4, and an
            // entry at baodongIndex 3 give true; entries at 1 or 5 alone give false.
            bool IsRioting = false;
            if (lingdiInfoData.status == (int)LingdiStatus.patroling)
            {
                long lastZhenyaTime = 0;
                int lastZhenyaIndex = -1;
                int currentPatrolIndex = GetCurrentPartolIndex(lingdiInfoData);
                foreach (BaodongInfoData baodongInfoData in lingdiInfoData.baodongInfo)
                {
                    if (baodongInfoData.zhenyaTime != 0)
                    {
                        lastZhenyaTime = baodongInfoData.zhenyaTime;
                        int totalMills = GetPartolTotalTime(lingdiInfoData) * 1000;
                        long singleMills = GetPartolSingleTime(lingdiInfoData) * 1000;
                        long runMills = lastZhenyaTime - lingdiInfoData.patrolStartTime;
                        lastZhenyaIndex = GetIndexByRunTime(runMills, totalMills, singleMills);
                    }
                }
                if (currentPatrolIndex > lastZhenyaIndex)
                {
                    // The loop stops at the first entry past the current interval, so it depends
                    // on entries being in ascending baodongIndex order.
                    foreach (BaodongInfoData baodongInfoData in lingdiInfoData.baodongInfo)
                    {
                        if (baodongInfoData.baodongIndex > lastZhenyaIndex && baodongInfoData.baodongIndex <= currentPatrolIndex)
                        {
                            IsRioting = true;
                            break;
                        }
                        if (baodongInfoData.baodongIndex <= lastZhenyaIndex)
                        {
                            continue;
                        }
                        if (baodongInfoData.baodongIndex > currentPatrolIndex)
                        {
                            break;
                        }
                    }
                }
            }
            return IsRioting;
        }

        /// <summary>
        /// 通过下标获取掉落时间
        /// </summary>
        public long GetDropTimeByIndex(LingdiInfoData lingdiInfoData, int index)
        {
            // Start of interval index in milliseconds. Example: an interval of 3600 s and index 2
            // give patrolStartTime plus 7200000.
            int singleEpoch = GetPartolSingleTime(lingdiInfoData);
            long singleMills = singleEpoch * 1000;
            return lingdiInfoData.patrolStartTime + singleMills * index;
        }

        /// <summary>
        /// 获取暴动列表
        ///  由左往右查询
        ///  下标大于上一次掉落间隔
        ///  没有掉落时抛出未掉落对象
        ///  如果下表时间落入上一次掉落时间与这次掉落时间之间，判定为未掉落
        /// </summary>
        public List<int> GetCurrentRiotList(LingdiInfoData lingdiInfoData)
        {
            // Walks baodong entries in list order and collects indices. Entries at or before the
            // interval of the last zhenya are skipped. Each entry with a zhenya is added and moves
            // that mark forward. The first entry with zhenyaTime 0 is added and ends the walk, so
            // the list holds handled entries and at most one pending entry last. Example: entry 1
            // with a zhenya in interval 2, entry 2 without, and entry 3 without give [1, 3].
            List<int> riotList = new List<int>();
            int lastZhenyaIndex = -1;
            foreach (BaodongInfoData baodongInfoData in lingdiInfoData.baodongInfo)
            {
                int currentBaodongIndex = baodongInfoData.baodongIndex;
                if (currentBaodongIndex <= lastZhenyaIndex)
                {
                    continue;
                }
                if (baodongInfoData.zhenyaTime == 0)
                {
                    //剩余
                    riotList.Add(currentBaodongIndex);
                    break;
                }
                else
                {
                    //已掉落
                    riotList.Add(currentBaodongIndex);
                    lastZhenyaIndex = GetZhenyaPartolIndex(lingdiInfoData, baodongInfoData.zhenyaTime);
                }
            }
            return riotList;
        }

        /// <summary>
        /// 获取掉落时间信息
        /// </summary>
        public BaodongInfoData GetZhenyaTimeByIndex(LingdiInfoData lingdiInfoData, int index)
        {
            // Returns the first entry whose zhenyaTime lies from the start of interval index up
            // to, but not including, the start of index + 1, or null if none does.
            foreach (BaodongInfoData baodongInfoData in lingdiInfoData.baodongInfo)
            {
                long nextDropTime = GetDropTimeByIndex(lingdiInfoData, index);
                long nextNextDropTime = GetDropTimeByIndex(lingdiInfoData, index + 1);
                if (baodongInfoData.zhenyaTime >= nextDropTime && baodongInfoData.zhenyaTime < nextNextDropTime)
                {
                    return baodongInfoData;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取下次奖励倒计时
        /// </summary>
        public int GetNextRewardTime(LingdiInfoData lingdiInfoData)
        {
            // Seconds until the next interval boundary counted from patrolStartTime. Example: an
            // interval of 3600 s and 5000000 ms elapsed leave a remainder of 1400000, so 2200000
            // ms remain and 2200 is returned. Exactly on a boundary it returns the full interval,
            // not 0, and it keeps counting past the end of the patrol.
            LingdiPatrolTemplate patrolTemplate = GetLingdiPatrolTemplate((PatrolType)lingdiInfoData.patrolType);
            int interval = patrolTemplate.PatrolInterval;
            long runMills = TimeUtils.GetServerTimeStampNow - lingdiInfoData.patrolStartTime;
            long singleMills = interval * 1000;
            long comingMills = singleMills - (runMills % singleMills);
            return (int)(comingMills / 1000);
        }

        /// <summary>
        /// Fetched from TemplateManager on every access, not cached here.
        /// </summary>
        Lingdi lingdi
        {
            get { return TemplateManager.GetTemplate<Lingdi>(); }
        }

        /// <summary>
        /// This and the lookup helpers below return null for an unknown key instead of throwing.
        /// </summary>
        public LingdiTemplate GetLingdiTemplate(int templateId)
        {
            if (lingdi.LingdiTmpls.ContainsKey(templateId))
            {
                return lingdi.LingdiTmpls[templateId];
            }
            return null;
        }
        
        /// <summary>
        /// Builds a new list on each access in the dictionary's enumeration order, so changing it
        /// leaves the template table untouched.
        /// </summary>
        public List<LingdiTemplate> LingdiTemplateList
        {
            get
            {
                return new List<LingdiTemplate>(lingdi.LingdiTmpls.Values);
            }
        }

        /// <summary>
        /// Copies all base templates into a list on every access and returns the first in
        /// enumeration order.
        /// </summary>
        public LingdiBaseTemplate LingdiBaseTemplate
        {
            get
            {
                return new List<LingdiBaseTemplate>(lingdi.BaseTmpls.Values)[0];
            }
        }

        public LingdiPatrolTemplate GetLingdiPatrolTemplate(PatrolType type)
        {
            if (lingdi.PatrolTmpls.ContainsKey((int)type))
            {
                return lingdi.PatrolTmpls[(int)type];
            }
            return null;
        }

        public LingdiPatrolCostTemplate GetLingdiPatrolCostTemplate(PatrolTimeType type)
        {
            if (lingdi.PatrolCostTmpls.ContainsKey((int)type))
            {
                return lingdi.PatrolCostTmpls[(int)type];
            }
            return null;
        }

        /// <summary>
        /// Returns the first cost entry for the patrol type, or null if none matches.
        /// </summary>
        public PatrolCost GetPatrolCost(LingdiPatrolCostTemplate patrolCostTemplate, PatrolType type)
        {
            foreach (PatrolCost patrolCost in patrolCostTemplate.PatrolCost)
            {
                if (patrolCost.PatrolType == (int)type)
                {
                    return patrolCost;
                }
            }
            return null;
        }

        public LingdiDropTemplate GetdLingdiDropTemplate(int templateId)
        {
            if (lingdi.DropTmpls.ContainsKey(templateId))
            {
                return lingdi.DropTmpls[templateId];
            }
            return null;
        }

        public LingdiRobotTemplate GetLingdiRobotTemplate(int templateId)
        {
            if (lingdi.RobotTmpls.ContainsKey(templateId))
            {
                return lingdi.RobotTmpls[templateId];
            }
            return null;
        }

        /// <summary>
        /// When count is at least the number of robots, all of them are returned. Otherwise count
        /// distinct robots are drawn, each pick removed from a working copy so none repeats.
        /// Example: with 5 robots and count 2, two different ones come back in random order. A
        /// count of 0 or less gives an empty list.
        /// </summary>
        public List<LingdiRobotTemplate> GetRondomRobotTemplateList(int count)
        {
            List<LingdiRobotTemplate> list = new List<LingdiRobotTemplate>(lingdi.RobotTmpls.Values);
            if (count >= list.Count)
            {
                return list;
            }
            List<LingdiRobotTemplate> randomList = new List<LingdiRobotTemplate>();
            for (int i = 0; i < count; i++)
            {
                int index = UnityEngine.Random.Range(0, list.Count);
                randomList.Add(list[index]);
                list.RemoveAt(index);
            }
            return randomList;
        }


        /// <summary>
        /// Removes the old unit, adds a new one for modelId and returns it. The caller's modelChar
        /// variable is not updated, so the return value must be kept. When loading finishes, the
        /// callback rotates the model, shows bodyTexture with the model's texture, plays actionType
        /// and then calls LoadCompleted if one was given.
        /// </summary>
        public static UIRenderModel CreateModel(UIRenderModel modelChar, string modelId, UITexture bodyTexture, string actionType, Action<UIRenderModel> LoadCompleted = null)
        {
            UIRenderTextureManager.Instance.RemoveUnit(modelChar);
            Action<UIRenderTextureUnit> onLoadCompleted = delegate(UIRenderTextureUnit target)
            {
                UIRenderModel uiModel = (UIRenderModel)target;
                uiModel.Rot(0, 1);
                bodyTexture.gameObject.SetActive(true);
                bodyTexture.mainTexture = uiModel.texture;
                uiModel.PlayAnim(actionType);
                if (LoadCompleted != null)
                {
                    LoadCompleted(uiModel);
                }
            };
            modelChar = UIRenderTextureManager.Instance.AddUnit<UIRenderModel>(modelId, onLoadCompleted);
            return modelChar;
        }

        /// <summary>
        /// Keeps heroes that are not the player hero and meet the base template's minimum star,
        /// sorts them with HeroSort, then keeps only the first hero of each templateId. Because
        /// sorting comes first, the kept copy is the best-ranked one; for duplicates, which share
        /// star and quality, the higher-power copy wins.
        /// </summary>
        public List<HeroData> CitySelectHeroList
        {
            get
            {
                List<HeroData> heroList = new List<HeroData>();
                foreach (HeroData tempHeroData in PlayerModelLocator.Singleton.heros)
                {
                    HeroTemplate tempHeroTemplate = HeroManager.Singleton.GetHeroTemplate(tempHeroData.templateId);
                    if (!HeroManager.Singleton.IsPlayerHero(tempHeroData) && tempHeroTemplate.Star >= LingdiBaseTemplate.PatrolHeroMinStar)
                    {
                        heroList.Add(tempHeroData);
                    }

                }
                heroList.Sort(HeroSort);
                List<int> templateIdList = new List<int>();
                int templateLen = heroList.Count;
                int iterator = 0;
                // On removal iterator stays put and templateLen shrinks, so the next hero slides
                // into the same slot and is checked next.
                while (iterator < templateLen)
                {
                    HeroData tempHeroData = heroList[iterator];
                    if (templateIdList.Contains(tempHeroData.templateId))
                    {
                        heroList.RemoveAt(iterator);
                        templateLen--;
                    }
                    else
                    {
                        templateIdList.Add(tempHeroData.templateId);
                        iterator++;
                    }
                }
                return heroList;
            }
        }

        /// <summary>
        /// Linear search for the lingdi whose NextLingdiId equals id, or null if no template points
        /// to it.
        /// </summary>
        public LingdiTemplate GetPreviousLingdiTemplate(int id)
        {
            foreach (LingdiTemplate tempLingdiTemplate in LingdiTemplateList)
            {
                if (tempLingdiTemplate.NextLingdiId == id)
                {
                    return tempLingdiTemplate;
                }
            }
            return null;
        }

        /// <summary>
        /// Template ids of heroes whose lingdi is patrolling or finished. Matching is by template
        /// id, so all copies of a template count as patrolling.
        /// </summary>
        List<int> patrolList = new List<int>();

        /// <summary>
        /// Rebuilds the list from scratch each call. Finished patrols count too, so their heroes
        /// stay marked until the next call.
        /// </summary>
        public void AddPatrolHeros(List<LingdiInfoData> lingdiInfoDatas)
        {
            patrolList.Clear();
            foreach (LingdiInfoData tempList in lingdiInfoDatas)
            {
                if (tempList.status == (int)LingdiStatus.patroling ||
                    tempList.status == (int)LingdiStatus.patrolFinish)
                {
                    patrolList.Add(tempList.heroTemplateId);
                }
            }
        }

        public bool HeroIsPatroling(int heroTemplateId)
        {
            return patrolList.Contains(heroTemplateId);
        }

        /// <summary>
        /// Ordering: heroes not patrolling first, then higher star, higher quality, higher
        /// CHARACTER_POWER, and finally lower templateId. Returns 0 only when all of these tie,
        /// such as two copies of one template with equal power.
        /// </summary>
        int HeroSort(HeroData left, HeroData right)
        {
            HeroTemplate lTemplate = HeroManager.Singleton.GetHeroTemplate(left.templateId);
            HeroTemplate rTemplate = HeroManager.Singleton.GetHeroTemplate(right.templateId);
            bool isLPatroling = HeroIsPatroling(left.templateId);
            bool isRPatroling = HeroIsPatroling(right.templateId);
            if (!isLPatroling && isRPatroling)
            {
                return -1;
            }
            if (isLPatroling && !isRPatroling)
            {
                return 1;
            }
            int lStar = lTemplate.Star;
            int rStar = rTemplate.Star;
            if (lStar > rStar)
            {
                return -1;
            }
            else if (lStar < rStar)
            {
                return 1;
            }
            else
            {
                int lQuality = lTemplate.Quality;
                int rQuality = rTemplate.Quality;
                if (lQuality > rQuality)
                {
                    return -1;
                }
                else if (lQuality < rQuality)
                {
                    return 1;
                }
                else
                {
                    int lPower = HeroManager.Singleton.GetHeroProperty(left, Constant.RoleProperties.CHARACTER_POWER);
                    int rPower = HeroManager.Singleton.GetHeroProperty(right, Constant.RoleProperties.CHARACTER_POWER);

                    if (lPower > rPower)
                    {
                        return -1;
                    }
                    else if (lPower < rPower)
                    {
                        return 1;
                    }
                    else
                    {
                        int lTemplateId = left.templateId;
                        int rTemplateId = right.templateId;
                        if (lTemplateId < rTemplateId)
                        {
                            return -1;
                        }
                        else if (lTemplateId > rTemplateId)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }
        }
    }
}
