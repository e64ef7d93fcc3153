// Stand-in for the game server's VIP packs (activity page 107): a free pack a day for the role's VIP level, and a pack a
// week for each VIP level, bought with gold (VipPackage.json).
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>The VIP levels whose daily pack was picked on VipPickedOn, and whose weekly pack was bought in the week
        /// starting VipBoughtWeek.</summary>
        public List<int> VipPicked = new List<int>(), VipBought = new List<int>();
        public DateTime VipPickedOn, VipBoughtWeek;
    }

    public partial class Session
    {
        void VipPacksTurn()
        {
            if (role.VipPickedOn != DateTime.UtcNow.Date) { role.VipPicked.Clear(); role.VipPickedOn = DateTime.UtcNow.Date; }
            if (role.VipBoughtWeek != WeekStart(Now)) { role.VipBought.Clear(); role.VipBoughtWeek = WeekStart(Now); }
        }

        static long SecondsTo(DateTime t) => (long)(t - DateTime.UtcNow).TotalSeconds;

        System.Text.Json.JsonElement? VipPack(string table, int level) =>
            state.Table("VipPackage").GetProperty(table).TryGetProperty(level.ToString(), out var row) ? row : null;

        /// <summary>The daily packs picked today, the gold the next VIP level needs, and the seconds to the next day.</summary>
        [On(CG_REQ_VIP_DAILY_INFO)]
        void VipDailyInfo(In r)
        {
            VipPacksTurn();
            var o = new Out().Short(role.VipPicked.Count);
            foreach (int v in role.VipPicked) o.Int(v);
            Send(GC_VIP_DAILY_INFO, o.Int(vipUpPoints[Math.Min(Prop(418), vipUpPoints.Length - 1)]).Long(SecondsTo(DateTime.UtcNow.Date.AddDays(1))).Str(""));
        }

        [On(CG_REQ_VIP_WEEK_INFO)]
        void VipWeekInfo(In r)
        {
            VipPacksTurn();
            var o = new Out().Short(role.VipBought.Count);
            foreach (int v in role.VipBought) o.Int(v);
            Send(GC_VIP_WEEK_INFO, o.Long(SecondsTo(WeekStart(Now).AddDays(7))).Str(""));
        }

        /// <summary>Picks the daily pack of the role's own VIP level, once a day.</summary>
        [On(CG_PICK_VIP_REWARD)]
        void VipPick(In r)
        {
            int level = r.Int();
            VipPacksTurn();
            var pack = VipPack("DailyTmpls", level);
            string error = pack == null || level != Prop(418) ? "This pack is not for your VIP level."
                : role.VipPicked.Contains(level) ? "You picked this pack today." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.VipPicked.Add(level);
            GiveReward(pack.Value.GetProperty("RewardId").GetInt32());
            Send(GC_PICK_VIP_REWARD, new Out().Int(level).Str(""));
        }

        /// <summary>Buys a VIP level's weekly pack, once a week, at its price in gold, from that VIP level up.</summary>
        [On(CG_BUY_VIP_PACKAGE)]
        void VipBuy(In r)
        {
            int level = r.Int();
            VipPacksTurn();
            var pack = VipPack("WeekTmpls", level);
            string error = pack == null ? "There is no such pack." : level > Prop(418) ? "Your VIP level is too low for this pack."
                : role.VipBought.Contains(level) ? "You bought this pack this week."
                : !Pay(1, pack.Value.GetProperty("CurPrice").GetInt32()) ? "Not enough gold." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.VipBought.Add(level);
            GiveReward(pack.Value.GetProperty("RewardId").GetInt32());
            Send(GC_BUY_VIP_PACKAGE, new Out().Int(level).Str(""));
        }
    }
}
