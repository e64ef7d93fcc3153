using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    /// <summary>
    /// leftDays is a byte, so at most 255 days can be carried.
    /// </summary>
    public class MonthCardInfoData : Model
    {
        public byte cardType;     //月卡类型  1 月卡 2 终生卡
        public byte leftDays;     //剩余天数
        public bool buyOrNot;    //这期是否购买
        public bool pickOrNot;     //今日奖励是否领取
        public string extraInfo;   //备用扩展
    }
}
