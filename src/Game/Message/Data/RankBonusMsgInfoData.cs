/*
 * Data model for one rank bonus entry; type and state are bytes, while index and left time are
 * ints.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class RankBonusMsgInfoData : Model
    {
        public byte rankType;		//消费榜类型
        public int rankIndex;	//消费榜档位
        public byte gainState;		//领取状态
        public int leftTime;		//领取奖励的剩余时间
        public string extraInfo;
    }
}
