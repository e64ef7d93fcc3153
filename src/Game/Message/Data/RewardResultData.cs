/*
 * Data model for a stage reward result; sliver and prestige each carry an amount and a separate
 * crit type.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class RewardResultData : Model
    {
        public int stageId; //关卡ID
        public int sliver; //银币数量
        public int sliverCritType; //银币暴击类型
        public int prestige; //声望数量
        public int prestigeCritType; //声望暴击类型
        public string extraInfo;
    }
}
