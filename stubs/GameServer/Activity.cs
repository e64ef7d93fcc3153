// Stand-in for the game server's activities: the running activity groups of the activity window, their targets
// (reached from the role's state), receiving a reached target's reward (Reward.json), first recharge and gift codes.
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Targets whose reward was received: (activity id, target id).</summary>
        public HashSet<(int, int)> ReceivedDests = new HashSet<(int, int)>();
    }

    public partial class Session
    {
        /// <summary>A target: its condition (ConditionType: 2 player level, 24 power) and the count it asks, its reward row.</summary>
        record Dest(int Id, short Type, string Desc, long Req, int RewardId);

        /// <summary>A running activity group (id 8 first recharge; other ids are common target pages), lasting a week
        /// from the role's creation and its rewards a day longer.</summary>
        record Group(int Id, int Icon, string Title, string Brief, Dest[] Dests);

        /// <summary>The server's running activities (its own configuration, as a live server keeps them).</summary>
        static readonly Group[] Groups =
        {
            new Group(8, 900019, "First recharge", "Charge any amount once to receive the first-recharge gift.", new Dest[0]),
            new Group(11, 900021, "Level rewards", "Reach a level to receive its reward.", new[]
            {
                new Dest(1, 2, "Reach level 2", 2, 2),
                new Dest(2, 2, "Reach level 10", 10, 5),
            }),
            new Group(12, 900006, "Power rewards", "Raise your team's power to receive its reward.", new[]
            {
                new Dest(1, 24, "Team power 100", 100, 3),
                new Dest(2, 24, "Team power 100000", 100000, 1),
            }),
        };

        long GroupEnd => role.CreateTime + 7L * 24 * 3600 * 1000;

        long DestGot(Dest d) => d.Type == 2 ? role.Level : d.Type == 24 ? state.Power(role) : 0;

        /// <summary>0 running (not reached), 1 reached and not received, 2 received.</summary>
        short DestStatus(int group, Dest d) => (short)(role.ReceivedDests.Contains((group, d.Id)) ? 2 : DestGot(d) >= d.Req ? 1 : 0);

        [On(CG_ALLACTIVITY_GROUPS)]
        void AllActivityGroups(In r)
        {
            var o = new Out().Short(Groups.Length);
            foreach (var g in Groups)
                o.Int(g.Id).Int(g.Icon).Str(g.Title).Str(g.Brief).Long(GroupEnd).Long(GroupEnd + 24L * 3600 * 1000)
                    .Int(g.Dests.Count(d => DestStatus(g.Id, d) == 1)).Str("");
            Send(GC_ALLACTIVITY_GROUPS, o.Str(""));
        }

        [On(CG_ACTIVITY_GROUPS)]
        void ActivityGroup(In r)
        {
            int id = r.Int();
            var dests = Groups.FirstOrDefault(g => g.Id == id)?.Dests ?? new Dest[0];
            var o = new Out().Int(id).Short(dests.Length);
            foreach (var d in dests)
                o.Int(d.Id).Int(id).Short(DestStatus(id, d)).Int(d.RewardId).Short(1)
                    .Short(d.Type).Str(d.Desc).Long(d.Req).Long(DestGot(d)).Int(0).Str("").Str("");
            Send(GC_ACTIVITY_GROUPS, o.Str(""));
        }

        /// <summary>Receives a reached target's reward (the choice-th of a choose-one row); refused when not reached or received.</summary>
        [On(CG_ACTIVITYL_RECEIVE)]
        void ActivityReceive(In r)
        {
            int id = r.Int(), destId = r.Int();
            short choice = r.Short();
            var d = Groups.FirstOrDefault(g => g.Id == id)?.Dests.FirstOrDefault(x => x.Id == destId);
            short status = d == null ? (short)0 : DestStatus(id, d);
            if (status != 1)
            {
                Refuse(d == null ? "No such activity target." : status == 2 ? "This reward was already received." : "This target is not reached yet.");
                return;
            }
            role.ReceivedDests.Add((id, destId));
            GiveReward(d.RewardId, choice);
            Send(GC_ACTIVITYL_UPDATE, new Out().Int(id).Int(destId).Int((int)DestGot(d)).Short(2).Str(""));
        }
    }
}
