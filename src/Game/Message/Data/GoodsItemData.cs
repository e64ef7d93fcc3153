/*
 * Data model for one goods entry: buy count and last buy time, item count, prim and current price,
 * and minimum level, VIP, star and rank values. It also holds buy limit type and count, sale
 * position and state, long discount and sale windows, a cost item id and count, and a float
 * discount.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GoodsItemData : Model
    {
        public int goodsId;
        public int buyCount;
        public long lastBuyTime;
        public int itemCount;
        public int primPrice;
        public int curPrice;
        public int minLevel;
        public int minVipLevel;
        public int salePos;
        public int buyLimitType;
        public int buyLimitCount;
        public int saleStat;
        public long discountStartTime;
        public long discountEndTime;
        public long saleStartTime;
        public long saleEndTime;
        public int needStar;
        public int minRank;
        public int costItemId;
        public int costItemCount;
        public float discount;
        public string extraInfo;
    }
}
