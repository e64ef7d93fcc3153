namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// 触发引导类型
    /// </summary>
    public enum GuideTrigger
    {
        /// <summary>
        /// None is 0 and triggers run 1 to 9 without gaps, so the next one takes 10.
        /// </summary>
        None = 0,

        //触发等级
        Trigger_Level = 1,

        //获取物品
        Trigger_GetItem = 2,

        /// <summary>
        /// 跳转类型
        /// </summary>
        Trigger_Goto = 3,

        /// <summary>
        /// 领取宝箱
        /// </summary>
        Tirgger_GetBox = 4,
        
        /// <summary>
        /// 点击宝箱
        /// </summary>
        Trigger_ClickBox=5,
        /// <summary>
        /// 点击倍速按钮
        /// </summary>
        Trigger_BattleSpeed = 6,
        /// <summary>
        /// 任务失败
        /// </summary>
        Trigger_MissionFail =7,
        /// <summary>
        /// 英雄技能组合成功
        /// </summary>
        Trigger_CombineSkill=8,
        /// <summary>
        /// 精英副本解锁提示
        /// </summary>
        Trigger_MissionTip =9
    }
}
