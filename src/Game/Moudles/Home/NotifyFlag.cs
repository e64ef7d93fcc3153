using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Moudles.Home
{
    /// <summary>
    /// Ids routed by FaceHome.SetHomeFuncFlagState. 0 to 5 are the bottom-right button indexes
    /// (FuncId), 301 and 302 the friend dots (UIContentApply, UIContentGet), the rest are the
    /// prompt-flag property ids of GC_PROPERTY_CHANGE_FLAG, grouped as SceneHome groups them
    /// (tower 903-907 and 927, campaign 908 and 909, guild 924-926, 930, 931, 935).
    /// ICON_TERRITORIAL, ICON_MAP and ICON_FULI change nothing on this face; their ids are not
    /// given by the code and are set to flags only SceneHome shows (901, 902, 921).
    /// </summary>
    public enum NotifyFlag
    {
        JINGJILINGQU = 0,
        ICON_TIANMING = 1,
        ICON_ZHUANGBEI = 2,
        ICON_BINGLIN = 3,
        ICON_ZHENRONGBASICON = 4,
        ICON_SIGNBOARD = 5,
        FriendFlag = 301,
        EnergyFlag = 302,
        ICON_TERRITORIAL = 901,
        ICON_MAP = 902,
        ICON_UNIQUE = RoleProperties.PROMPT_WUSHUANG_PROMPT,
        ICON_WORLDBOSS = 904,
        ICON_TURNTABLE = 905,
        ICON_PLUNDER = 906,
        ICON_ASSORTTASX3 = 907,
        ICON_EXCHANGE_SHOP = RoleProperties.PROMPT_WUSHUANG_SHOP_PROMPT,
        ICON_ACTIVITY4 = RoleProperties.PROMPT_DAILY_RAID_PROMPT,
        ICON_DIVINER_BOX = RoleProperties.PROMPT_MINGJIANG_RAID_PROMPT,
        ICON_FIRSTRECHARGE_ICOUN_FLAG = PlayerPropertyType.PRO_FIRSTRECHARGE_ICOUN_FLAG,
        ICON_DIVINER_BOX_FLAG = PlayerPropertyType.PRO_DIVINER_BOX_FLAG,
        ICON_TURNTABLEICOIN_FLAG = PlayerPropertyType.PRO_TURNTABLEICOIN_FLAG,
        ICON_ASSORTSEVEN_FLAGDAY = PlayerPropertyType.PRO_ASSORTSEVEN_FLAGDAY,
        PRO_LANDTURNTABLE_FLAG = PlayerPropertyType.PRO_LANDTURNTABLE_FLAG,
        ICON_PLAYERTASK_MODULEFLAG = PlayerPropertyType.PRO_PLAYERTASK_MODULEFLAG,
        ICON_ACTIVITYTASK_MODULEFLAG = PlayerPropertyType.PRO_ACTIVITYTASK_MODULEFLAG,
        ICON_FUNCTION_FIRSTRECHARGE_FLAG = PlayerPropertyType.PRO_FUNCTION_FIRSTRECHARGE_FLAG,
        ICON_FULI = 921,
        ICON_VIP_STORE = RoleProperties.PROMPT_CAN_BUY_VIP_PACKAGE_PROMPT,
        ICON_FACTION = RoleProperties.PROMPT_GUILD_HALL_PROMPT,
        ICON_FACTION_WORSHIP = RoleProperties.PROMPT_GUILD_GUANGONG_PROMPT,
        ICON_FACTION_HONOR = RoleProperties.PROMPT_GUILD_QUEST_PROMPT,
        ICON_FACTION_RANK = RoleProperties.PROMPT_GUILD_APPLICANT_PROMPT,
        ICON_FACTION_SKILL = RoleProperties.PROMPT_GUILD_GRANARY_PROMPT,
        ICON_FACTION_INSTANCE = RoleProperties.PROMPT_GUILD_RAID_PROMPT,
        PRO_OFFICIALFLAG = PlayerPropertyType.PRO_OFFICIALFLAG,
        ICON_OPENSERVETARGETS = RoleProperties.PROMPT_OPEN_FUND,
        ICON_LUCKYMONEY = RoleProperties.PROMPT_LUCK_MONEY
    }
}
