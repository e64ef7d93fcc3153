/*
 * Integer property IDs, grouped by numeric block, with hex and decimal literals mixed within one
 * sequence. CHARACTER_ values fill 401–476 and 501–506, HERO_ values fill 201–203, 301–330,
 * 601–613 and 701, and PROMPT_ values fill 901–936, so no two constants collide. Because they are
 * const, callers embed the numbers at compile time, and any change needs every reader rebuilt.
 */
namespace Assets.Scripts.Game.Constant
{
    public class RoleProperties
    {
        /// <summary>
        /// The character block starts at 0x191, which is 401, and each following line adds one, up
        /// to 0x1dc, which is 476.
        /// </summary>
        public const int CHARACTER_CURRENT_EXP = 0x191;
        public const int CHARACTER_EXP_MAX = 0x192;
        public const int CHARACTER_ICON = 0x193;
        public const int CHARACTER_ENERGY = 0x194;
        public const int CHARACTER_ENERGY_MAX = 0x195;
        public const int CHARACTER_ENDURANCE = 0x196;
        public const int CHARACTER_ENDUR_MAX = 0x197;
        public const int CHARACTER_LEVEL = 0x198;
        public const int CHARACTER_GOLDOFGIFT = 0x199;
        public const int CHARACTER_GOLDOFCHARGE = 0x19a;
        public const int CHARACTER_GOLD_MAX = 0x19b;
        public const int CHARACTER_SILVER = 0x19c;
        public const int CHARACTER_SILVER_MAX = 0x19d;
        public const int CHARACTER_SPECIALTOKEN = 0x19e;
        public const int CHARACTER_EQUIP_BAG_SIZE = 0x19f;
        public const int CHARACTER_TREASURE_BAG_SIZE = 0x1a0;
        public const int CHARACTER_HERO_BAG_SIZE = 0x1a1;
        public const int CHARACTER_VIP_LEVEL = 0x1a2;
        public const int CHARACTER_SEX = 0x1a3;
        /// <summary>
        /// This entry is written in decimal but still in sequence: 420 is 0x1a4, the slot between
        /// 0x1a3 and 0x1a5. The other decimal entries in this block (430, 440, 450, 460 to 463 and
        /// 470) fill their slots the same way.
        /// </summary>
        public const int CHARACTER_DESTINY_ID = 420;
        public const int CHARACTER_MAX_HERO_COUNT = 0x1a5;
        public const int CHARACTER_CURRENT_ZHANHUN_INDEX = 0x1a6;
        public const int CHARACTER_ARENA_TOP = 0x1a7;
        public const int CHARACTER_FOOD_OUTPUT_SPEED = 0x1a8;
        public const int CHARACTER_STEEL_OUTPUT_SPEED = 0x1a9;
        public const int CHARACTER_STATE = 0x1aa;
        public const int CHARACTER_TOTAL_CHARGE_POINT = 0x1ab;
        public const int CHARACTER_VIP_UP_POINT = 0x1ac;
        public const int CHARACTER_COUPON = 0x1ad;
        public const int CHARACTER_COUPON_MAX = 430;
        public const int CHARACTER_STATUS_MASK = 0x1af;
        public const int CHARACTER_JIANG_SPIRIT = 0x1b0;
        public const int CHARACTER_SHEN_SPIRIT = 0x1b1;
        public const int CHARACTER_AUTO_BATTLE = 0x1b2;
        public const int CHARACTER_RAID_STAR = 0x1b3;
        public const int CHARACTER_RAID_STAR_MAX = 0x1b4;
        public const int CHARACTER_SKILL_BOOK_PIECES = 0x1b5;
        public const int CHARACTER_GOINTO_BATTLE_MAX_HERO_COUNT = 0x1b6;
        /// <summary>
        /// CHARACTER_HONOUR is 439, while CHARACTER_HONOR further down is 460. The two spellings
        /// name different IDs, so choose by value.
        /// </summary>
        public const int CHARACTER_HONOUR = 0x1b7;
        public const int CHARACTER_PRESTIGE = 440;
        public const int CHARACTER_FEAT = 0x1b9;
        public const int CHARACTER_ATTACK_FLAG = 0x1ba;
        public const int CHARACTER_ATTACK_FLAG_MAX = 0x1bb;
        public const int CHARACTER_ATTACK_FLAG_RECOVER_SECS = 0x1bc;
        public const int CHARACTER_ENERGY_RECOVER_SECS = 0x1bd;
        public const int CHARACTER_ENDURANCE_RECOVER_SECS = 0x1be;
        public const int CHARACTER_ICON_TEMPLATE_ID = 0x1bf;
        public const int CHARACTER_UNIQUE_RANK_TOP = 0x1c0;
        public const int CHARACTER_POWER = 0x1c1;
        public const int CHARACTER_EXPAND_POINTS = 450;
        public const int CHARACTER_DESTINY_UN_RECIEVE_ID = 0x1c3;
        public const int CHARACTER_GUILD_CONTRIBUTION = 0x1c4;
        public const int CHARACTER_GUILD_TOTAL_CONTRIBUTION = 0x1c5;
        public const int CHARACTER_GUILD_MEMBER_STATE = 0x1c6;
        public const int CHARACTER_GUILD_GOLD_CONTRIB_TODAY = 0x1c7;
        public const int CHARACTER_ELITE_STAR = 0x1c8;
        public const int CHARACTER_TEMPLATE_ID = 0x1c9;
        public const int CHARACTER_GUILD_TO_ADD_COLLECTIONTIMES = 0x1ca;
        public const int CHARACTER_PROVISIONS = 0x1cb;
        public const int CHARACTER_HONOR = 460;
        /// <summary>
        /// 461 to 463 break the multiples-of-ten pattern of the other decimal literals but equal
        /// 0x1cd to 0x1cf, and 0x1d0 on the next line continues at 464.
        /// </summary>
        public const int CHARACTER_WORLD_BOSS_HIT = 461;
        public const int CHARACTER_WORLD_BOSS_HIT_MAX = 462;
        public const int CHARACTER_WORLD_BOSS_HIT_RECOVER_SECS = 463;
        public const int CHARACTER_GLORY = 0x1d0;
        public const int CHARACTER_LUCKY = 0x1d1;
        public const int CHARACTER_MAXPOWER = 0x1d2;
        public const int CHARACTER_PERSONAL_GUILD_BATTLE_RES = 0x1d3;
        public const int CHARACTER_GUILD_RAID_HIT = 0x1d4;
        public const int CHARACTER_GUILD_RAID_HIT_MAX = 0x1d5;
        public const int CHARACTER_GUILD_RAID_HIT_RECOVER_SECS = 470;
        public const int CHARACTER_WISH_TREE_RED = 0x1d7;
        public const int CHARACTER_WISH_TREE_GOLD = 0x1d8;
        public const int CHARACTER_WISH_TREE_BLUE = 0x1d9;
        public const int CHARACTER_DICE = 0x1da;
        public const int CHARACTER_LUCKY_DICE = 0x1db;
        public const int CHARACTER_CROSS_MEDAL = 0x1dc;
        /// <summary>
        /// Hero base stats occupy 201–203 (0xc9 to 0xcb), a block separate from the 301–330 combat
        /// stats that follow.
        /// </summary>
        public const int HERO_LEADERSHIP = 0xc9;
        public const int HERO_STRENGTH = 0xca;
        public const int HERO_INTELLECT = 0xcb;
        /// <summary>
        /// From 301 on, these are the same integers PropertiesType handles: 301 is shown under the
        /// hp name and 302 under atk. 308 maps to baojiRate, 316 to 319 to the final damage names,
        /// and 322 and 323 to the cure rate names.
        /// </summary>
        public const int HERO_HP = 0x12d;
        public const int HERO_ATK = 0x12e;
        public const int HERO_PHY_ATK = 0x12f;
        public const int HERO_PHY_DEFENCE = 0x130;
        public const int HERO_MAGIC_ATK = 0x131;
        public const int HERO_MAGIC_DEFENCE = 0x132;
        public const int HERO_ANGER = 0x133;
        public const int HERO_BAOJ_RATE = 0x134;
        public const int HERO_BAOJ_PARAM = 0x135;
        /// <summary>
        /// 310 is 0x136, which keeps the run unbroken. Likewise, 320 is 0x140, and HERO_STATUS_MASK
        /// at 330 is 0x14a, the end of this block.
        /// </summary>
        public const int HERO_COUNTER_BAOJ_RATE = 310;
        public const int HERO_HIT_RATE = 0x137;
        public const int HERO_DODGE_RATE = 0x138;
        public const int HERO_BLOCK_RATE = 0x139;
        public const int HERO_PJ_RATE = 0x13a;
        public const int HERO_BLOCK_PARAM = 0x13b;
        public const int HERO_FINAL_DAMAGE = 0x13c;
        public const int HERO_FINAL_AVOID_DAMAGE = 0x13d;
        public const int HERO_DAMAGE_RATE = 0x13e;
        public const int HERO_AVOID_DAMAGE_RATE = 0x13f;
        public const int HERO_FINAL_CURE = 320;
        public const int HERO_FINAL_BE_CURED = 0x141;
        public const int HERO_CURE_RATE = 0x142;
        public const int HERO_BE_CURED_RATE = 0x143;
        public const int HERO_POISON_DAMAGE = 0x144;
        public const int HERO_POISON_AVOID_DAMAGE = 0x145;
        public const int HERO_FIRE_DAMAGE = 0x146;
        public const int HERO_FIRE_AVOID_DAMAGE = 0x147;
        public const int HERO_SKILL_ATK = 0x148;
        public const int HERO_SKILL_DEFENCE = 0x149;
        public const int HERO_STATUS_MASK = 330;
        /// <summary>
        /// Prompt IDs run from 901 to 936 (0x385 to 0x3a8). The decimal entries 906, 910, 920 and
        /// 930 are 0x38a, 0x38e, 0x398 and 0x3a2.
        /// </summary>
        public const int PROMPT_LOTTERY_PROMPT = 0x385;
        public const int PROMPT_MYSTERYSHOP_PROMPT = 0x386;
        public const int PROMPT_WUSHUANG_PROMPT = 0x387;
        public const int PROMPT_PANJUN_PROMPT = 0x388;
        public const int PROMPT_PANJUN_GONGXUN_PROMPT = 0x389;
        public const int PROMPT_LINGDI_PATRAL_PROMPT = 906;
        public const int PROMPT_LINGDI_PATRAL_FINISH_PROMPT = 0x38b;
        public const int PROMPT_DAILY_RAID_PROMPT = 0x38c;
        public const int PROMPT_MINGJIANG_RAID_PROMPT = 0x38d;
        public const int PROMPT_SIGN_PROMPT = 910;
        public const int PROMPT_LUXY_SIGN_PROMPT = 0x38f;
        public const int PROMPT_REST_PROMPT = 0x390;
        public const int PROMPT_SEVEN_DAY_ACTIVITY_PROMPT = 0x391;
        public const int PROMPT_ACTIVITY_PROMPT = 0x392;
        public const int PROMPT_CAISHEN_PROMPT = 0x393;
        public const int PROMPT_TASK_PROMPT = 0x394;
        public const int PROMPT_ACHIEVE_PROMPT = 0x395;
        public const int PROMPT_VIP_PACKAGE_PROMPT = 0x396;
        public const int PROMPT_MONTH_CARD = 0x397;
        public const int PROMPT_FIRST_GIFT_PROMPT = 920;
        public const int PROMPT_FAMOUS_PROMPT = 0x399;
        public const int PROMPT_CAN_BUY_VIP_PACKAGE_PROMPT = 0x39a;
        public const int PROMPT_UNIQUE_STAR_PROMPT = 0x39b;
        public const int PROMPT_GUILD_HALL_PROMPT = 0x39c;
        public const int PROMPT_GUILD_GUANGONG_PROMPT = 0x39d;
        public const int PROMPT_GUILD_QUEST_PROMPT = 0x39e;
        public const int PROMPT_WUSHUANG_SHOP_PROMPT = 0x39f;
        public const int PROMPT_ARENA_SHOP_PROMPT = 0x3a0;
        public const int PROMPT_PANJUN_FULI_PROMPT = 0x3a1;
        public const int PROMPT_GUILD_APPLICANT_PROMPT = 930;
        public const int PROMPT_GUILD_GRANARY_PROMPT = 0x3a3;
        public const int PROMPT_OPEN_FUND = 0x3a4;
        public const int PROMPT_LUCK_MONEY = 0x3a5;
        public const int PROMPT_BUY_FUND_STATE = 0x3a6;
        public const int PROMPT_GUILD_RAID_PROMPT = 0x3a7;
        public const int PROMPT_WEEK_VIP_PACKAGE_PROMPT = 0x3a8;
        /// <summary>
        /// Although listed after the prompts, these character entries are numerically 501 to 506,
        /// below the 601 hero block.
        /// </summary>
        public const int CHARACTER_CREATETIME = 0x1f5;
        public const int CHARACTER_NAME = 502;
        public const int CHARACTER_DEVICE_TOKEN = 0x1f7;
        public const int CHARACTER_LAST_GUILD_GOLD_CONTRIB_TIME = 0x1f8;
        /// <summary>
        /// CHARACTER_WORLD_BOSS_HIT_, with the trailing underscore, is 505, a different ID from
        /// CHARACTER_WORLD_BOSS_HIT at 461. The names differ only by that underscore.
        /// </summary>
        public const int CHARACTER_WORLD_BOSS_HIT_ = 0x1f9;
        public const int CHARACTER_GUILD_NAME = 0x1fa;
        /// <summary>
        /// Per-hero state IDs run from 601 to 613 (0x259 to 0x265).
        /// </summary>
        public const int HERO_CURRENT_EXP = 0x259;
        public const int HERO_EXP_MAX = 0x25a;
        public const int HERO_LEVEL = 0x25b;
        public const int HERO_STAR = 0x25c;
        public const int HERO_TEAM_POSITION = 0x25d;
        public const int HERO_IMPROVE_LEVEL = 0x25e;
        public const int HERO_LOCK_STATUS = 0x25f;
        public const int HERO_FETTERS = 0x260;
        public const int HERO_OFFICIAL_ICON = 0x261;
        public const int HERO_FATE_LEVEL = 0x262;
        public const int HERO_FATE_VALUE = 0x263;
        public const int HERO_AWAKE_ID = 0x264;
        public const int HERO_AVATAR_INDEX = 0x265;
        /// <summary>
        /// 0x2bd is 701, the only entry in the 700s.
        /// </summary>
        public const int HERO_CREATETIME = 0x2bd;
    }
}
