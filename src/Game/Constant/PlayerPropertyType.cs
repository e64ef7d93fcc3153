namespace Assets.Scripts.Game.Constant
{
    /// <summary>
    /// Player prompt-flag property ids (the 901+ range of RoleProperties) under the names the home
    /// screen uses. The numbers are the ones the code reads elsewhere: SceneHome's activity keys
    /// (100 = 910, 101 = 911, 102 = 912, 104 = 915, 107 = 918 + 936, 8 = 920, 103 = 919),
    /// WindowTask (916 daily, 917 achievement), WindowVipGiftPack (918 day gift), the arena shop
    /// flag 928 that SceneHome hands to PlunderFlagChange, and WindowActivitys' open-server 934.
    /// </summary>
    public class PlayerPropertyType
    {
        public const int PRO_FIRSTRECHARGE_ICOUN_FLAG = 910;
        public const int PRO_DIVINER_BOX_FLAG = 911;
        public const int PRO_TURNTABLEICOIN_FLAG = 912;
        public const int PRO_ASSORTSEVEN_FLAGDAY = RoleProperties.PROMPT_SEVEN_DAY_ACTIVITY_PROMPT;
        public const int PRO_LANDTURNTABLE_FLAG = 915;
        public const int PRO_PLAYERTASK_MODULEFLAG = 916;
        public const int PRO_ACTIVITYTASK_MODULEFLAG = 917;
        public const int PRO_SILVERDAYGIFT_FLAG = 918;
        public const int PRO_CUSTOM_ACTIVITY_DEFALE_FLAG = 919;
        public const int PRO_FUNCTION_FIRSTRECHARGE_FLAG = RoleProperties.PROMPT_FIRST_GIFT_PROMPT;
        public const int PRO_ARENASHOPTICKET_FLAG = RoleProperties.PROMPT_ARENA_SHOP_PROMPT;
        public const int PRO_OFFICIALFLAG = RoleProperties.PROMPT_PANJUN_FULI_PROMPT;
        public const int PRO_VIPSTORE_FLAGDATA = 934;
        public const int PRO_OPENSERVESEVE_FLAG = 936;
    }
}
