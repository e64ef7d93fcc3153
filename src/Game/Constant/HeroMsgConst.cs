namespace Assets.Scripts.Game.Constant
{
    /// <summary>
    /// Keys are numeric strings, used as JSON keys in hero messages.
    /// </summary>
    class HeroMsgConst
    {
        /// <summary>
        /// 武将血量提升属性
        /// </summary>
        public const string HERO_MSG_JSON_AWAKE_HP = "1";

        /// <summary>
        /// 武将攻击力提升属性
        /// </summary>
        public const string HERO_MSG_JSON_AWAKE_ATK = "2";

        /// <summary>
        /// 武将物防提升属性
        /// </summary>
        public const string HERO_MSG_JSON_AWAKE_PHY_DEF = "3";

        /// <summary>
        /// 武将法防提升属性
        /// </summary>
        public const string HERO_MSG_JSON_AWAKE_MAG_DEF = "4";

        /// <summary>
        /// 武将装备
        /// </summary>
        public const string HERO_MSG_JSON_AWAKE_ITEM_STR = "5";

		/// <summary>
		/// 当前武将亲密度重心
		/// </summary>
		public const string HERO_MSG_JSON_AVATAR_ID = "6";
    }
}
