/*
 * Holds shared raid and battle constants: the star cap, plain result-data holders filled after
 * battles, and enums. PveBattleType's integer values are compared with RaidTemplate.RaidType, and
 * SelMapType picks which map layout BuildlingItemPos positions are read from.
 */
using Assets.Scripts.Game.Message.Data;
using System.Collections.Generic;

public class RaidConstent
{

    /// <summary>
    /// Upper limit of stars a single stage can award.
    /// </summary>
    public const int MaxStarsPerStage = 3;

    public class BattleResultNeedData
    {
        public int ExpToAdd;
        public int OldLevel;
        public int OldExp;
        public int Star;
        public int Reward;
        public List<DropInfoData> DropInfoDatas;
        public int DropJianghun;
        public int DropShenhun;
    }

    public class DailyBattleResultNeedData
    {
        public int TotalDamage;
        public int TotalRound;
        public int DropMode;
        public int DropType;
        public int DropTemplateId;
        public int DropCount;
        public int DropExtraCount;
    }

    public class TreeResultNeedData
    {
        public int TotalDamage;
        public int Silver;
        public int TreeExp;
        public int TreeCurrentExp;
        public int TreeCurrentLvl;
    }

    public enum BattleType
    {
        Pve = 1,
        Pvp = 2
    }

    /// <summary>
    /// Values are explicit and not contiguous, so casts to and from template ints must use these
    /// exact numbers; Epic = 4 matches the literal check in FamousHeroMapList.
    /// </summary>
    public enum PveBattleType
    {
        Normal = 1,
        Elite = 2,
        FamousHero = 3,
        Epic = 4,
        Daily = 9,
		Unique = 5,
        PanJun = 99,
        Lingdi = 6,
        Faction = 7,
        WorldBoss = 98
    }

    public enum PvpBattleType
    {
        Arena = 1,
        Plunder = 2,
        Challenge = 3,
        Guide = 4,
        GuildBattle = 5,
        ScoreWar = 6
    }

    public enum StageType
    {
        Normal = 0,
        SmallBoss = 1,
        Boss = 2
    }

    /// <summary>
    /// 掉落类型
    /// </summary>
    public enum DropMode
    {
        DamageMode = 1,
        RoundMode = 2
    }

    public enum DropItemType
    {
        Item = 1,
        Hero = 2,
        Currency = 99,
    }

    /// <summary>
    /// Progress state of an epic raid.
    /// </summary>
    public enum EpicState
    {
        NotOpen = 0,//未开启
        Open = 1,//开启
        Passed=2//通关
    }

    /// <summary>
    /// 选择界面地图类型
    /// </summary>
    public enum SelMapType
    {
        NormalRaid=0,
        MingJiangRaid=1,
        EliteRaid=2,
        ActivityRaid=3,
        FactionRaid=4
       
    }

}
