/*
 * Receives already-parsed guild server messages, one static method per message, and turns each
 * into a NotificationManager event that carries the same name, except the flag handler, which
 * raises GC_GUILD_FLAG_CHANGE. Most handlers only forward their arguments and drop extraInfo. A
 * few first write state into the shared GuildModelLocator singleton, so a listener that reads the
 * model during the event already sees the new values. Some handlers parse extraInfo as a JSON
 * object for optional fields. GC_UPDATE_GUILD_GUILDRANK updates the model without raising any
 * event.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Message.Handler
{
    public class GuildHandler
    {
        /// <summary>
        /// Stores the guild list and the membership flag on the model before notifying, because
        /// listeners may read either from the model instead of from the event arguments. extraInfo
        /// is not used.
        /// </summary>
        public static void GC_OPEN_GUILD_PANEL(bool isGuildMember, List<GuildData> guildInfos, string extraInfo)
        {
            GuildModelLocator.Singleton.guildDatas = guildInfos;
            GuildModelLocator.Singleton.isGuidMemeber = isGuildMember;
            NotificationManager.Instance.Notify("GC_OPEN_GUILD_PANEL", isGuildMember, guildInfos);
        }

        /// <summary>
        /// Listeners receive guildInfo, curContrib, guildBuildingInfos, guildRank, in that order,
        /// which differs from the parameter order. The four values from extraInfo are not in the
        /// event and must be read from the model.
        /// </summary>
        public static void GC_GUILD_INFORMATION(GuildData guildInfo, int curContrib, int guildRank, List<GuildBuildingData> guildBuildingInfos, string extraInfo)//extraInfo = {"g":bool(公会祭坛是否开启),"gs":bool(是否可研究技能),"gb":bool(公会城战是否开启),"gc":int 本周贡献}本周贡献默认0
        {
            GuildModelLocator.Singleton.curSelfContirb = curContrib;
            GuildModelLocator.Singleton.guidData = guildInfo;
            GuildModelLocator.Singleton.GuildBuildingDatas = guildBuildingInfos;
            GuildModelLocator.Singleton.GuildRank = guildRank;
            // When extraInfo is null or empty, OpenGranary, OpenSkill, OpenFactionWar and
            // curWeekContrib keep their earlier values. When it is present, it must be a JSON
            // object. Any key it lacks resets that field to false or 0. For example, {"g":true}
            // sets OpenGranary to true, OpenSkill and OpenFactionWar to false, and curWeekContrib
            // to 0.
            if (!string.IsNullOrEmpty(extraInfo))
            {
              Dictionary<string, object> info = Json.Deserialize(extraInfo) as Dictionary<string, object>;
              GuildModelLocator.Singleton.OpenGranary = info.ContainsKey("g") ? Convert.ToBoolean(info["g"]) : false;
              GuildModelLocator.Singleton.OpenSkill = info.ContainsKey("gs") ? Convert.ToBoolean(info["gs"]) : false;
              GuildModelLocator.Singleton.OpenFactionWar = info.ContainsKey("gb") ? Convert.ToBoolean(info["gb"]) : false;
              GuildModelLocator.Singleton.curWeekContrib = info.ContainsKey("gc") ? Convert.ToInt32(info["gc"]) : 0;
            }
            NotificationManager.Instance.Notify("GC_GUILD_INFORMATION", guildInfo, curContrib, guildBuildingInfos, guildRank);
        }

        /// <summary>
        /// Pure forwards begin here: the member and applicant lists and the contribution result
        /// reach listeners without being cached on the model.
        /// </summary>
        public static void GC_GUILD_MEMBER_LIST(List<GuildMemberData> guildMemberInfos, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_MEMBER_LIST", guildMemberInfos);
        }

        public static void GC_GUILD_APPLICANT_LIST(List<GuildApplicantData> guildApplicantInfos, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_APPLICANT_LIST", guildApplicantInfos);
        }

        public static void GC_CONTRIB_GOLD(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_CONTRIB_GOLD", result, message);
        }

        /// <summary>
        /// Unlike most result handlers, this one passes extraInfo on as a third event argument, so
        /// listeners can read it themselves.
        /// </summary>
        public static void GC_GUILD_JOIN(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_JOIN", result, message, extraInfo);
        }

        /// <summary>
        /// There is no message argument; the event payload is result followed by the raw extraInfo.
        /// </summary>
        public static void GC_GUILD_CANCEL_JOIN(byte result, string extraInfo)
        {
          NotificationManager.Instance.Notify("GC_GUILD_CANCEL_JOIN", result, extraInfo);
        }

        public static void GC_GUILD_CREATE(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_CREATE", result, message);
        }

        public static void GC_GUILD_QUIT(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_QUIT", result, message);
        }

        public static void GC_GUILD_APPLY_JOIN(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_APPLY_JOIN", result, message);
        }

        public static void GC_GUILD_REJECT_JOIN(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_REJECT_JOIN", result, message);
        }

        public static void GC_GUILD_RANK_LEVELUP(byte result, string message,string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_RANK_LEVELUP", result, message);
        }

        public static void GC_GUILD_TRANSFER_LEADER(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_TRANSFER_LEADER", result, message);
        }

        public static void GC_GUILD_MEMBER_KICK(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_MEMBER_KICK", result, message);
        }

        /// <summary>
        /// modifyType is the first event argument, so a single listener can tell which kind of
        /// guild text change the result belongs to.
        /// </summary>
        public static void GC_MODIFY_GUILD_MESSAGE(byte modifyType, byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_MODIFY_GUILD_MESSAGE", modifyType, result, message);
        }

        public static void GC_MODIFY_GUILD_NAME(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_MODIFY_GUILD_NAME", result, message);
        }

        public static void GC_MODIFY_GUILD_PASS(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_MODIFY_GUILD_PASS", result, message);
        }

        /// <summary>
        /// Keeps the latest level for each building type: the first message for a type adds an
        /// entry, and later ones overwrite it. For example, type 3 with level 2 and then type 3
        /// with level 4 leaves 4 stored. The level is recorded no matter what result says.
        /// </summary>
        public static void GC_GUILD_LEVELUP_BUILDING(byte result,string message,int buildingType,byte level , string extraInfo)
        {
            if (!GuildModelLocator.Singleton.buildingTypeAndUpLevelDic.ContainsKey(buildingType))
            {
                GuildModelLocator.Singleton.buildingTypeAndUpLevelDic.Add(buildingType, level);
            }
            else
            {
                GuildModelLocator.Singleton.buildingTypeAndUpLevelDic[buildingType] = level;
            }
            NotificationManager.Instance.Notify("GC_GUILD_LEVELUP_BUILDING", result, message, buildingType, level); 
        }

        /// <summary>
        /// The three remaining worship counts are forwarded only and are not kept on the model.
        /// </summary>
        public static void GC_GUILD_GUANGONG_INFO(int guildLeftWorshIpCount, int personLeftWorshIpCount, int personLeftWorshIpGoldCount, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_GUANGONG_INFO", guildLeftWorshIpCount, personLeftWorshIpCount, personLeftWorshIpGoldCount);
        }

        public static void GC_GUILD_GUANGONG_WORSHIP(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_GUANGONG_WORSHIP", result, message);
        }

        /// <summary>
        /// guildContrib goes to curTotalContirb and curContrib to curSelfContirb; the event carries
        /// the pair in parameter order. As in GC_GUILD_INFORMATION, an empty extraInfo leaves
        /// curWeekContrib unchanged, and a missing "gc" key sets it to 0.
        /// </summary>
        public static void GC_UPDATE_GUILD_PROP(int curContrib, int guildContrib, string extraInfo)//extraInfo = {"gc":int 本周贡献}本周贡献默认0
        {
            GuildModelLocator.Singleton.curTotalContirb = guildContrib;
            GuildModelLocator.Singleton.curSelfContirb = curContrib;
            if (!string.IsNullOrEmpty(extraInfo))
            {
              Dictionary<string, object> info = Json.Deserialize(extraInfo) as Dictionary<string, object>;
              GuildModelLocator.Singleton.curWeekContrib = info.ContainsKey("gc") ? Convert.ToInt32(info["gc"]) : 0;
            }
            NotificationManager.Instance.Notify("GC_UPDATE_GUILD_PROP", curContrib, guildContrib);
        }

        /// <summary>
        /// canFinishCount is the template's TodayFinishCount minus finishCount, not clamped. For
        /// example, 10 minus 3 gives 7. Listeners get the raw finishCount, not this computed value.
        /// The quest list itself replaces the one cached on the model.
        /// </summary>
        public static void GC_GUILD_QUESTINFO(int finishCount, List<GuildQuestInfoMsg> guildQuestDests, string extraInfo)
        {
            GuildModelLocator.Singleton.canFinishCount = GuildManager.Singleton.GetGuildTemplate().TodayFinishCount - finishCount;
            GuildModelLocator.Singleton.guildQuestInfoMsgs = guildQuestDests;
            NotificationManager.Instance.Notify("GC_GUILD_QUESTINFO", finishCount, guildQuestDests);
        }

        /// <summary>
        /// canFinishCount is only forwarded here; the model's canFinishCount is left as it was.
        /// </summary>
        public static void GC_GUILD_UPDATEQUEST(int id, int destFinishNum, int status,int canFinishCount, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_UPDATEQUEST", id, destFinishNum, status, canFinishCount);
        }

        /// <summary>
        /// Recomputes canFinishCount the same way as GC_GUILD_QUESTINFO but does not touch
        /// guildQuestInfoMsgs. Listeners receive oldQuestId and the new quest so they can swap the
        /// entry themselves.
        /// </summary>
        public static void GC_UPDATE_GUILD_QUESTINFO(int finishCount,int oldQuestId, GuildQuestInfoMsg guildQuestDest, string extraInfo)
        {
            GuildModelLocator.Singleton.canFinishCount = GuildManager.Singleton.GetGuildTemplate().TodayFinishCount - finishCount;
            NotificationManager.Instance.Notify("GC_UPDATE_GUILD_QUESTINFO", finishCount,oldQuestId, guildQuestDest);           
        }

        public static void GC_GUILD_ALL_REJECT(byte result, string message, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_GUILD_ALL_REJECT", result, message);
        }

        public static void GC_GUILD_DISSOLVE(byte result, string message, string extraInfo)
        {
              NotificationManager.Instance.Notify("GC_GUILD_DISSOLVE", result, message);
        }

        /// <summary>
        /// Only the model's GuildRank changes and no event is raised, so views pick up the new rank
        /// the next time they read it.
        /// </summary>
        public static void GC_UPDATE_GUILD_GUILDRANK(int guildRank, string extraInfo)
        {
            GuildModelLocator.Singleton.GuildRank = guildRank;
        }

      /// <summary>
      /// The record list and the raw extraInfo are both forwarded.
      /// </summary>
      public static void GC_GUILD_DYNAMIC(List<GuildRecordInfo> RecordInfoS, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_DYNAMIC", RecordInfoS, extraInfo);
      }

      /// <summary>
      /// Writes flagId into the cached guidData, so guidData must already have been set by
      /// GC_GUILD_INFORMATION. The write happens whatever result is, and it comes before the
      /// GC_GUILD_FLAG_CHANGE event.
      /// </summary>
      public static void GC_GUILD_SET_FLAG(bool result,int flagId,string extraInfo)
      {
          GuildModelLocator.Singleton.guidData.flagId = flagId;
          NotificationManager.Instance.Notify("GC_GUILD_FLAG_CHANGE", result, flagId);
      }

      /// <summary>
      /// Granary state, including the long CD value, is forwarded and not cached; isEnough is
      /// passed through untouched.
      /// </summary>
      public static void GC_GUILD_GRANARYINFO(int guildProvisions, int personalProvisions, int personalHonor, List<GrainfieldInfo> grainfieldInfos,
                                              int guildCollectionBuytimes, bool isEnough, long CD, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_GRANARYINFO", guildProvisions, personalProvisions, personalHonor, grainfieldInfos,
                                            guildCollectionBuytimes, isEnough,CD);
      }

      /// <summary>
      /// Single-field collection outcome: the gains and the new guild and personal totals are
      /// forwarded together for the view to apply.
      /// </summary>
      public static void GC_GUILD_COLLECTION(byte result, GrainfieldInfo grainfieldInfo, string message, int addGuildProvisions, int addPersonalHonor,
                                             int addGrainfieldExpint, int guildProvisions, int personalHornor, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_COLLECTION", result, grainfieldInfo, message, addGuildProvisions, addPersonalHonor,
                                            addGrainfieldExpint, guildProvisions, personalHornor);
      }

      /// <summary>
      /// Batch version of the collection message; addGrainfieldExp is a list passed through
      /// alongside grainfieldInfos.
      /// </summary>
      public static void GC_GUILD_COLLECTION_ALL(byte result, List<GrainfieldInfo> grainfieldInfos, string message, int collectedTimes, int addGuildProvisions,
                                                 int addPersonalHonor, List<int> addGrainfieldExp, int guildProvisions, int personalHornor, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_COLLECTION_ALL", result, grainfieldInfos, message, collectedTimes, addGuildProvisions, addPersonalHonor,
                                            addGrainfieldExp, guildProvisions, personalHornor);
      }

      public static void GC_GUILD_COLLECTION_BUY(byte result, List<int> parameters, int hasBuyedTimes, string message, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_COLLECTION_BUY", result, parameters, hasBuyedTimes, message);
      }
 
      public static void GC_GUILD_GIVE_PROVISIONS(byte result, string message, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_GIVE_PROVISIONS", result, message);
      }
      
      public static void GC_GUILD_BIG_HARVEST(byte result, string message, int leftTimes, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_BIG_HARVEST", result, message, leftTimes);
      }

      public static void GC_GUILD_SMALL_HARVEST(byte result, string message, int leftTimes, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_SMALL_HARVEST", result, message, leftTimes);
      }

      /// <summary>
      /// result is a bool here rather than a byte, and extraInfo is forwarded as the third event
      /// argument.
      /// </summary>
      public static void GC_GUILD_PASSWORD_CHECK(bool result, string message, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_PASSWORD_CHECK", result, message, extraInfo);
      }

      public static void GC_GUILD_GRAINFIELD_COLLECTION_INFO(List<GrainfieldCollectionInfo> grainfieldCollectionInfo, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_GRAINFIELD_COLLECTION_INFO", grainfieldCollectionInfo);
      }

      public static void GC_GUILD_GIVE_PROVISIONS_INFO(List<GiveProvisionsInfo> giveProvisionsInfo, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_GIVE_PROVISIONS_INFO", giveProvisionsInfo);
      }
      
      public static void GC_GUILD_BIG_HARVEST_LEFTTIMES(int leftTimes, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_BIG_HARVEST_LEFTTIMES", leftTimes);
      }

      public static void GC_GUILD_SMALL_HARVEST_LEFTTIMES(int leftTimes, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_SMALL_HARVEST_LEFTTIMES",leftTimes);
      }

      public static void GC_UPDATE_GUILD_COLLECTIONTIMES(List<int> parameters, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_UPDATE_GUILD_COLLECTIONTIMES", parameters);
      }

      /// <summary>
      /// Caches the three provision and honor values, then raises the event with no arguments, so
      /// listeners must read them from GuildModelLocator.
      /// </summary>
      public static void GC_UPDATE_GUILD_PERSONAL_PROVISIONS(int personalProvisions, int personalHonor, int guildProvisions,string extraInfo)
      {
        GuildModelLocator.Singleton.PersonalProvisions = personalProvisions;
        GuildModelLocator.Singleton.PersonalHonor = personalHonor;
        GuildModelLocator.Singleton.GuildProvisions = guildProvisions;
        NotificationManager.Instance.Notify("GC_UPDATE_GUILD_PERSONAL_PROVISIONS");
      }

      /// <summary>
      /// Skill messages are pure forwards; the skill lists and single skill infos are not cached on
      /// the model.
      /// </summary>
      public static void GC_GUILD_SKILL_INFOS(List<GuildSkillInfo> guildSkillInfo, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_SKILL_INFOS", guildSkillInfo);
      }
      
      public static void GC_GUILD_SKILL_LEVEL_UP(byte result, GuildSkillInfo guildSkillInfo, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_SKILL_LEVEL_UP", result, guildSkillInfo);
      }
      
      public static void GC_GUILD_SKILL_RESEARCH(byte result, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_SKILL_RESEARCH", result);
      }
      
      public static void GC_GUILD_SKILL_RESET(byte result, List<GuildSkillInfo> guildSkillInfo, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_SKILL_RESET", result, guildSkillInfo);
      }
      
      public static void GC_UPDATE_GUILD_SKILL(GuildSkillInfo guildSkillInfo, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_UPDATE_GUILD_SKILL", guildSkillInfo);
      }
      
      /// <summary>
      /// Only the result byte is forwarded.
      /// </summary>
      public static void GC_GUILD_IMPEACH_LEADER(byte result, string extraInfo)
      {
        NotificationManager.Instance.Notify("GC_GUILD_IMPEACH_LEADER", result);
      }
    }
}
