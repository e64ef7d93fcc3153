// Stand-in for the game server's limited resource-double activities (ResDoubleType 1 arena, 2 unique, 3 missions,
// 4 rebels, 5 world): the ones it runs (GAMESERVER_RES_DOUBLE, e.g. "1,3"; none by default) are pushed when the role enters the game
// (GC_ALLACTIVITY_LIMIT); the activity window lists them (pages 108-112) and the mission window marks its double. While a
// kind runs, its answer pays twice what its result window marks "x 2": a won stage's drops (Mission.cs StageWon), the
// arena's honour (Arena.cs), the trial's prestige (Unique.cs), the rebels' feats (PanJun.cs). The world's (5) page leads
// to the same stage map as the missions' and no window marks it, so nothing pays it twice.
using System;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class State
    {
        /// <summary>The resource-double activities the server runs (read each time, so a run or a test can set them).</summary>
        public int[] ResDoubles => (Environment.GetEnvironmentVariable("GAMESERVER_RES_DOUBLE") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(int.Parse).Where(t => t >= 1 && t <= 5).ToArray();
    }

    public partial class Session
    {
        /// <summary>Each kind's name in the server's own configuration (no client table has them).</summary>
        static readonly string[] ResDoubleNames = { "", "arena", "unique", "mission", "rebel", "world" };

        /// <summary>What the activity pages push when the role enters the game: the resource doubles and the rating link.</summary>
        void SendActivityPushes()
        {
            SendResDoubles();
            SendOutlink();
        }

        /// <summary>The end of the role's resource doubles: a week from its creation.</summary>
        long ResDoubleEnd => role.CreateTime + 7L * 24 * 3600 * 1000;

        /// <summary>Whether a resource double of the kind runs for the role.</summary>
        bool ResDoubling(int type) => state.ResDoubles.Contains(type) && Now < ResDoubleEnd;

        /// <summary>A count the kind's running double pays twice; the client is told (GC_RAID_DOUBLE), so the coming result
        /// window shows it as "half x 2".</summary>
        int ResDoubled(int type, int count)
        {
            if (!ResDoubling(type)) return count;
            Send(GC_RAID_DOUBLE, new Out().Str(""));
            return count * 2;
        }

        /// <summary>The running resource-double activities, each for a week from the role's creation.</summary>
        void SendResDoubles()
        {
            var types = state.ResDoubles;
            var o = new Out().Short(types.Length);
            foreach (int t in types)
                o.Int(t).Int(900021).Str(ResDoubleNames[t]).Str("Double " + ResDoubleNames[t] + " rewards")
                    .Str("The " + ResDoubleNames[t] + " gives double resources until this activity ends.").Long(ResDoubleEnd).Str("");
            Send(GC_ALLACTIVITY_LIMIT, o.Str(""));
        }
    }
}
