// Stand-in for the game server's guild part: guilds shared by every role (members and their ranks, applicants,
// contribution, building levels, the dynamic log), seeded from the client's Guild table, and the answers to the
// guild messages of the list, creation, joining, the guild scene, management, donation, worship and skills.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>A guild member; Rank is GuildRankLevel (1 leader, 2 deputy, ... 5 member).</summary>
    public partial class GuildMember
    {
        public Role Role;
        public int Rank = 5;
        /// <summary>Contribution given to this guild, the last donation (construction id, amount) and its time.</summary>
        public int Contrib, ContribType, ContribNumber;
        public long JoinTime, LastContribTime;
    }

    /// <summary>One line of the guild's dynamic: a RecordType and its text parameters.</summary>
    public partial class GuildRecord
    {
        public int Type;
        public long Time;
        public List<string> Params;
    }

    public partial class Guild
    {
        public long Uuid;
        public string Name, Manifesto = "", Announcement = "", Password = "";
        public int FlagId = 1, Contrib, WeekContrib;
        public readonly List<GuildMember> Members = new List<GuildMember>();
        /// <summary>Roles that asked to join, with the time they asked.</summary>
        public readonly Dictionary<Role, long> Applicants = new Dictionary<Role, long>();
        /// <summary>Building id (FactionBuildingType 1..6) to level; every building starts at level 1.</summary>
        public readonly Dictionary<int, int> Buildings = new Dictionary<int, int>();
        public readonly List<GuildRecord> Records = new List<GuildRecord>();
        public GuildMember Leader => Members.First(m => m.Rank == 1);
        public GuildMember Member(Role r) => Members.FirstOrDefault(m => m.Role == r);
        public int Level => Buildings[1];
    }

    public partial class Role
    {
        public int Prop(int key) => Props.TryGetValue(key, out int v) ? v : 0;
        /// <summary>The name of the role's guild (string property 506), empty outside a guild.</summary>
        public string GuildName = "";
    }

    public partial class State
    {
        public readonly List<Guild> Guilds = new List<Guild>();
        JsonElement guildRoot;
        public JsonElement GuildTable => guildRoot.ValueKind == JsonValueKind.Undefined
            ? guildRoot = JsonDocument.Parse(File.ReadAllText(Path.Combine(Program.ResourcesDir, "Data", "Templates", "Guild.json"))).RootElement
            : guildRoot;
        /// <summary>A GuildTemplate field (CreateGuildNeedLevel, Glod, Silver, ...).</summary>
        public int GuildConst(string name) => GuildTable.GetProperty("GuildTemplate").GetProperty(name).GetInt32();
        public IEnumerable<JsonElement> GuildRows(string table) => GuildTable.GetProperty(table).EnumerateObject().Select(p => p.Value);

        /// <summary>Runs on a server started with GAMESERVER_START_PROPS="408=10,409=1000" (property=value, comma
        /// separated): new roles start with those values, so a player run reaches what a level or a purse gates.</summary>
        public void StartProps(Role r)
        {
            foreach (var pair in (Environment.GetEnvironmentVariable("GAMESERVER_START_PROPS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=');
                r.Props[int.Parse(kv[0])] = int.Parse(kv[1]);
            }
        }

        public Guild GuildOf(Role r) => Guilds.FirstOrDefault(g => g.Member(r) != null);

        /// <summary>The contribution a building needs to leave its level (GuildBuildingLevelUpTemplates); 0 at the top.</summary>
        public int LevelUpNeed(int building, int level) => GuildRows("GuildBuildingLevelUpTemplates")
            .Where(t => t.GetProperty("BuildingId").GetInt32() == building && t.GetProperty("BuildingLevel").GetInt32() == level)
            .Select(t => t.GetProperty("BuildingLevelUpNeedContrib").GetInt32()).FirstOrDefault();

        /// <summary>The hall's first effect parameter at its level is the member capacity.</summary>
        public int Capacity(Guild g) => GuildRows("GuildBuildingLevelUpTemplates")
            .Where(t => t.GetProperty("BuildingId").GetInt32() == 1 && t.GetProperty("BuildingLevel").GetInt32() == g.Level)
            .Select(t => int.Parse(t.GetProperty("BuildingEffect").GetProperty("Param1st").GetString())).FirstOrDefault();

        public void Record(Guild g, int type, params object[] args) =>
            g.Records.Add(new GuildRecord { Type = type, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Params = args.Select(a => a.ToString()).ToList() });
    }

    public partial class Session
    {
        Guild MyGuild => state.GuildOf(role);

        /// <summary>Sends a role's numeric properties to its link, when it is online.</summary>
        void GuildProps(Role r, params int[] keys)
        {
            var o = new Out().Short(1).Long(r.Uuid).Short(keys.Length);
            foreach (int k in keys) o.Int(k).Int(r.Prop(k)).Str("");
            foreach (var s in state.Online.Where(s => s.Role == r)) s.Send(GC_PROPERTY_CHANGED_NUMBER, o);
        }

        /// <summary>The guild name (string property 506) of a role, to its link.</summary>
        void GuildNameProp(Role r)
        {
            foreach (var s in state.Online.Where(s => s.Role == r))
                s.Send(GC_PROPERTY_CHANGED_STRING, new Out().Short(1).Long(r.Uuid).Short(1).Int(506).Str(r.GuildName).Str("").Str(""));
        }

        /// <summary>Member state (property 454): 1 in a guild, 2 waiting for an answer, 0 neither.</summary>
        void SetGuildState(Role r)
        {
            var g = state.GuildOf(r);
            r.Props[454] = g != null ? 1 : state.Guilds.Any(x => x.Applicants.ContainsKey(r)) ? 2 : 0;
            r.GuildName = g?.Name ?? "";
            GuildProps(r, 454);
            GuildNameProp(r);
        }

        void GuildFail(string text) => Send(GC_FAILED_MSG, new Out().Str(text).Str(""));

        /// <summary>Gold is spent from the given gold (409) first, then the charged gold (410).</summary>
        bool PayGold(int amount)
        {
            if (role.Prop(409) + role.Prop(410) < amount) return false;
            int given = Math.Min(role.Prop(409), amount);
            role.Props[409] = role.Prop(409) - given;
            role.Props[410] = role.Prop(410) - (amount - given);
            GuildProps(role, 409, 410);
            return true;
        }

        /// <summary>Pays a currency (CurrencyRewardType: 1/2 gold, 3 silver).</summary>
        bool PayCurrency(int type, int amount)
        {
            if (type != 3) return PayGold(amount);
            if (role.Prop(412) < amount) return false;
            role.Props[412] -= amount;
            GuildProps(role, 412);
            return true;
        }

        Out GuildSummary(Out o, Guild g, string extra) =>
            o.Long(g.Uuid).Int(state.Guilds.IndexOf(g) + 1).Str(g.Name).Short(g.Level).Int(g.Contrib).Str(g.Leader.Role.Name)
             .Short(g.Members.Count).Short(state.Capacity(g)).Str(g.Manifesto).Long(g.Members.Sum(m => (long)state.Power(m.Role)))
             .Int(g.Leader.Role.Level).Int(g.FlagId).Str(extra);

        [On(CG_OPEN_GUILD_PANEL)]
        void OpenGuildPanel(In r)
        {
            var o = new Out().Bool(MyGuild != null).Short(state.Guilds.Count);
            foreach (var g in state.Guilds) GuildSummary(o, g, "{\"s\":" + (g.Applicants.ContainsKey(role) ? "true" : "false") + "}");
            Send(GC_OPEN_GUILD_PANEL, o.Str(""));
        }

        /// <summary>The guild, the role's contribution and rank, the buildings and the switches the scene reads.</summary>
        void SendGuildInformation(Role to)
        {
            var g = state.GuildOf(to);
            if (g == null) return;
            var me = g.Member(to);
            var o = GuildSummary(new Out().Str(g.Announcement), g, "").Int(me.Contrib).Int(me.Rank).Short(g.Buildings.Count);
            foreach (var b in g.Buildings) o.Short(b.Key).Short(b.Value).Str("");
            string flags = "{\"g\":" + (g.Level >= state.GuildConst("GranaryOpenNeedLevel") ? "true" : "false")
                + ",\"gs\":" + (me.Rank <= 2 ? "true" : "false") + ",\"gb\":false,\"gc\":" + g.WeekContrib + "}";
            foreach (var s in state.Online.Where(s => s.Role == to)) s.Send(GC_GUILD_INFORMATION, o.Str(flags));
        }

        [On(CG_GUILD_INFORMATION)]
        void GuildInformation(In r)
        {
            if (MyGuild == null) GuildFail("You are not in a guild.");
            else SendGuildInformation(role);
        }

        [On(CG_GUILD_MEMBER_LIST)]
        void GuildMemberList(In r)
        {
            var g = MyGuild;
            if (g == null) { GuildFail("You are not in a guild."); return; }
            var ranked = g.Members.OrderByDescending(m => m.Contrib).ToList();
            var o = new Out().Short(g.Members.Count);
            foreach (var m in g.Members)
            {
                bool online = state.Online.Any(s => s.Role == m.Role);
                o.Long(m.Role.Uuid).Str(m.Role.Name).Short(m.Role.Level).Int(m.Role.TemplateId).Int(m.Role.TemplateId).Str(g.Name)
                 .Int(m.Contrib).Int(m.Rank).Int(ranked.IndexOf(m) + 1).Bool(online).Long(state.Power(m.Role))
                 .Str(online ? "" : m.Role.LastLoginTime.ToString()).Int(m.ContribType).Int(m.ContribNumber).Long(m.LastContribTime).Str("");
            }
            Send(GC_GUILD_MEMBER_LIST, o.Str(""));
        }

        [On(CG_GUILD_CREATE)]
        void GuildCreate(In r)
        {
            string name = r.Str().Trim();
            byte type = r.Byte();
            int cost = type == 1 ? state.GuildConst("Glod") : state.GuildConst("Silver");
            string error = MyGuild != null ? "You are already in a guild."
                : name == "" ? "Please enter a guild name."
                : state.Guilds.Any(g => g.Name == name) ? "This guild name is already taken."
                : role.Level < state.GuildConst("CreateGuildNeedLevel") ? "Your level is too low to create a guild."
                : !PayCurrency(type == 1 ? 2 : 3, cost) ? (type == 1 ? "Not enough gold." : "Not enough silver.") : null;
            if (error != null)
            {
                Send(GC_GUILD_CREATE, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            var guild = new Guild { Uuid = state.NewId(), Name = name };
            foreach (var b in state.GuildRows("GuildBuildingConfigTemplates").Select((t, i) => i + 1)) guild.Buildings[b] = 1;
            guild.Members.Add(new GuildMember { Role = role, Rank = 1, JoinTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
            state.Guilds.Add(guild);
            // A new guild ends every application of its founder.
            foreach (var g in state.Guilds) g.Applicants.Remove(role);
            SetGuildState(role);
            Send(GC_GUILD_CREATE, new Out().Byte(1).Str("").Str(""));
        }

        /// <summary>A request to join a guild from the list; the answer names the guild ("i").</summary>
        [On(CG_GUILD_JOIN)]
        void GuildJoin(In r)
        {
            long id = r.Long();
            var g = state.Guilds.FirstOrDefault(x => x.Uuid == id);
            string error = MyGuild != null ? "You are already in a guild." : g == null ? "No such guild."
                : g.Applicants.ContainsKey(role) ? "You have already asked to join this guild."
                : g.Members.Count >= state.Capacity(g) ? "This guild is full." : null;
            if (error == null)
            {
                g.Applicants[role] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                SetGuildState(role);
            }
            Send(GC_GUILD_JOIN, new Out().Byte(error == null ? 1 : 0).Str(error ?? "").Str("{\"i\":" + id + "}"));
        }

        [On(CG_GUILD_CANCEL_JOIN)]
        void GuildCancelJoin(In r)
        {
            long id = r.Long();
            var g = state.Guilds.FirstOrDefault(x => x.Uuid == id);
            bool ok = g != null && g.Applicants.Remove(role);
            if (!ok) GuildFail("You have not asked to join this guild.");
            else SetGuildState(role);
            Send(GC_GUILD_CANCEL_JOIN, new Out().Byte(ok ? 1 : 0).Str("{\"i\":" + id + "}"));
        }
    }
}
