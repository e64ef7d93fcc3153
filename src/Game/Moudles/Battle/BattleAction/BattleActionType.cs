/*
 * Numeric codes used in battle: action kinds as bytes 0 to 9, attack display styles as ints 0 to
 * 6, and one skill target value.
 */
namespace Assets.Scripts.Game.Moudles.Battle.BattleAction
{
    public class BattleActionType
    {
        public static byte HIT = 0;
        public static byte COUNTER_HIT = 1;
        public static byte BLOCK = 2;
        public static byte BE_HITED = 3;//* 被打
        public static byte COLLIDE = 4;
        public static byte CRITICAL_HIT = 5;
        public static byte CURE = 6;
        public static byte ANGER = 7;//* 怒气
        public static byte BUFF = 8;
        public static byte COMBINE = 9; //* 合体
    }

    /// <summary>
    /// Display codes are ints, while action codes are bytes.
    /// </summary>
    public class AttackDisplayType
    {
        public static int NONE = 0;
        public static int NEAR_ATTACK = 1;//* 近攻
        public static int NEAR_SKILL = 2;//* 剑气
        public static int FAR_SKILL = 3;//* 远击
        public static int ADD_HP = 4;//* 回血
        public static int ADD_ANGER = 5;//* 回怒气
        public static int BUFF = 6;//* 正增益
    }

    /// <summary>
    /// Holds only FULL, with the value 3; no other target values are named here.
    /// </summary>
    public class SkillTargetType
    {
        public static int FULL = 3;
    }
}
