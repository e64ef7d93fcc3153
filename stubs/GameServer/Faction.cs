// Stand-in for the game server's guild part: guilds shared by every role (members and their ranks, applicants,
// contribution, building levels, the dynamic log), seeded from the client's Guild table, and the answers to the
// guild messages of the list, creation, joining, the guild scene, management, donation, worship and skills.
using System;
using System.Collections.Generic;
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
        /// <summary>Skill id to the level the guild researched (1 to start).</summary>
        public readonly Dictionary<int, int> Skills = new Dictionary<int, int>();
        public GuildMember Leader => Members.First(m => m.Rank == 1);
        public GuildMember Member(Role r) => Members.FirstOrDefault(m => m.Role == r);
        public int Level => Buildings[1];
    }

    public partial class Role
    {
        public int Prop(int key) => Props.TryGetValue(key, out int v) ? v : 0;
        /// <summary>Worships today (by contribution, by gold) and when the last one was (ms).</summary>
        public int WorshipsByContrib, WorshipsByGold;
        public long LastWorship;
        /// <summary>Guild skill id to the level the role learned (1 to start).</summary>
        public Dictionary<int, int> GuildSkills = new Dictionary<int, int>();
        /// <summary>The name of the role's guild (string property 506), empty outside a guild.</summary>
        public string GuildName = "";
        /// <summary>Until when (ms) the role may not ask to join or create a guild, after it quit one.</summary>
        public long GuildCooldownUntil;
    }

    public partial class State
    {
        public readonly List<Guild> Guilds = new List<Guild>();
        /// <summary>A GuildTemplate field (CreateGuildNeedLevel, Glod, Silver, ...).</summary>
        public int GuildConst(string name) => Table("Guild").GetProperty("GuildTemplate").GetProperty(name).GetInt32();
        public IEnumerable<JsonElement> GuildRows(string table) => GuildTable(table).Select(p => p.Value);

        /// <summary>A building's level-up row at a level (GuildBuildingLevelUpTemplates), or null.</summary>
        public JsonElement? BuildingRow(int building, int level) => GuildRows("GuildBuildingLevelUpTemplates")
            .Where(t => t.GetProperty("BuildingId").GetInt32() == building && t.GetProperty("BuildingLevel").GetInt32() == level)
            .Select(t => (JsonElement?)t).FirstOrDefault();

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

        /// <summary>The construction new guilds start with: 0, or GAMESERVER_START_GUILD_CONTRIB on a server started with it,
        /// so a player run reaches what construction pays for (building levels, skill research).</summary>
        public int StartGuildContrib => int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_START_GUILD_CONTRIB"), out int c) ? c : 0;

        /// <summary>Days a leader must be away before the members may impeach: 7, or GAMESERVER_IMPEACH_DAYS on a server
        /// started with it (0: a leader who is offline), so a player run reaches the impeachment.</summary>
        public int ImpeachAbsentDays => int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_IMPEACH_DAYS"), out int d) ? d : 7;

        public Guild GuildOf(Role r) => Guilds.FirstOrDefault(g => g.Member(r) != null);

        /// <summary>A building's effect parameter at its level (BuildingEffect Param1st or Param2st), 0 when none.</summary>
        public int BuildingEffect(Guild g, int building, string param) =>
            BuildingRow(building, g.Buildings[building]) is JsonElement row ? int.Parse(row.GetProperty("BuildingEffect").GetProperty(param).GetString()) : 0;

        /// <summary>The hall's first effect parameter is the member capacity.</summary>
        public int Capacity(Guild g) => BuildingEffect(g, 1, "Param1st");

        /// <summary>A new guild led by its founder, every building (GuildBuildingConfigTemplates) at level 1; the
        /// founder's applications end.</summary>
        public Guild NewGuild(string name, Role leader)
        {
            var guild = new Guild { Uuid = NewId(), Name = name, Contrib = StartGuildContrib };
            foreach (var b in GuildTable("GuildBuildingConfigTemplates")) guild.Buildings[int.Parse(b.Name)] = StartBuildingLevel;
            guild.Members.Add(new GuildMember { Role = leader, Rank = 1, JoinTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
            foreach (var g in Guilds) g.Applicants.Remove(leader);
            Guilds.Add(guild);
            return guild;
        }

        /// <summary>A role joins a guild as a member; its applications end.</summary>
        public GuildMember Join(Guild g, Role r)
        {
            foreach (var x in Guilds) x.Applicants.Remove(r);
            var m = new GuildMember { Role = r, JoinTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            g.Members.Add(m);
            return m;
        }

        JsonElement.ObjectEnumerator GuildTable(string table) => Table("Guild").GetProperty(table).EnumerateObject();

        public void Record(Guild g, int type, params object[] args) =>
            g.Records.Add(new GuildRecord { Type = type, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Params = args.Select(a => a.ToString()).ToList() });
    }

    public partial class Session
    {
        Guild MyGuild => state.GuildOf(role);

        /// <summary>Sends a role's numeric properties to its link, when it is online.</summary>
        void GuildProps(Role r, params int[] keys)
        {
            foreach (var s in state.Online.Where(s => s.Role == r)) s.SendProps(keys);
        }

        /// <summary>The guild name (string property 506) of a role, to its link.</summary>
        void GuildNameProp(Role r)
        {
            foreach (var s in state.Online.Where(s => s.Role == r))
                s.Send(GC_PROPERTY_CHANGED_STRING, new Out().Short(1).Long(r.Uuid).Short(1).Int(506).Str(r.GuildName).Str("").Str(""));
        }

        /// <summary>Member state (property 454): 1 in a guild, 2 waiting for an answer, 0 neither.</summary>
        public void SetGuildState(Role r)
        {
            var g = state.GuildOf(r);
            r.Props[454] = g != null ? 1 : state.Guilds.Any(x => x.Applicants.ContainsKey(r)) ? 2 : 0;
            r.GuildName = g?.Name ?? "";
            GuildProps(r, 454);
            GuildNameProp(r);
        }

        void GuildFail(string text) => Refuse(text);

        /// <summary>Gold (given first, then charged) for the guild's prices.</summary>
        bool PayGold(int amount) => Pay(1, amount);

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

        /// <summary>The guild skills' switch ("gs", the server's own configuration): on for every member, who learn; research
        /// stays with the leader and deputies.</summary>
        const bool GuildSkillsOpen = true;

        /// <summary>The guild, the role's contribution and rank, the buildings and the switches the scene reads.</summary>
        void SendGuildInformation(Role to)
        {
            var g = state.GuildOf(to);
            if (g == null) return;
            var me = g.Member(to);
            var o = GuildSummary(new Out().Str(g.Announcement), g, "").Int(to.Prop(452)).Int(me.Rank).Short(g.Buildings.Count);
            foreach (var b in g.Buildings) o.Short(b.Key).Short(b.Value).Str("");
            string flags = "{\"g\":" + (g.Level >= state.GuildConst("GranaryOpenNeedLevel") ? "true" : "false")
                + ",\"gs\":" + (GuildSkillsOpen ? "true" : "false") + ",\"gb\":" + (WarOpen(g) ? "true" : "false") + ",\"gc\":" + g.WeekContrib + "}";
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
            string error = MyGuild != null ? "You are already in a guild." : InCooldown ? "You cannot create a guild during the cooldown."
                : name == "" ? "Please enter a guild name."
                : state.Guilds.Any(g => g.Name == name) ? "This guild name is already taken."
                : role.Level < state.GuildConst("CreateGuildNeedLevel") ? "Your level is too low to create a guild."
                : !Pay(type == 1 ? 1 : 3, cost) ? (type == 1 ? "Not enough gold." : "Not enough silver.") : null;
            if (error != null)
            {
                Send(GC_GUILD_CREATE, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            state.NewGuild(name, role);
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
                : InCooldown ? "You cannot ask to join during the cooldown." : g.Applicants.ContainsKey(role) ? "You have already asked to join this guild."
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

        // What no table holds: worships a role makes a day by contribution and by gold, and how long a role that quit a
        // guild waits before it may ask to join or create one.
        const int WorshipsByContribADay = 1, WorshipsByGoldADay = 1, LeaveCooldownHours = 24;
        /// <summary>The leave cooldown's buff id (BuffType.AVOID_FACTION_REQUEST).</summary>
        const int AvoidFactionRequest = 2;

        /// <summary>The role's member entry, or null after a refusal sent as the game's failure message.</summary>
        GuildMember Officer(int maxRank, string what)
        {
            var me = MyGuild?.Member(role);
            if (me == null) GuildFail("You are not in a guild.");
            else if (me.Rank > maxRank) GuildFail(maxRank == 1 ? "Only the leader can " + what + "." : "Only the leader and deputies can " + what + ".");
            else return me;
            return null;
        }

        /// <summary>A member's own contribution and its guild's (GC_UPDATE_GUILD_PROP) to its link; Shop.cs calls it after
        /// a purchase paid in contribution.</summary>
        void GuildPropTo(Role r)
        {
            var g = state.GuildOf(r);
            if (g == null) return;
            foreach (var s in state.Online.Where(s => s.Role == r))
                s.Send(GC_UPDATE_GUILD_PROP, new Out().Int(r.Prop(452)).Int(g.Contrib).Str("{\"gc\":" + g.WeekContrib + "}"));
        }

        /// <summary>Sends each online member its own contribution and the guild's.</summary>
        void GuildPropsToMembers(Guild g)
        {
            foreach (var m in g.Members) GuildPropTo(m.Role);
        }

        /// <summary>A member's rank (GC_UPDATE_GUILD_GUILDRANK) to its link.</summary>
        void RankTo(GuildMember m)
        {
            foreach (var s in state.Online.Where(s => s.Role == m.Role)) s.Send(GC_UPDATE_GUILD_GUILDRANK, new Out().Int(m.Rank).Str(""));
        }

        /// <summary>Takes a member out of its guild (quit, kick, dissolve): the guild state and name go back to none.</summary>
        void LeaveGuild(Guild g, GuildMember m)
        {
            g.Members.Remove(m);
            SetGuildState(m.Role);
        }

        [On(CG_GUILD_APPLICANT_LIST)]
        void GuildApplicantList(In r)
        {
            if (Officer(2, "see the applicants") == null) return;
            var g = MyGuild;
            var o = new Out().Short(g.Applicants.Count);
            foreach (var a in g.Applicants)
                o.Long(a.Key.Uuid).Str(a.Key.Name).Short(a.Key.Level).Int(a.Key.TemplateId).Int(a.Key.TemplateId).Int(7).Int(a.Key.Prop(452))
                 .Long(state.Power(a.Key)).Long(a.Value).Int(0).Str("");
            Send(GC_GUILD_APPLICANT_LIST, o.Str(""));
        }

        /// <summary>An officer lets an applicant in; the applicant's other requests end.</summary>
        [On(CG_GUILD_APPLY_JOIN)]
        void GuildAccept(In r)
        {
            long id = r.Long();
            var me = Officer(2, "accept applicants");
            if (me == null) return;
            var g = MyGuild;
            var who = g.Applicants.Keys.FirstOrDefault(x => x.Uuid == id);
            string error = who == null ? "This player has not asked to join." : state.GuildOf(who) != null ? "This player is already in a guild."
                : g.Members.Count >= state.Capacity(g) ? "The guild is full." : null;
            if (error != null)
            {
                if (who != null && state.GuildOf(who) != null) g.Applicants.Remove(who);
                Send(GC_GUILD_APPLY_JOIN, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            state.Join(g, who);
            state.Record(g, 4, who.Name, who.TemplateId, role.Name, role.TemplateId);
            SetGuildState(who);
            Send(GC_GUILD_APPLY_JOIN, new Out().Byte(1).Str("").Str(""));
        }

        [On(CG_GUILD_REJECT_JOIN)]
        void GuildReject(In r)
        {
            long id = r.Long();
            if (Officer(2, "decline applicants") == null) return;
            var who = MyGuild.Applicants.Keys.FirstOrDefault(x => x.Uuid == id);
            if (who == null)
            {
                Send(GC_GUILD_REJECT_JOIN, new Out().Byte(0).Str("This player has not asked to join.").Str(""));
                return;
            }
            MyGuild.Applicants.Remove(who);
            SetGuildState(who);
            Send(GC_GUILD_REJECT_JOIN, new Out().Byte(1).Str("").Str(""));
        }

        [On(CG_GUILD_ALL_REJECT)]
        void GuildRejectAll(In r)
        {
            if (Officer(2, "decline applicants") == null) return;
            var who = MyGuild.Applicants.Keys.ToList();
            if (who.Count == 0)
            {
                Send(GC_GUILD_ALL_REJECT, new Out().Byte(0).Str("No one has asked to join.").Str(""));
                return;
            }
            MyGuild.Applicants.Clear();
            foreach (var x in who) SetGuildState(x);
            Send(GC_GUILD_ALL_REJECT, new Out().Byte(1).Str("").Str(""));
        }

        /// <summary>A member leaves; the leader must hand over the lead (or dissolve) first while others stay.</summary>
        [On(CG_GUILD_QUIT)]
        void GuildQuit(In r)
        {
            var g = MyGuild;
            var me = g?.Member(role);
            string error = me == null ? "You are not in a guild." : me.Rank == 1 ? "The leader must hand over the lead or dissolve the guild first." : null;
            if (error != null)
            {
                Send(GC_GUILD_QUIT, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            LeaveGuild(g, me);
            state.Record(g, 5, role.Name, role.TemplateId);
            role.GuildCooldownUntil = Now + LeaveCooldownHours * 3600000L;
            Send(GC_BUFF_ADD, new Out().Long(role.Uuid).Int(AvoidFactionRequest).Int(0).Long(role.GuildCooldownUntil).Str("").Str(""));
            Send(GC_GUILD_QUIT, new Out().Byte(1).Str("").Str(""));
        }

        bool InCooldown => role.GuildCooldownUntil > Now;

        /// <summary>The role's buffs (GC_BUFF_LIST) as it enters: the leave cooldown and a plunder truce while they run.</summary>
        void SendBuffs()
        {
            bool truce = role.TruceUntil > Now;
            var o = new Out().Short((InCooldown ? 1 : 0) + (truce ? 1 : 0));
            if (InCooldown) o.Int(AvoidFactionRequest).Int(0).Long(role.GuildCooldownUntil).Str("");
            if (truce) o.Int(TruceBuff).Int(0).Long(role.TruceUntil).Str("");
            Send(GC_BUFF_LIST, o.Str(""));
        }

        /// <summary>An officer expels a member of a lower rank.</summary>
        [On(CG_GUILD_MEMBER_KICK)]
        void GuildKick(In r)
        {
            long id = r.Long();
            var me = Officer(2, "expel members");
            if (me == null) return;
            var g = MyGuild;
            var target = g.Members.FirstOrDefault(m => m.Role.Uuid == id);
            string error = target == null ? "This player is not in your guild." : target.Rank <= me.Rank ? "You can only expel members of a lower rank." : null;
            if (error != null)
            {
                Send(GC_GUILD_MEMBER_KICK, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            LeaveGuild(g, target);
            state.Record(g, 6, target.Role.Name, target.Role.TemplateId, role.Name, role.TemplateId);
            Send(GC_GUILD_MEMBER_KICK, new Out().Byte(1).Str("").Str(""));
        }

        /// <summary>The leader makes a member a deputy (2) or a deputy a member again (5).</summary>
        [On(CG_GUILD_RANK_LEVELUP)]
        void GuildRank(In r)
        {
            long id = r.Long();
            int rank = r.Int();
            if (Officer(1, "change ranks") == null) return;
            var g = MyGuild;
            var target = g.Members.FirstOrDefault(m => m.Role.Uuid == id);
            string error = target == null ? "This player is not in your guild." : target.Rank == 1 || rank < 2 || rank > 6 ? "This rank cannot be given."
                : target.Rank == rank ? "The member already has this rank." : null;
            if (error != null)
            {
                Send(GC_GUILD_RANK_LEVELUP, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            target.Rank = rank;
            if (rank == 2) state.Record(g, 8, target.Role.Name, target.Role.TemplateId);
            RankTo(target);
            Send(GC_GUILD_RANK_LEVELUP, new Out().Byte(1).Str("").Str(""));
        }

        /// <summary>The leader hands the lead to a member; a guild with a password asks for it.</summary>
        [On(CG_GUILD_TRANSFER_LEADER)]
        void GuildTransfer(In r)
        {
            string password = r.Str();
            long id = r.Long();
            var me = Officer(1, "hand over the lead");
            if (me == null) return;
            var g = MyGuild;
            var target = g.Members.FirstOrDefault(m => m.Role.Uuid == id && m != me);
            string error = target == null ? "This player is not in your guild." : g.Password != "" && password != g.Password ? "Wrong guild password." : null;
            if (error != null)
            {
                Send(GC_GUILD_TRANSFER_LEADER, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            (target.Rank, me.Rank) = (1, 5);
            state.Record(g, 7, target.Role.Name, target.Role.TemplateId);
            RankTo(target);
            RankTo(me);
            Send(GC_GUILD_TRANSFER_LEADER, new Out().Byte(1).Str("").Str(""));
        }

        /// <summary>A member takes the lead from a leader away for ImpeachAbsentDays, paying ImpeachNeedGold.</summary>
        [On(CG_GUILD_IMPEACH_LEADER)]
        void GuildImpeach(In r)
        {
            long id = r.Long();
            var g = MyGuild;
            var me = g?.Member(role);
            var leader = g?.Leader;
            long away = leader == null ? 0 : DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - leader.Role.LastLoginTime;
            string error = me == null ? "You are not in a guild." : leader.Role.Uuid != id || me == leader ? "Only the leader can be impeached."
                : state.Online.Any(s => s.Role == leader.Role) || away < state.ImpeachAbsentDays * 86400000L ? "The leader has not been away for " + state.ImpeachAbsentDays + " days."
                : !Pay(1, state.GuildConst("ImpeachNeedGold")) ? "Not enough gold." : null;
            if (error != null)
            {
                Send(GC_GUILD_IMPEACH_LEADER, new Out().Byte(0).Str(error));
                return;
            }
            (me.Rank, leader.Rank) = (1, 5);
            state.Record(g, 12, role.Name, role.TemplateId);
            RankTo(me);
            Send(GC_GUILD_IMPEACH_LEADER, new Out().Byte(1).Str(""));
        }

        /// <summary>Officers change the announcement (1) or the manifesto (2).</summary>
        [On(CG_MODIFY_GUILD_MESSAGE)]
        void GuildMessage(In r)
        {
            byte type = r.Byte();
            string text = r.Str().Trim();
            var me = MyGuild?.Member(role);
            string error = me == null ? "You are not in a guild." : me.Rank > 2 ? "Only the leader and deputies can change it."
                : text == "" ? "Please enter a text." : type != 1 && type != 2 ? "Nothing to change." : null;
            if (error == null)
            {
                if (type == 1) MyGuild.Announcement = text; else MyGuild.Manifesto = text;
            }
            Send(GC_MODIFY_GUILD_MESSAGE, new Out().Byte(type).Byte(error == null ? 1 : 0).Str(error ?? "").Str(""));
        }

        /// <summary>The leader renames the guild for GuildReNameNeedGold; a taken or empty name is refused.</summary>
        [On(CG_MODIFY_GUILD_NAME)]
        void GuildRename(In r)
        {
            string name = r.Str().Trim();
            var me = MyGuild?.Member(role);
            string error = me == null ? "You are not in a guild." : me.Rank != 1 ? "Only the leader can rename the guild."
                : name == "" ? "Please enter a guild name." : state.Guilds.Any(g => g.Name == name) ? "This guild name is already taken."
                : !Pay(1, state.GuildConst("GuildReNameNeedGold")) ? "Not enough gold." : null;
            if (error == null)
            {
                MyGuild.Name = name;
                foreach (var m in MyGuild.Members) SetGuildState(m.Role);
            }
            Send(GC_MODIFY_GUILD_NAME, new Out().Byte(error == null ? 1 : 0).Str(error ?? "").Str(""));
        }

        /// <summary>The leader sets the guild password; the old one must match.</summary>
        [On(CG_MODIFY_GUILD_PASS)]
        void GuildPassword(In r)
        {
            string old = r.Str(), password = r.Str();
            var me = MyGuild?.Member(role);
            string error = me == null ? "You are not in a guild." : me.Rank != 1 ? "Only the leader can set the password."
                : old != MyGuild.Password ? "The current password is wrong." : password == "" ? "Please enter the new password." : null;
            if (error == null) MyGuild.Password = password;
            Send(GC_MODIFY_GUILD_PASS, new Out().Byte(error == null ? 1 : 0).Str(error ?? "").Str(""));
        }

        [On(CG_GUILD_PASSWORD_CHECK)]
        void GuildPasswordCheck(In r)
        {
            string password = r.Str();
            var g = MyGuild;
            bool ok = g != null && password == g.Password;
            Send(GC_GUILD_PASSWORD_CHECK, new Out().Bool(ok).Str(ok ? "" : "Wrong guild password.").Str(""));
        }

        /// <summary>Officers choose a flag whose FlagLevel the guild's level reaches.</summary>
        [On(CG_GUILD_SET_FLAG)]
        void GuildFlag(In r)
        {
            int flag = r.Int();
            var me = Officer(2, "change the flag");
            if (me == null) return;
            var row = state.GuildRows("GuildFlagTemplate").Where(t => t.GetProperty("FlagId").GetInt32() == flag).Select(t => (JsonElement?)t).FirstOrDefault();
            bool ok = row != null && row.Value.GetProperty("FlagLevel").GetInt32() <= MyGuild.Level;
            if (ok) MyGuild.FlagId = flag;
            Send(GC_GUILD_SET_FLAG, new Out().Bool(ok).Int(MyGuild.FlagId).Str(""));
        }

        /// <summary>The leader dissolves the guild with its password: every member leaves.</summary>
        [On(CG_GUILD_DISSOLVE)]
        void GuildDissolve(In r)
        {
            string password = r.Str();
            var g = MyGuild;
            var me = g?.Member(role);
            string error = me == null ? "You are not in a guild." : me.Rank != 1 ? "Only the leader can dissolve the guild."
                : password != g.Password ? "Wrong guild password." : null;
            if (error != null)
            {
                Send(GC_GUILD_DISSOLVE, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            state.Guilds.Remove(g);
            foreach (var m in g.Members.ToList()) LeaveGuild(g, m);
            foreach (var a in g.Applicants.Keys.ToList()) { g.Applicants.Remove(a); SetGuildState(a); }
            Send(GC_GUILD_DISSOLVE, new Out().Byte(1).Str("").Str(""));
        }

        /// <summary>Records of the guild: 1 the hall's donations (type 9), 2 all the others, newest first.</summary>
        [On(CG_GUILD_DYNAMIC)]
        void GuildDynamic(In r)
        {
            byte type = r.Byte();
            var g = MyGuild;
            if (g == null) { GuildFail("You are not in a guild."); return; }
            var list = g.Records.Where(x => (x.Type == 9) == (type == 1)).OrderByDescending(x => x.Time).ToList();
            var o = new Out().Short(list.Count);
            foreach (var x in list)
            {
                o.Int(x.Type).Long(x.Time).Short(x.Params.Count);
                foreach (var p in x.Params) o.Str(p);
                o.Str("");
            }
            Send(GC_GUILD_DYNAMIC, o.Str(""));
        }

        /// <summary>A donation of the day (GuildConstructionTemplates): its price taken, the guild's construction and
        /// the member's contribution raised.</summary>
        [On(CG_CONTRIB_GOLD)]
        void GuildDonate(In r)
        {
            int id = r.Int();
            var g = MyGuild;
            var me = g?.Member(role);
            var row = state.GuildRows("GuildConstructionTemplates").Where(t => t.GetProperty("Id").GetInt32() == id).Select(t => (JsonElement?)t).FirstOrDefault();
            if (role.Prop(455) > 0 && DateTimeOffset.FromUnixTimeMilliseconds(me?.LastContribTime ?? 0).UtcDateTime.Date != DateTime.UtcNow.Date) role.Props[455] = 0;
            string error = me == null ? "You are not in a guild." : row == null ? "No such donation."
                : role.Prop(455) > 0 ? "You can donate once a day." : role.Prop(418) < row.Value.GetProperty("NeedVipLv").GetInt32() ? "Your VIP level is too low."
                : !Pay(row.Value.GetProperty("CurrencyType").GetInt32(), row.Value.GetProperty("CurrencyGold").GetInt32()) ? "Not enough to pay for this." : null;
            if (error != null)
            {
                Send(GC_CONTRIB_GOLD, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            var t = row.Value;
            int guildGain = t.GetProperty("GuildContrib").GetInt32(), selfGain = t.GetProperty("PersonContrib").GetInt32(), paid = t.GetProperty("CurrencyGold").GetInt32();
            g.Contrib += guildGain;
            g.WeekContrib += guildGain;
            me.Contrib += selfGain;
            (me.ContribType, me.ContribNumber, me.LastContribTime) = (t.GetProperty("CurrencyType").GetInt32(), paid, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            role.Props[452] = role.Prop(452) + selfGain;
            role.Props[453] = role.Prop(453) + selfGain;
            role.Props[455] = 1;
            SendProps(452, 453, 455);
            state.Record(g, 2, role.Name, role.TemplateId, paid, me.ContribType, guildGain, selfGain);
            state.Record(g, 9, role.Name, guildGain);
            Send(GC_CONTRIB_GOLD, new Out().Byte(1).Str("").Str(""));
            GuildPropsToMembers(g);
        }

        /// <summary>Officers spend the guild's construction on a building's next level; no building passes the hall.</summary>
        [On(CG_GUILD_LEVELUP_BUILDING)]
        void GuildBuildingLevelUp(In r)
        {
            int b = r.Int();
            var me = Officer(2, "level buildings up");
            if (me == null) return;
            var g = MyGuild;
            int level = g.Buildings.TryGetValue(b, out int l) ? l : 0;
            int need = state.BuildingRow(b, level)?.GetProperty("BuildingLevelUpNeedContrib").GetInt32() ?? 0;
            string error = level == 0 ? "No such building." : state.BuildingRow(b, level + 1) == null ? "The building is at its top level."
                : b != 1 && level >= g.Level ? "Level the hall up first." : g.Contrib < need ? "The guild has not enough construction." : null;
            if (error != null)
            {
                Send(GC_GUILD_LEVELUP_BUILDING, new Out().Byte(0).Str(error).Int(b).Byte(level).Str(""));
                return;
            }
            g.Contrib -= need;
            g.Buildings[b] = level + 1;
            state.Record(g, 3, b, level + 1);
            foreach (var m in g.Members)
                foreach (var s in state.Online.Where(s => s.Role == m.Role)) s.Send(GC_GUILD_LEVELUP_BUILDING, new Out().Byte(1).Str("").Int(b).Byte(level + 1).Str(""));
            GuildPropsToMembers(g);
        }

        /// <summary>Other buildings' information (e.g. the guild tasks, 4) answered in another module's file.</summary>
        partial void GuildBuildingInfo(int building);

        /// <summary>A building's information: Guan Gong's hall (3) sends the worships left.</summary>
        [On(CG_GUILD_BUILDING)]
        void GuildBuilding(In r)
        {
            int b = r.Int();
            if (b == 3) SendWorshipInfo();
            else GuildBuildingInfo(b);
        }

        /// <summary>Worships left: the guild's today (Guan Gong's hall Param1st less today's), the role's by contribution and by gold.</summary>
        void SendWorshipInfo()
        {
            var g = MyGuild;
            if (g == null) { GuildFail("You are not in a guild."); return; }
            if (DateTimeOffset.FromUnixTimeMilliseconds(role.LastWorship).UtcDateTime.Date != DateTime.UtcNow.Date) role.WorshipsByContrib = role.WorshipsByGold = 0;
            int today = g.Records.Count(x => x.Type == 1 && DateTimeOffset.FromUnixTimeMilliseconds(x.Time).UtcDateTime.Date == DateTime.UtcNow.Date);
            Send(GC_GUILD_GUANGONG_INFO, new Out().Int(Math.Max(0, state.BuildingEffect(g, 3, "Param1st") - today))
                .Int(WorshipsByContribADay - role.WorshipsByContrib).Int(WorshipsByGoldADay - role.WorshipsByGold).Str(""));
        }

        /// <summary>Worship at Guan Gong's hall, by contribution (1) or by gold (2): the price taken and the reward
        /// of the hall's level (Param2st, a Reward.json row) given.</summary>
        [On(CG_GUILD_GUANGONG_WORSHIP)]
        void GuildWorship(In r)
        {
            int type = r.Int();
            var g = MyGuild;
            if (g != null && DateTimeOffset.FromUnixTimeMilliseconds(role.LastWorship).UtcDateTime.Date != DateTime.UtcNow.Date) role.WorshipsByContrib = role.WorshipsByGold = 0;
            int today = g == null ? 0 : g.Records.Count(x => x.Type == 1 && DateTimeOffset.FromUnixTimeMilliseconds(x.Time).UtcDateTime.Date == DateTime.UtcNow.Date);
            int needContrib = state.GuildConst("TodayWorshipNeedContrib");
            string error = g == null ? "You are not in a guild."
                : type == 1 ? (role.WorshipsByContrib >= WorshipsByContribADay || today >= state.BuildingEffect(g, 3, "Param1st") ? "No worship left today."
                    : role.Prop(452) < needContrib ? "Not enough contribution." : null)
                : type == 2 ? (role.WorshipsByGold >= WorshipsByGoldADay ? "No worship left today." : !Pay(1, state.GuildConst("TodayWorshipNeedCurrencyGold")) ? "Not enough gold." : null)
                : "No such worship.";
            if (error != null)
            {
                Send(GC_GUILD_GUANGONG_WORSHIP, new Out().Byte(0).Str(error).Str(""));
                return;
            }
            if (type == 1)
            {
                role.WorshipsByContrib++;
                role.Props[452] -= needContrib;
                SendProps(452);
            }
            else role.WorshipsByGold++;
            role.LastWorship = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            int reward = state.BuildingEffect(g, 3, "Param2st");
            GiveReward(reward);
            state.Record(g, 1, role.Name, role.TemplateId, reward);
            Send(GC_GUILD_GUANGONG_WORSHIP, new Out().Byte(1).Str("").Str(""));
            GuildPropsToMembers(g);
        }

        /// <summary>The guild mystery shop (8) counts purchases for the whole guild: "BC", bought by its members.</summary>
        partial void GoodsExtra(int shop, int goodsId, ref string extra)
        {
            var g = MyGuild;
            if (shop != 8 || g == null) return;
            extra = "{\"BC\":" + g.Members.Sum(m => m.Role.ShopBuys.TryGetValue((shop, goodsId), out var b) ? b.Count : 0) + "}";
        }

        IEnumerable<JsonElement> SkillRows(int skill) => state.GuildRows("GuildSkillTemplate").Where(t => t.GetProperty("SkillId").GetInt32() == skill);

        JsonElement? SkillRow(int skill, int level) => SkillRows(skill).Where(t => t.GetProperty("SkillLv").GetInt32() == level).Select(t => (JsonElement?)t).FirstOrDefault();

        /// <summary>A skill entry: open (its raid 0), the role's level, the guild's researched level and the top level.</summary>
        Out SkillRecord(Out o, Guild g, int skill)
        {
            int personal = role.GuildSkills.TryGetValue(skill, out int p) ? p : 1, researched = g.Skills.TryGetValue(skill, out int x) ? x : 1;
            bool open = SkillRow(skill, 1)?.GetProperty("RaidId").GetInt32() == 0;
            return o.Int(skill).Int(open ? 1 : 0).Int(personal).Int(researched).Int(SkillRows(skill).Max(t => t.GetProperty("SkillLv").GetInt32())).Str("");
        }

        List<int> SkillIds => state.GuildRows("GuildSkillTemplate").Select(t => t.GetProperty("SkillId").GetInt32()).Distinct().OrderBy(i => i).ToList();

        [On(CG_GUILD_SKILL_INFOS)]
        void GuildSkillInfos(In r)
        {
            var g = MyGuild;
            if (g == null) { GuildFail("You are not in a guild."); return; }
            var o = new Out().Short(SkillIds.Count);
            foreach (int id in SkillIds) SkillRecord(o, g, id);
            Send(GC_GUILD_SKILL_INFOS, o.Str(""));
        }

        /// <summary>Officers research a skill's next level for the guild: the row of the researched level names the
        /// guild construction it takes and the hall level it needs.</summary>
        [On(CG_GUILD_SKILL_RESEARCH)]
        void GuildSkillResearch(In r)
        {
            int skill = r.Int();
            r.Int();
            var g = MyGuild;
            var me = g?.Member(role);
            int level = g != null && g.Skills.TryGetValue(skill, out int x) ? x : 1;
            var row = SkillRow(skill, level);
            string error = me == null ? "You are not in a guild." : me.Rank > 2 ? "Only the leader and deputies can research."
                : row == null || SkillRow(skill, level + 1) == null ? "The skill is at its top level."
                : g.Level < row.Value.GetProperty("NeedGuildLevel").GetInt32() ? "The hall level is too low."
                : g.Contrib < row.Value.GetProperty("NeedGuildContrib").GetInt32() ? "The guild has not enough construction." : null;
            if (error != null)
            {
                GuildFail(error);
                Send(GC_GUILD_SKILL_RESEARCH, new Out().Byte(0).Str(""));
                return;
            }
            g.Contrib -= row.Value.GetProperty("NeedGuildContrib").GetInt32();
            g.Skills[skill] = level + 1;
            Send(GC_GUILD_SKILL_RESEARCH, new Out().Byte(1).Str(""));
            foreach (var m in g.Members)
                foreach (var s in state.Online.Where(s => s.Role == m.Role)) s.Send(GC_UPDATE_GUILD_SKILL, s.SkillRecord(new Out(), g, skill).Str(""));
            GuildPropsToMembers(g);
        }

        /// <summary>A member learns a skill's next level, up to the guild's researched level, for its own contribution.</summary>
        [On(CG_GUILD_SKILL_LEVEL_UP)]
        void GuildSkillLevelUp(In r)
        {
            int skill = r.Int();
            r.Int();
            var g = MyGuild;
            int level = role.GuildSkills.TryGetValue(skill, out int p) ? p : 1;
            int researched = g != null && g.Skills.TryGetValue(skill, out int x) ? x : 1;
            var row = SkillRow(skill, level);
            int cost = row?.GetProperty("NeedPersonalContrib").GetInt32() ?? 0;
            string error = g == null ? "You are not in a guild." : row == null ? "No such skill."
                : level >= researched ? "The guild has not researched the next level." : role.Prop(452) < cost ? "Not enough contribution." : null;
            if (error != null)
            {
                GuildFail(error);
                Send(GC_GUILD_SKILL_LEVEL_UP, SkillRecord(new Out().Byte(0), g ?? new Guild(), skill).Str(""));
                return;
            }
            role.Props[452] -= cost;
            role.GuildSkills[skill] = level + 1;
            SendProps(452);
            Send(GC_GUILD_SKILL_LEVEL_UP, SkillRecord(new Out().Byte(1), g, skill).Str(""));
            GuildPropsToMembers(g);
        }

        /// <summary>The role's learned skills go back to level 1 for GuildSkillResetCost gold; the contribution they
        /// took comes back.</summary>
        [On(CG_GUILD_SKILL_RESET)]
        void GuildSkillReset(In r)
        {
            var g = MyGuild;
            string error = g == null ? "You are not in a guild." : role.GuildSkills.Values.All(l => l <= 1) ? "No skill has been learned."
                : !Pay(1, state.GuildConst("GuildSkillResetCost")) ? "Not enough gold." : null;
            if (error != null)
            {
                GuildFail(error);
                Send(GC_GUILD_SKILL_RESET, new Out().Byte(0).Short(0).Str(""));
                return;
            }
            int back = role.GuildSkills.Sum(k => Enumerable.Range(1, k.Value - 1).Sum(l => SkillRow(k.Key, l)?.GetProperty("NeedPersonalContrib").GetInt32() ?? 0));
            role.GuildSkills.Clear();
            role.Props[452] = role.Prop(452) + back;
            SendProps(452);
            var o = new Out().Byte(1).Short(SkillIds.Count);
            foreach (int id in SkillIds) SkillRecord(o, g, id);
            Send(GC_GUILD_SKILL_RESET, o.Str(""));
            GuildPropsToMembers(g);
        }
    }
}
