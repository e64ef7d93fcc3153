// Stand-in for the game server's month cards (MonthCard.json): their state, and the daily gold a bought card gives.
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Month cards by type: the day bought, and the last day picked.</summary>
        public Dictionary<int, (DateTime Bought, DateTime Picked)> MonthCards = new Dictionary<int, (DateTime, DateTime)>();
    }

    public partial class Session
    {
        /// <summary>A card's days left (0: not bought or run out) and whether today's gold was picked.</summary>
        (int LeftDays, bool Picked) MonthCard(int type)
        {
            if (!role.MonthCards.TryGetValue(type, out var c)) return (0, false);
            int last = state.Row("MonthCard", "MonthCardTmpls", type)?.GetProperty("LastDays").GetInt32() ?? 0;
            int left = Math.Max(0, last - (DateTime.UtcNow.Date - c.Bought).Days);
            return (left, c.Picked == DateTime.UtcNow.Date);
        }

        Out MonthCardRecord(Out o, int type)
        {
            var (left, picked) = MonthCard(type);
            return o.Byte(type).Byte(left).Bool(left > 0).Bool(picked).Str("");
        }

        [On(CG_REQ_MONTHCARD_INFO)]
        void MonthCardInfo(In r)
        {
            var types = state.Table("MonthCard").GetProperty("MonthCardTmpls").EnumerateObject().Select(p => int.Parse(p.Name)).ToList();
            var o = new Out().Short(types.Count);
            foreach (int t in types) MonthCardRecord(o, t);
            Send(GC_REQ_MONTHCARD_INFO, o.Int(0).Str(""));
        }

        /// <summary>Today's gold of a bought card (DailyPickMoneyCount, given gold); refused without a card or when picked.</summary>
        [On(CG_PICK_MONTHCARD_REWARD)]
        void PickMonthCard(In r)
        {
            int type = r.Byte();
            var (left, picked) = MonthCard(type);
            string error = left == 0 ? "You have no month card." : picked ? "Today's month card gold was already picked." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.MonthCards[type] = (role.MonthCards[type].Bought, DateTime.UtcNow.Date);
            Give(RewardCurrency, 1, state.Row("MonthCard", "MonthCardTmpls", type).Value.GetProperty("DailyPickMoneyCount").GetInt32());
            Send(GC_PICK_MONTHCARD_REWARD, new Out().Byte(type).Str(""));
            Send(GC_MONTHCARD_INFO, MonthCardRecord(new Out(), type).Str(""));
        }
    }
}
