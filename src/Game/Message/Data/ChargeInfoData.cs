// Auto Generated Code

using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    /// <summary>
    /// productId is a string, not a number. state is a byte from 0 to 255.
    /// </summary>
    public class ChargeInfoData : Model
    {
        public string productId; //充值商品ID
        public int icon;   //图片ID
        public int platformMoney;    //用户花的钱
        public int gold;     //别人给用户钱   
		public byte state;            //充值状态
        public string content;    //充值描述
        public string title;
		public string extraInfo;
    }
}
