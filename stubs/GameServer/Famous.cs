// Stand-in for the game server's famous generals: the top roles of the server by power (rank type 1) or level (2),
// their signs and the likes they get; each like pays the liker silver, a few times a day.
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        public string FamousSign = "";
        /// <summary>Likes this role got, and likes it gave today.</summary>
        public int FamousLikes, FamousLiked;
    }

    public partial class State
    {
        /// <summary>Every role of the server, best first by power (rank type 1) or by level (2).</summary>
        public List<Role> FamousBoard(int rankType) => Accounts.Values.SelectMany(a => a.Roles)
            .OrderByDescending(x => rankType == 1 ? Power(x) : x.Level).ThenBy(x => x.CreateTime).ToList();
    }

    public partial class Session
    {
        // Likes a role may give a day, and the silver each pays.
        const int FamousLikesADay = 2, FamousLikeSilver = 200;

        int FamousLikesLeft => FamousLikesADay - role.FamousLiked;

        /// <summary>The likes left, then the first five of the board with their value, likes and sign.</summary>
        [On(CG_FAMOUS)]
        void Famous(In r)
        {
            int rankType = r.Int();
            var top = state.FamousBoard(rankType).Take(5).ToList();
            var o = new Out().Int(FamousLikesLeft).Int(rankType).Short(top.Count);
            foreach (var x in top)
            {
                o.Long(x.Uuid).Str(x.Name).Int(x.TemplateId).Int(x.Props.GetValueOrDefault(418)).Int(rankType == 1 ? state.Power(x) : x.Level)
                    .Int(x.FamousLikes).Str(x.FamousSign).Str("");
            }
            Send(GC_FAMOUS, o.Str(""));
        }

        [On(CG_FAMOUS_RANK)]
        void FamousRank(In r)
        {
            int rankType = r.Int();
            var board = state.FamousBoard(rankType).Take(50).ToList();
            var o = new Out().Int(rankType).Short(board.Count);
            foreach (var x in board)
            {
                o.Long(x.Uuid).Str(x.Name).Int(x.Props.GetValueOrDefault(447)).Int(x.Props.GetValueOrDefault(418)).Int(x.Level).Int(state.Power(x))
                    .Str("").Int(x.TemplateId).Str("");
            }
            Send(GC_FAMOUS_RANK, o.Str(""));
        }

        /// <summary>A like for another role while likes are left today; it pays the liker silver.</summary>
        [On(CG_FAMOUS_ZAN)]
        void FamousLike(In r)
        {
            var liked = state.FindRole(r.Long());
            string error = liked == null ? "No such role." : liked == role ? "You cannot like yourself."
                : FamousLikesLeft <= 0 ? "No likes left today." : null;
            if (error != null)
            {
                Send(GC_FAILED_MSG, new Out().Str(error).Str(""));
                return;
            }
            role.FamousLiked++;
            liked.FamousLikes++;
            GiveCurrency(3, FamousLikeSilver);
            Send(GC_FAMOUS_ZAN_SUCC, new Out().Long(liked.Uuid).Int(FamousLikesLeft).Int(FamousLikeSilver).Str(""));
        }

        /// <summary>An empty sign is refused (the dialog stays open for another try).</summary>
        [On(CG_FAMOUS_MODIFY_SIGN)]
        void FamousSign(In r)
        {
            string sign = r.Str().Trim();
            if (sign == "")
            {
                Send(GC_FAILED_MSG, new Out().Str("Please enter a sign.").Str(""));
                return;
            }
            role.FamousSign = sign;
            Send(GC_FAMOUS_MODIFY_SIGN_SUCC, new Out().Str(sign));
        }
    }
}
