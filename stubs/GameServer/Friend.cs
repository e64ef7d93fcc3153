// Stand-in for the game server's friends: friend, application and black lists between roles, stamina gifts and a day's takings.
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Friends, roles that asked to be friends, the black list.</summary>
        public List<Role> Friends = new List<Role>(), Applicants = new List<Role>(), Black = new List<Role>();
        /// <summary>Friends whose stamina waits to be taken; friends given stamina today.</summary>
        public HashSet<Role> GiftsFrom = new HashSet<Role>(), GaveTo = new HashSet<Role>();
        /// <summary>Stamina gifts the role may still take today.</summary>
        public int GiftsLeft = Session.GiftsADay;
    }

    public partial class Session
    {
        public const int GiftsADay = 10, MaxFriends = 50, GiftEnergy = 2, Recommended = 5;
        const int CurrencyStamina = 4;

        void FriendEntry(Out o, Role x)
        {
            o.Long(x.Uuid).Str(x.Name).Short(x.Level).Int(x.Prop(403)).Bool(role.GiftsFrom.Contains(x)).Bool(!role.GaveTo.Contains(x))
                .Bool(state.Online.Any(s => s.Role == x)).Int(state.Power(x)).Byte(x.Prop(418)).Str(state.GuildOf(x)?.Name ?? "")
                .Long(x.LastLoginTime).Int(x.TemplateId).Str("");
        }

        void SendFriendList(int type)
        {
            var list = type == 0 ? role.Friends : type == 1 ? role.Applicants
                : state.Accounts.Values.SelectMany(a => a.Roles).Where(x => x != role && !role.Friends.Contains(x) && !role.Black.Contains(x)
                    && !x.Applicants.Contains(role)).OrderByDescending(x => state.Online.Any(s => s.Role == x)).Take(Recommended).ToList();
            var o = new Out().Byte(type).Short(list.Count);
            foreach (var x in list) FriendEntry(o, x);
            var black = type == 0 ? role.Black : new List<Role>();
            o.Short(black.Count);
            foreach (var x in black) FriendEntry(o, x);
            Send(GC_FRIEND_LIST_RESULT, o.Int(role.GiftsLeft).Int(MaxFriends).Str(""));
        }

        /// <summary>Tells a role's online players that something waits on the friend panel.</summary>
        void FriendAlert(Role x)
        {
            foreach (var s in state.Online.Where(s => s.Role == x)) s.Send(GC_FRIEND_ALERT, new Out().Str(""));
        }

        /// <summary>0: friends and black list; 1: applications; 2: recommended roles (online first).</summary>
        [On(CG_FRIEND_LIST)]
        void FriendList(In r) => SendFriendList(r.Byte());

        /// <summary>Asks a role (by id, or by name when the id is 0) to be friends.</summary>
        [On(CG_INVITE_FRIEND)]
        void InviteFriend(In r)
        {
            long id = r.Long();
            string name = r.Str();
            var to = id != 0 ? state.FindRole(id) : state.Accounts.Values.SelectMany(a => a.Roles).FirstOrDefault(x => x.Name == name);
            string error = to == null ? "There is no such role." : to == role ? "You cannot add yourself."
                : role.Friends.Contains(to) ? "You are friends already." : to.Applicants.Contains(role) ? "You have asked already."
                : to.Black.Contains(role) || role.Black.Contains(to) ? "This role is on a black list."
                : role.Friends.Count >= MaxFriends ? "Your friend list is full." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            to.Applicants.Add(role);
            Send(GC_INVITE_FRIEND_RESULT, new Out().Long(to.Uuid).Str(to.Name).Str(""));
            FriendAlert(to);
        }

        /// <summary>Accepts (1) or refuses (2) an application; an accepted one makes both friends.</summary>
        [On(CG_HANDLE_INVITE_FRIEND)]
        void HandleInvite(In r)
        {
            var from = state.FindRole(r.Long());
            int op = r.Int();
            string error = from == null || !role.Applicants.Contains(from) ? "This role has not asked."
                : op == 1 && (role.Friends.Count >= MaxFriends || from.Friends.Count >= MaxFriends) ? "The friend list is full." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.Applicants.Remove(from);
            if (op == 1)
            {
                role.Friends.Add(from);
                from.Friends.Add(role);
                from.Applicants.Remove(role);
                FriendAlert(from);
            }
            state.SendMail(from, 1, op == 1 ? "Friend request accepted" : "Friend request declined", role.Name,
                role.Name + (op == 1 ? " accepted your friend request." : " declined your friend request."));
            SendFriendList(0);
        }

        [On(CG_DELETE_FRIEND)]
        void DeleteFriend(In r)
        {
            var x = state.FindRole(r.Long());
            if (x == null || !role.Friends.Contains(x))
            {
                Refuse("This role is not your friend.");
                return;
            }
            Unfriend(x);
            Send(GC_DELETE_FRIEND_INFO, new Out().Long(x.Uuid).Str(""));
        }

        void Unfriend(Role x)
        {
            role.Friends.Remove(x);
            x.Friends.Remove(role);
            role.GiftsFrom.Remove(x);
            x.GiftsFrom.Remove(role);
        }

        /// <summary>Puts a role on the black list (0; no longer a friend nor an applicant either way) or takes it off (1).</summary>
        [On(CG_ADD_BLACK_LIST)]
        void AddBlack(In r)
        {
            var x = state.FindRole(r.Long());
            byte op = r.Byte();
            string error = x == null || x == role ? "There is no such role."
                : op == 0 && role.Black.Contains(x) ? "This role is on your black list already."
                : op == 1 && !role.Black.Contains(x) ? "This role is not on your black list." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            if (op == 0)
            {
                Unfriend(x);
                role.Applicants.Remove(x);
                x.Applicants.Remove(role);
                role.Black.Add(x);
            }
            else role.Black.Remove(x);
            Send(GC_ADD_BLACK_LIST_RESULT, new Out().Long(x.Uuid).Byte(op).Str(""));
        }

        /// <summary>Gives a friend stamina, once a day each; the friend takes it from the gifts page.</summary>
        [On(CG_GIVE_ENERGY)]
        void GiveEnergy(In r)
        {
            var x = state.FindRole(r.Long());
            string error = x == null || !role.Friends.Contains(x) ? "This role is not your friend."
                : role.GaveTo.Contains(x) ? "You gave this friend stamina today." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.GaveTo.Add(x);
            x.GiftsFrom.Add(role);
            Send(GC_GIVE_ENERGY_RESULT, new Out().Long(x.Uuid).Str(""));
            FriendAlert(x);
        }

        /// <summary>Takes the stamina one friend gave (0) or all that waits (1), up to the day's gifts left.</summary>
        [On(CG_GET_ENERGY)]
        void GetEnergy(In r)
        {
            long id = r.Long();
            byte op = r.Byte();
            var from = role.GiftsFrom.Where(x => op == 1 || x.Uuid == id).Take(role.GiftsLeft).ToList();
            string error = role.GiftsLeft <= 0 ? "You cannot take more stamina today." : from.Count == 0 ? "There is no stamina to take."
                : role.Prop(404) >= role.Prop(405) ? "Your stamina is full." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            foreach (var x in from) role.GiftsFrom.Remove(x);
            role.GiftsLeft -= from.Count;
            Give(RewardCurrency, CurrencyStamina, GiftEnergy * from.Count);
            var o = new Out().Short(from.Count);
            foreach (var x in from) o.Long(x.Uuid);
            Send(GC_GET_ENERGY_RESULT, o.Int(role.GiftsLeft).Str(""));
        }
    }
}
