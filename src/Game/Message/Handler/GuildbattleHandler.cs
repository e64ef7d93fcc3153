/*
 * Handles guild battle server messages by caching the current phase and the attack-purchase
 * figures on GuildModelLocator, then raising a NotificationManager event with the same name. The
 * phase field takes the server value in GC_GUILD_BATTLE_STATE, and the fixed values 1, 2 and 3 in
 * the peace, wait-start and battling handlers. The battling handler also reads an optional end
 * time from extraInfo. The result handler stores its values without raising any event.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Message.Handler
{
  public class GuildbattleHandler
  {
    /// <summary>
    /// The state value from the server is cached as given. The level, member and weekly
    /// contribution requirements are forwarded only.
    /// </summary>
    public static void GC_GUILD_BATTLE_STATE(int state, int leftDays, int needGuildLevel, int needGuildMembers, int needGuildWeekContrib, string extraInfo)
    {
      GuildModelLocator.Singleton.FactionWarCurrentState = state;
      NotificationManager.Instance.Notify("GC_GUILD_BATTLE_STATE", state, leftDays, needGuildLevel, needGuildMembers, needGuildWeekContrib);
    }

    /// <summary>
    /// Sets the phase to 1 whether or not isBattleCancel is true.
    /// </summary>
    public static void GC_GUILD_BATTLE_PEACE(bool isBattleCancel, long timeToApply, bool isMyGuildCanJoin,bool isShowRankList ,string extraInfo)
    {
      GuildModelLocator.Singleton.FactionWarCurrentState = 1;
      NotificationManager.Instance.Notify("GC_GUILD_BATTLE_PEACE", isBattleCancel, timeToApply, isMyGuildCanJoin,isShowRankList);
    }

    public static void GC_GUILD_BATTLE_WAIT_START(long timeToStart, bool isMyGuildCanJoin, bool isHaveEnemy,
                                                  string myGuildName, string enemyGuildName,bool isShowRankList, string extraInfo)
    {
      GuildModelLocator.Singleton.FactionWarCurrentState = 2;
      NotificationManager.Instance.Notify("GC_GUILD_BATTLE_WAIT_START", timeToStart, isMyGuildCanJoin, isHaveEnemy, myGuildName,
                                          enemyGuildName,isShowRankList);
    }

    public static void GC_GUILD_BATTLE_BATTLING(bool isMyGuildJoined, bool isHaveEnemy,
                                                bool isPersonJoined, string myGuildName, int myGuildRes,
                                                string enemyGuildName, int enemyGuildRes, int myRes,
                                                int starLv, int leftAttackTimes, int leftBuyTimes, int buyCost,
                                                List<GuildBattleCityData> guildBattleCityInfo, string extraInfo)
    {
      // Sets the phase to 3 and caches the star level and the three attack-purchase values.
      // GC_GUILD_BATTLE_BUY_ATTACKTIMES later overwrites these same three values.
      GuildModelLocator.Singleton.FactionWarCurrentState = 3;
      GuildModelLocator.Singleton.FactionWarCurrentStar = starLv;
      GuildModelLocator.Singleton.FactionWarAttackTimes = leftAttackTimes;
      GuildModelLocator.Singleton.FactionWarLeftBuyTimes = leftBuyTimes;
      GuildModelLocator.Singleton.FactionWarBuyCost = buyCost;
      // endTime stays 0 when extraInfo is empty or has no "t" key. Otherwise it is the "t" value
      // as a long, for example {"t":123} gives 123. It is added as the last event argument, after
      // the city list.
      long endTime = 0;
      if (!string.IsNullOrEmpty(extraInfo))
      {
        Dictionary<string, object> info = Json.Deserialize(extraInfo) as Dictionary<string, object>;
        endTime = info.ContainsKey("t") ? Convert.ToInt64(info["t"]) : 0;
      }
      NotificationManager.Instance.Notify("GC_GUILD_BATTLE_BATTLING", isMyGuildJoined, isHaveEnemy,
                                          isPersonJoined, myGuildName, myGuildRes,
                                          enemyGuildName, enemyGuildRes, myRes,
                                          starLv, leftAttackTimes, leftBuyTimes, buyCost, guildBattleCityInfo, endTime);
    }

    /// <summary>
    /// Updates the same three fields as the battling handler, so the cached values follow each
    /// purchase result.
    /// </summary>
    public static void GC_GUILD_BATTLE_BUY_ATTACKTIMES(byte result, int leftAttackTimes, int leftBuyTimes, int buyCost, string extraInfo)
    {
      GuildModelLocator.Singleton.FactionWarAttackTimes = leftAttackTimes;
      GuildModelLocator.Singleton.FactionWarLeftBuyTimes = leftBuyTimes;
      GuildModelLocator.Singleton.FactionWarBuyCost = buyCost;
      NotificationManager.Instance.Notify("GC_GUILD_BATTLE_BUY_ATTACKTIMES", result, leftAttackTimes, leftBuyTimes, buyCost);
    }

    /// <summary>
    /// No event is raised and result is not used; views read FactionWarGetRes and FactionWarHonor
    /// from the model.
    /// </summary>
    public static void GC_GUILD_BATTLE_RESULT(bool result, int gerRes, int honor, string extraInfo)
    {
      GuildModelLocator.Singleton.FactionWarGetRes = gerRes;
      GuildModelLocator.Singleton.FactionWarHonor = honor;
    }

    /// <summary>
    /// Rank data is forwarded in parameter order and not cached.
    /// </summary>
    public static void GC_GUILD_BATTLE_RANK(int rankType, List<GuildBattleRankInfo> guildBattleRankInfo,
                                            int myRank, int myRes, int nextRoundExtroTimes,
                                            string guildName, int guildRank, int guildRes, int guildWinTiems,
                                            string extraInfo)
    {
      NotificationManager.Instance.Notify("GC_GUILD_BATTLE_RANK", rankType, guildBattleRankInfo,
                                          myRank, myRes, nextRoundExtroTimes,
                                          guildName, guildRank, guildRes, guildWinTiems);
    }

    public static void GC_GUILD_BATTLE_STAR_BONUS(List<StarBonusInfoData> starBonusInfo, string extraInfo)
    {
      NotificationManager.Instance.Notify("GC_GUILD_BATTLE_STAR_BONUS", starBonusInfo);
    }

    /// <summary>
    /// Caches the icon flag for views created later, then notifies the ones already open.
    /// </summary>
    public static void GC_GUILD_BATTLE_IS_SHOW_ICON(bool isShowIcon, string extraInfo)
    {
      GuildModelLocator.Singleton.FactionWarIconShow = isShowIcon;
      NotificationManager.Instance.Notify("GC_GUILD_BATTLE_IS_SHOW_ICON", isShowIcon);
    }
  }
}
