// Stand-in for the game server's god of wealth (the activity window's page 104): a few collects a day with a
// cooldown (Engage.json MammonConfigTemplate), the silver each collect adds to the bowl (the role's level row of
// MammonTemplates, CumulativeSilvers), and claiming the full bowl's silver.
using System;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>The god of wealth: the day (UTC) the collects were counted on, collects left that day, collects in the
        /// bowl, when the next collect opens (unix ms) and the day the bowl was last claimed.</summary>
        public DateTime MammonDay, MammonClaimDay;
        public int MammonLeft, MammonTotal;
        public long MammonNext;
    }

    public partial class Session
    {
        int MammonConfig(string field) => state.Table("Engage").GetProperty("MammonConfigTemplate").GetProperty(field).GetInt32();

        /// <summary>The CumulativeSilvers of the row with the highest level not above the role's (as the client picks it).</summary>
        int[] MammonSilvers() => state.Table("Engage").GetProperty("MammonTemplates").EnumerateObject()
            .Select(p => (Level: int.Parse(p.Name), Row: p.Value)).Where(p => p.Level <= role.Level).OrderBy(p => p.Level)
            .Select(p => p.Row.GetProperty("CumulativeSilvers").EnumerateArray().Select(e => e.GetInt32()).ToArray()).LastOrDefault() ?? new int[0];

        int MammonLeftToday => role.MammonDay == DateTime.UtcNow.Date ? role.MammonLeft : MammonConfig("MaxDayReceiveTime");

        /// <summary>As the window reads it: 2 the bowl is full (claim it), 3 claimed today, 1 collecting.</summary>
        int MammonState => role.MammonTotal >= MammonConfig("MaxCumulativeTime") ? 2 : role.MammonClaimDay == DateTime.UtcNow.Date ? 3 : 1;

        [On(CG_MAMMON_INFO)]
        void MammonInfo(In r) => Send(GC_MAMMON_INFO, new Out().Int(MammonLeftToday).Int(role.MammonTotal)
            .Int((int)Math.Max(0, (role.MammonNext - Now + 999) / 1000)).Int(MammonState).Str(""));

        /// <summary>A collect gives the silver it adds to the bowl (the next CumulativeSilvers entry: the only amount a table
        /// names for it); refused while the bowl is full, with no collects left today or in the cooldown.</summary>
        [On(CG_RECEIVE_MAMMON)]
        void ReceiveMammon(In r)
        {
            int left = MammonLeftToday;
            string why = MammonState == 2 ? "Claim the bowl's silver first." : left <= 0 ? "No collects left today."
                : Now < role.MammonNext ? "The god of wealth comes again later." : null;
            if (why != null) { Refuse(why); return; }
            var silvers = MammonSilvers();
            int silver = role.MammonTotal < silvers.Length ? silvers[role.MammonTotal] : 0;
            role.MammonDay = DateTime.UtcNow.Date;
            role.MammonLeft = left - 1;
            role.MammonTotal++;
            role.MammonNext = Now + MammonConfig("Cooling") * 1000L;
            Give(RewardCurrency, 3, silver);
            Send(GC_RECEIVE_MAMMON_SUCCESS, new Out().Short(1).Int(RewardCurrency).Int(3).Int(silver).Str("").Str(""));
        }

        /// <summary>The full bowl's silver: the sum of the first collects' CumulativeSilvers, as the reward window shows it;
        /// refused until the bowl is full.</summary>
        [On(CG_RECEIVE_CUMULATIVE_MAMMON)]
        void ReceiveCumulativeMammon(In r)
        {
            if (MammonState != 2) { Refuse("The bowl is not full yet."); return; }
            var silvers = MammonSilvers();
            int silver = silvers.Length >= role.MammonTotal ? silvers.Take(role.MammonTotal).Sum() : 0;
            role.MammonTotal = 0;
            role.MammonClaimDay = DateTime.UtcNow.Date;
            Give(RewardCurrency, 3, silver);
            Send(GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS, new Out().Str(""));
        }
    }
}
