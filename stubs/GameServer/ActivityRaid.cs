// Stand-in for the game server's activity raids (daily raids): the tries left and bought today, the activity list, a
// daily raid's fight (damage or rounds decide the drop) and bought tries.
using System;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Activity-raid tries used and bought on ActivityDay.</summary>
        public int ActivityUsed, ActivityBought;
        public DateTime ActivityDay = DateTime.UtcNow.Date;
    }

    public partial class Session
    {
        /// <summary>Tries a day before buying (the client shows the count the server gives).</summary>
        public const int ActivityFreeTimes = 3;

        int ActivityRestTimes()
        {
            if (role.ActivityDay != DateTime.UtcNow.Date)
            {
                role.ActivityDay = DateTime.UtcNow.Date;
                role.ActivityUsed = role.ActivityBought = 0;
            }
            return ActivityFreeTimes + role.ActivityBought - role.ActivityUsed;
        }
    }
}
