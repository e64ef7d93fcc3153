// Stand-in for the game server's message handlers: answers each CG message of the login → home flow with the GC messages the client's decoders read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Game.Net;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>Marks a Session method (void M(In r)) as the answer to a CG message; each module's answers
    /// stand in their own file, stubs/GameServer/&lt;Module&gt;.cs, as a part of this class.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class OnAttribute : Attribute
    {
        public readonly int Id;
        public OnAttribute(int id) { Id = id; }
    }

    /// <summary>One client link: who is logged in and which role is playing.</summary>
    public partial class Session
    {
        static readonly Dictionary<int, System.Reflection.MethodInfo> answers = typeof(Session)
            .GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
            .SelectMany(m => m.GetCustomAttributes(typeof(OnAttribute), false).Select(a => (((OnAttribute)a).Id, m)))
            .GroupBy(x => x.Id)
            .ToDictionary(g => g.Key, g => g.Count() == 1 ? g.First().m
                : throw new InvalidOperationException("message " + g.Key + " has two answers: " + string.Join(", ", g.Select(x => x.m.Name))));

        readonly Stream stream;
        readonly State state;
        Account account;
        Role role;
        public Stream Stream => stream;
        /// <summary>The role playing on this link (null before a role is entered).</summary>
        public Role Role => role;

        public Session(Stream stream, State state)
        {
            this.stream = stream;
            this.state = state;
        }

        /// <summary>The game's failure message (shown as a bubble).</summary>
        void Refuse(string text) => Send(GC_FAILED_MSG, new Out().Str(text).Str(""));

        /// <summary>Now in unix milliseconds, as the client's times are.</summary>
        static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        void Send(int id, Out body)
        {
            var frame = new ByteArray(body.B.Length() + 4);
            frame.WriteShort(body.B.Length() + 4);
            frame.WriteShort(id);
            frame.WriteBytes(body.B.GetBytes());
            stream.Write(frame.GetBytes());
            if (id != GC_PING) Console.WriteLine("  -> " + id);
        }

        public void Handle(int id, ByteArray body)
        {
            if (id != CG_PING) Console.WriteLine("<- " + id + " (" + body.Length() + " bytes)");
            var r = new In(body);
            lock (state)
            {
                switch (id)
                {
                    case CG_HANDSHAKE: Send(GC_HANDSHAKE, new Out()); break;
                    case CG_PING: Send(GC_PING, new Out().Int(r.Int())); break;
                    case CG_PLAYER_LOGIN:
                    case CG_PLAYER_LOGIN_V2: Login(r); break;
                    case CG_LOGIN_GET_NAME: Send(GC_LOGIN_GET_NAME, new Out().Str(state.RandomName(r.Byte())).Str("")); break;
                    case CG_CREATE_ROLE: CreateRole(r.Byte(), r.Str()); break;
                    case CG_ROLE_ENTER: EnterRole(r.Long()); break;
                    case CG_ENTER_GAME:
                        if (role != null) Send(GC_ENTER_GAME, new Out().Str(""));
                        if (role != null) SendGuide();
                        if (role != null) SendBossActivity();
                        if (role != null) SendConsumeActivities();
                        if (role != null) SendActivityPushes();
                        if (role != null) ScrollNotices();
                        break;
                    case CG_RECONNECTION: Reconnect(r.Long(), r.Str()); break;
                    case CG_REPORT_DEVICE:
                    case CG_IOS_PUSH_TOKEN: break;
                    default:
                        if (role != null && answers.TryGetValue(id, out var answer))
                        {
                            try { answer.Invoke(this, new object[] { r }); }
                            catch (System.Reflection.TargetInvocationException e) { Console.WriteLine("   failed: " + e.InnerException); }
                        }
                        else Console.WriteLine("   (not handled yet)");
                        break;
                }
            }
        }

        /// <summary>A new account name is registered with the password given; a known one must match it. A token the
        /// publisher SDK's sign-in got from the HTTP part (as the cookie, or as the password of its account) names its account.</summary>
        void Login(In r)
        {
            string name = r.Str(), password = r.Str(), cookie = r.Str();
            bool cookieLogin = r.Bool();
            if (cookieLogin && !state.SdkTokens.TryGetValue(cookie, out name))
            {
                Send(GC_LOGIN_FAILED, new Out().Str("The sign-in has expired; please sign in again.").Str(""));
                return;
            }
            if (state.SdkTokens.TryGetValue(cookieLogin ? cookie : password, out var signedIn) && signedIn == name)
            {
                password = state.Accounts[name].Password;
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                Send(GC_LOGIN_FAILED, new Out().Str("Please enter an account name.").Str(""));
                return;
            }
            if (!state.Accounts.TryGetValue(name, out var acc))
            {
                state.Accounts[name] = acc = new Account { Name = name, Password = password };
            }
            else if (acc.Password != password)
            {
                Send(GC_LOGIN_FAILED, new Out().Str("Wrong account name or password.").Str(""));
                return;
            }
            account = acc;
            Send(GC_LOGIN_SUCCESS, new Out().Str(""));
            var list = new Out().Short(acc.Roles.Count);
            foreach (var x in acc.Roles)
            {
                list.Long(x.LastLoginTime).Long(x.Uuid).Str(x.Name).Short(x.Level).Int(x.TemplateId).Str("");
            }
            Send(GC_ROLE_LIST, list.Int(0).Str(""));
        }

        /// <summary>Refusals go out as GC_FAILED_MSG (shown as a bubble) and a false GC_CREATE_ROLE_RESULT
        /// (which closes the loading screen); a new role is entered at once, as the client sends nothing more.</summary>
        void CreateRole(byte sex, string name)
        {
            name = name.Trim();
            string error = account == null ? "Please log in first." : name == "" ? "Please enter a role name."
                : account.Roles.Count > 0 ? "This account already has a role." : state.NameTaken(name) ? "This name is already taken." : null;
            if (error != null)
            {
                Send(GC_FAILED_MSG, new Out().Str(error).Str(""));
                Send(GC_CREATE_ROLE_RESULT, new Out().Bool(false).Str(""));
                return;
            }
            var created = state.CreateRole(account, sex, name);
            Send(GC_CREATE_ROLE_RESULT, new Out().Bool(true).Str(""));
            EnterRole(created.Uuid);
        }

        /// <summary>The role's data, then GC_CHARACTER_DETAIL_INFO, after which the client sends CG_ENTER_GAME.</summary>
        void EnterRole(long uuid)
        {
            var found = account?.Roles.FirstOrDefault(x => x.Uuid == uuid);
            if (found == null)
            {
                Send(GC_FAILED_MSG, new Out().Str("No such role.").Str(""));
                return;
            }
            role = found;
            role.LastLoginTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            role.Token = Guid.NewGuid().ToString("N");
            SendRoleData();
            Send(GC_CHARACTER_DETAIL_INFO, new Out().Long(role.Uuid).Str(role.Name).Int(role.TemplateId).Long(role.LastLoginTime).Str("")
                .Str("{\"T\":\"" + role.Token + "\",\"UID\":\"" + account.Name + "\"}"));
        }

        void SendRoleData()
        {
            var nums = new Out().Short(1).Long(role.Uuid).Short(role.Props.Count);
            foreach (var p in role.Props) nums.Int(p.Key).Int(p.Value).Str("");
            Send(GC_PROPERTY_CHANGED_NUMBER, nums.Str(""));
            Send(GC_PROPERTY_CHANGED_STRING, new Out().Short(1).Long(role.Uuid).Short(2)
                .Int(501).Str(role.CreateTime.ToString()).Str("").Int(502).Str(role.Name).Str("").Str(""));
            var funcs = state.OpenFuncs(role);
            var f = new Out().Short(funcs.Count);
            foreach (var x in funcs) f.Short(x);
            Send(GC_OPEN_FUNC_LIST, f.Str(""));

            var heroes = new Out().Short(role.Heroes.Count);
            foreach (var h in role.Heroes) WriteHero(heroes, h);
            Send(GC_HEROS, HeroSpirits(heroes).Str(""));

            // Bags 1 items, 2 equipment, 3 treasures, 5 fashions.
            foreach (byte bag in new byte[] { 1, 2, 3, 5 })
            {
                var items = role.Items.Where(i => i.BagId == bag).ToList();
                var o = new Out().Byte(bag).Short(items.Count);
                foreach (var it in items) ItemRecord(o, it);
                Send(GC_BAG_UPDATE, o.Str(""));
            }
            SendAwakeItems();
            Prizes(null);
            SendEquipment();
            SendBuffs();
        }

        /// <summary>A reconnect names the role and the token handed out with GC_CHARACTER_DETAIL_INFO.</summary>
        void Reconnect(long uuid, string token)
        {
            var found = state.FindRole(uuid);
            if (found == null || found.Token != token)
            {
                Send(GC_RECONNECTION_FAILURE, new Out().Str(""));
                return;
            }
            account = state.Accounts.Values.First(a => a.Roles.Contains(found));
            role = found;
            Send(GC_RECONNECTION_SUCCESS, new Out().Str(""));
        }
    }
}
