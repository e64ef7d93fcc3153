/*
 * Integer ids for activity kinds, each labeled by an inline comment. The values run 1 to 8, then
 * 99, then 100 to 112, with no constant for 106. ResDouble1 to ResDouble5 take the consecutive ids
 * 108 to 112, and only the first carries a label.
 */
namespace Assets.Scripts.Game.Constant
{
    class ActivityType
    {
        public const int sevenDay = 1;//七天活动类型

        public const int openServer = 2;//冲级有奖

        public const int welfare = 3;//欢乐大转盘

        public const int share = 4;//分享有礼

        public const int spreadWelfare = 5;//推广福利

        public const int newPerson = 6;//新手任务

        public const int luckyMoney = 7;//红包

        public const int firstCharge = 8;//首冲双倍

        public const int serverNotice = 99;//公告

        public const int daily = 100;//每日充值

        public const int SuperDaily = 101;//超级每日特惠

        public const int tongQueTai = 102;//铜雀台

        public const int monthCard = 103;//月卡

        public const int yingCaiShen = 104;//迎财神活动类型
           
        public const int giftCode = 105;//礼包码

        public const int vipGiftPack = 107;//VIP礼包

        public const int ResDouble1 = 108;//资源本双倍

        public const int ResDouble2 = 109;

        public const int ResDouble3 = 110;

        public const int ResDouble4 = 111;

        public const int ResDouble5 = 112;
    }
}
