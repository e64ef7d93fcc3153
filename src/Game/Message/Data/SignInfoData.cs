/*
 * Data model for sign-in state: picked and today indexes and sign type as bytes, plus a charge
 * flag.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class SignInfoData : Model
    {
        public byte pickedDayIndex;
        public byte todayIndex;
        public byte signType;
        public bool todayChargeCanSign;
        public string extraInfo;
    }
}
