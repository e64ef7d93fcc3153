// Stand-in for the game server's charging: the platform's charge list with the VIP progress, and order ids. The
// billing platform behind it is a stand-in that never takes money, so no order is ever paid and nothing is added.
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Orders asked for (order id → product); none is ever paid here.</summary>
        public System.Collections.Generic.Dictionary<string, string> Orders = new System.Collections.Generic.Dictionary<string, string>();
    }

    public partial class Session
    {
        // What no table holds: the platform's charge packages (product, price, gold) and the charge
        // total each VIP level after 0 needs (Vip.json has the levels and perks, not their price).
        static readonly (string Product, int Money, int Gold)[] charges = { ("gold60", 6, 60), ("gold300", 30, 300), ("gold980", 98, 980) };
        static readonly int[] vipUpPoints = { 60, 300, 1000, 2000, 5000 };

        /// <summary>The charge list: each month card of MonthCard.json (state 4 when its reward is to pick today,
        /// 0 when picked, 3 to buy), then the gold packages (2 before their first purchase). The VIP progress
        /// (total charged 427, next level's need 428) is sent with it.</summary>
        [On(CG_NEW_REQUEST_CHARGE_LIST)]
        void ChargeList(In r)
        {
            int platform = r.Int();
            int vip = Prop(418);
            role.Props[427] = Prop(427);
            role.Props[428] = vipUpPoints[System.Math.Min(vip, vipUpPoints.Length - 1)];
            SendProps(427, 428);
            var cards = state.Table("MonthCard").GetProperty("MonthCardTmpls").EnumerateObject().ToList();
            var o = new Out().Int(platform).Short(cards.Count + charges.Length);
            foreach (var c in cards)
            {
                int type = int.Parse(c.Name);
                var card = MonthCard(type);
                int state = card.LeftDays == 0 ? 3 : card.Picked ? 0 : 4;
                o.Str("monthcard" + type).Int(type).Int(c.Value.GetProperty("GetMoneyShowCount").GetInt32() / 10)
                    .Int(c.Value.GetProperty("GetMoneyShowCount").GetInt32()).Byte(state)
                    .Str("+" + c.Value.GetProperty("DailyPickMoneyCount").GetInt32() + " gold a day for " + c.Value.GetProperty("LastDays").GetInt32() + " days")
                    .Str("Month card " + type).Str("{\"k\":" + type + "}");
            }
            for (int i = 0; i < charges.Length; i++)
            {
                var (product, money, gold) = charges[i];
                o.Str(product).Int(10 + i).Int(money).Int(gold).Byte(role.Orders.ContainsValue(product) ? 3 : 2)
                    .Str(gold + " gold").Str(gold + " gold").Str("");
            }
            Send(GC_NEW_CHARGE_LIST, o.Str(""));
        }

        /// <summary>An order id for a listed product, echoing the token the client matches; the billing that
        /// follows is the platform's, which answers unpaid.</summary>
        [On(CG_REQUEST_ORDER_ID)]
        void OrderId(In r)
        {
            r.Int();
            r.Str();
            string token = r.Str(), other = r.Str(), product = r.Str();
            if (!charges.Any(c => c.Product == product) && !product.StartsWith("monthcard"))
            {
                Refuse("No such charge.");
                return;
            }
            string order = role.Uuid + "-" + state.NewId();
            role.Orders[order] = product;
            Send(GC_ORDER_ID, new Out().Str(order).Str(token).Str(other));
        }

        /// <summary>The card platform's balance: its account and the last order, none paid.</summary>
        [On(CG_REFRESH_MYCARD_BALLANCE_INFO)]
        void MyCardBalance(In r) => Send(GC_TW_MYCARD_CHARGE_INFO, new Out().Str(account.Name).Str(role.Orders.Keys.LastOrDefault() ?? "").Str(""));
    }
}
