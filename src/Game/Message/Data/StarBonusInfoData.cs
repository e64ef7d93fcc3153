/*
 * Data model for one star bonus tier, linking a star level to a reward id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class StarBonusInfoData : Model
    {
        public int starLv; //领取这一档的星级
        public int rewardId; //领取这一档的奖励id
        public string extraInfo;
    }
}
