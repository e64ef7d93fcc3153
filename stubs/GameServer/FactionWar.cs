// Stand-in for the game server's guild works: the granary (grain fields, collections, harvests, provisions) and the guild war
// (state, cities, attack times, rankings, records, star bonuses); a part of Session. Guilds and members come from the guild core (Faction.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>What a guild holds besides its members: grain fields, provisions, collection records, war resources.</summary>
    public class GuildWorks
    {
        public int[] FieldLevel = { 1, 1, 1, 1, 1 }, FieldExp = new int[5];
        public int Provisions, SmallHarvests;
        public long ProvisionsGivenAt;
        /// <summary>Collection records per field: time, member, times, provisions, field exp.</summary>
        public List<(int field, long time, string name, int times, int provisions, int exp)> Collections = new List<(int, long, string, int, int, int)>();
        public int WarRes, WarWins;
    }

    public partial class Role
    {
        /// <summary>Collections left today on each of the five grain fields; null until the granary is first opened.</summary>
        public int[] GrainCollections;
        public int GrainBuys, BigHarvests, Provisions, Honor;
        public long JoinedGuildAt;
        public int WarAttacks = -1, WarBuys, WarStars, WarRes;
        /// <summary>Guild war attacks made: defender, won.</summary>
        public List<(long defender, bool won)> WarRecords = new List<(long, bool)>();
    }

    public partial class State
    {
        public readonly Dictionary<long, GuildWorks> Works = new Dictionary<long, GuildWorks>();
        JsonElement guildTmpls;
        public JsonElement GuildTables => guildTmpls.ValueKind == JsonValueKind.Undefined
            ? guildTmpls = JsonDocument.Parse(File.ReadAllText(Path.Combine(Program.ResourcesDir, "Data", "Templates", "Guild.json"))).RootElement : guildTmpls;
    }

    public partial class Session
    {
        const int GrainFields = 5;
        // Guild war rules no table holds: attacks a day, buys a day and their price, resources a win takes, stars a win gives,
        // the star bonuses (star level, Reward row) and what a guild needs to join.
        const int WarAttacksADay = 3, WarBuysADay = 2, WarBuyCost = 20, WarWinRes = 100, WarLossRes = 20, WarCities = 5;
        const int WarNeedGuildLevel = 1, WarNeedMembers = 1, WarNeedWeekContrib = 0;
        static readonly (int star, int reward)[] WarStarBonus = { (1, 1), (3, 2), (6, 3) };

        JsonElement GuildTable(string name) => state.GuildTables.GetProperty(name);
        int GuildConst(string name) => GuildTable("GuildTemplate").GetProperty(name).GetInt32();

        GuildWorks Works(long guild) => state.Works.TryGetValue(guild, out var w) ? w : state.Works[guild] = new GuildWorks();

        int Gold => role.Props.GetValueOrDefault(409) + role.Props.GetValueOrDefault(410);

        /// <summary>Takes gold, the gift gold (409) first, and sends the changed purses.</summary>
        void TakeGold(int cost)
        {
            int gift = Math.Min(cost, role.Props.GetValueOrDefault(409));
            role.Props[409] -= gift;
            role.Props[410] = role.Props.GetValueOrDefault(410) - (cost - gift);
            SendWorkProps(409, 410);
        }

        void SendWorkProps(params int[] keys)
        {
            var o = new Out().Short(1).Long(role.Uuid).Short(keys.Length);
            foreach (var k in keys) o.Int(k).Int(role.Props.GetValueOrDefault(k)).Str("");
            Send(GC_PROPERTY_CHANGED_NUMBER, o.Str(""));
        }

        void Refuse(string text) => Send(GC_FAILED_MSG, new Out().Str(text).Str(""));

        // ---- Granary ----

        JsonElement FieldRow(int level) => GuildTable("GuildGrainfieldConfigTemplates").EnumerateObject()
            .Select(p => p.Value).OrderBy(v => v.GetProperty("Level").GetInt32()).LastOrDefault(v => v.GetProperty("Level").GetInt32() <= level);

        int FieldLevelMax => GuildTable("GuildGrainfieldConfigTemplates").EnumerateObject().Max(p => p.Value.GetProperty("Level").GetInt32());

        int[] Collections(Role r)
        {
            if (r.GrainCollections == null)
            {
                var w = Works(GuildOf(r));
                r.GrainCollections = Enumerable.Range(0, GrainFields).Select(i => FieldRow(w.FieldLevel[i]).GetProperty("CollectionTimesMax").GetInt32()).ToArray();
            }
            return r.GrainCollections;
        }

        Out Field(Out o, GuildWorks w, int i) => o.Int(i + 1).Int(w.FieldLevel[i]).Int(FieldLevelMax).Int(Collections(role)[i]).Int(w.FieldExp[i]).Str("");

        /// <summary>A collection: the guild's provisions and the member's honour grow by the field level's bonuses, the field by its exp.</summary>
        (int provisions, int honor, int exp) Collect(GuildWorks w, int i, int times)
        {
            var row = FieldRow(w.FieldLevel[i]);
            int provisions = row.GetProperty("GuildProvisonsBonus").GetInt32() * times, honor = row.GetProperty("PersonalHonorBonus").GetInt32() * times;
            Collections(role)[i] -= times;
            w.Provisions += provisions;
            role.Honor += honor;
            role.Provisions += provisions;
            w.FieldExp[i] += provisions;
            int expMax = row.GetProperty("ExpMax").GetInt32();
            if (w.FieldExp[i] >= expMax && w.FieldLevel[i] < FieldLevelMax)
            {
                w.FieldExp[i] -= expMax;
                w.FieldLevel[i]++;
            }
            else if (w.FieldExp[i] > expMax) w.FieldExp[i] = expMax;
            w.Collections.Add((i + 1, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), role.Name, times, provisions, provisions));
            return (provisions, honor, provisions);
        }

        [On(CG_GUILD_GRANARYINFO)]
        void GranaryInfo(In r)
        {
            long guild = GuildOf(role);
            if (guild == 0) { Refuse("You are not in a guild."); return; }
            var w = Works(guild);
            var o = new Out().Int(w.Provisions).Int(role.Provisions).Int(role.Honor).Short(GrainFields);
            for (int i = 0; i < GrainFields; i++) Field(o, w, i);
            long cd = Math.Max(0, w.ProvisionsGivenAt + GuildConst("GiveProvisionsCD") * 1000L - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            bool joinedLongEnough = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - role.JoinedGuildAt >= GuildConst("AfterJoinedHours") * 3600000L;
            Send(GC_GUILD_GRANARYINFO, o.Int(role.GrainBuys).Bool(joinedLongEnough).Long(cd).Str(""));
        }

        [On(CG_GUILD_GRAINFIELD_COLLECTION_INFO)]
        void GrainfieldRecords(In r)
        {
            int id = r.Int();
            var list = Works(GuildOf(role)).Collections.Where(c => c.field == id).ToList();
            var o = new Out().Short(list.Count);
            foreach (var c in list) o.Long(c.time).Str(c.name).Int(c.times).Int(c.provisions).Int(c.exp).Str("");
            Send(GC_GUILD_GRAINFIELD_COLLECTION_INFO, o.Str(""));
        }

        [On(CG_GUILD_COLLECTION)]
        void CollectOnce(In r)
        {
            int i = r.Int() - 1;
            var w = Works(GuildOf(role));
            if (i < 0 || i >= GrainFields || Collections(role)[i] <= 0)
            {
                var f = new Out().Byte(0);
                Field(f, w, Math.Clamp(i, 0, GrainFields - 1));
                Send(GC_GUILD_COLLECTION, f.Str("No collections left on this field today.").Int(0).Int(0).Int(0).Int(w.Provisions).Int(role.Honor).Str(""));
                return;
            }
            var (provisions, honor, exp) = Collect(w, i, 1);
            var o = new Out().Byte(1);
            Field(o, w, i);
            Send(GC_GUILD_COLLECTION, o.Str("Collected " + provisions + " provisions.").Int(provisions).Int(honor).Int(exp).Int(w.Provisions).Int(role.Honor).Str(""));
        }

        [On(CG_GUILD_COLLECTION_ALL)]
        void CollectAll(In r)
        {
            var w = Works(GuildOf(role));
            int times = Collections(role).Sum(), provisions = 0, honor = 0;
            var exps = new List<int>();
            for (int i = 0; i < GrainFields; i++)
            {
                if (Collections(role)[i] <= 0) continue;
                var got = Collect(w, i, Collections(role)[i]);
                provisions += got.provisions;
                honor += got.honor;
                exps.Add(got.exp);
            }
            var o = new Out().Byte(times > 0 ? 1 : 0).Short(GrainFields);
            for (int i = 0; i < GrainFields; i++) Field(o, w, i);
            o.Str(times > 0 ? "" : "No collections left today.").Int(provisions).Int(honor).Int(times).Short(exps.Count);
            foreach (var e in exps) o.Int(e);
            Send(GC_GUILD_COLLECTION_ALL, o.Int(w.Provisions).Int(role.Honor).Str(""));
        }

        /// <summary>A bought collection adds one time to every field; the row for the next purchase gives its gold price.</summary>
        [On(CG_GUILD_COLLECTION_BUY)]
        void BuyCollection(In r)
        {
            var row = GuildTable("GuildBuyCollectionTimesTemplate").EnumerateObject().Select(p => p.Value)
                .FirstOrDefault(v => v.GetProperty("Times").GetInt32() == role.GrainBuys + 1);
            string error = row.ValueKind == JsonValueKind.Undefined ? "No more collections to buy today."
                : Gold < row.GetProperty("Yuanbao").GetInt32() ? "Not enough gold." : null;
            var o = new Out().Byte(error == null ? 1 : 0);
            if (error == null)
            {
                TakeGold(row.GetProperty("Yuanbao").GetInt32());
                role.GrainBuys++;
                for (int i = 0; i < GrainFields; i++) Collections(role)[i]++;
            }
            o.Short(GrainFields);
            foreach (var c in Collections(role)) o.Int(c);
            Send(GC_GUILD_COLLECTION_BUY, o.Int(role.GrainBuys).Str(error ?? "Bought one more collection on every field.").Str(""));
        }

        int SmallHarvestsMax => GuildTable("GuildSmallHarvestTemplate").EnumerateObject().Count();

        [On(CG_GUILD_SMALL_HARVEST_LEFTTIMES)]
        void SmallHarvestLeft(In r) =>
            Send(GC_GUILD_SMALL_HARVEST_LEFTTIMES, new Out().Int(SmallHarvestsMax - Works(GuildOf(role)).SmallHarvests).Str(""));

        [On(CG_GUILD_BIG_HARVEST_LEFTTIMES)]
        void BigHarvestLeft(In r) => Send(GC_GUILD_BIG_HARVEST_LEFTTIMES, new Out().Int(1 - role.BigHarvests).Str(""));

        /// <summary>The leader or a deputy spends guild contribution (the row of the next harvest) to give every member one more
        /// collection on every field.</summary>
        [On(CG_GUILD_SMALL_HARVEST)]
        void SmallHarvest(In r)
        {
            long guild = GuildOf(role);
            var w = Works(guild);
            var row = GuildTable("GuildSmallHarvestTemplate").EnumerateObject().Select(p => p.Value)
                .FirstOrDefault(v => v.GetProperty("Times").GetInt32() == w.SmallHarvests + 1);
            int cost = row.ValueKind == JsonValueKind.Undefined ? 0 : row.GetProperty("NeedGuildContrib").GetInt32();
            string error = GuildRankOf(role) > 2 ? "Only the leader or a deputy can harvest."
                : row.ValueKind == JsonValueKind.Undefined ? "No small harvests left today."
                : GuildContrib(guild) < cost ? "Not enough guild contribution." : null;
            if (error == null)
            {
                TakeGuildContrib(guild, cost);
                w.SmallHarvests++;
                AddCollectionsToMembers(guild, 1);
            }
            Send(GC_GUILD_SMALL_HARVEST, new Out().Byte(error == null ? 1 : 0).Str(error ?? "Small harvest: every field gives one more collection.")
                .Int(SmallHarvestsMax - w.SmallHarvests).Str(""));
        }

        /// <summary>A member at the VIP level the guild table names pays gold once a day for BigHarvestAddTimes more collections on every field.</summary>
        [On(CG_GUILD_BIG_HARVEST)]
        void BigHarvest(In r)
        {
            int cost = GuildConst("BigHarvestNeedGold");
            string error = role.BigHarvests >= 1 ? "No big harvests left today."
                : role.Props.GetValueOrDefault(418) < GuildConst("BigHarvestNeedVipLv") ? "Your VIP level is too low."
                : Gold < cost ? "Not enough gold." : null;
            if (error == null)
            {
                TakeGold(cost);
                role.BigHarvests++;
                for (int i = 0; i < GrainFields; i++) Collections(role)[i] += GuildConst("BigHarvestAddTimes");
                SendCollections(this);
            }
            Send(GC_GUILD_BIG_HARVEST, new Out().Byte(error == null ? 1 : 0).Str(error ?? "Big harvest: more collections on every field.")
                .Int(1 - role.BigHarvests).Str(""));
        }

        void AddCollectionsToMembers(long guild, int times)
        {
            foreach (var m in GuildMembers(guild))
            {
                var c = Collections(m);
                for (int i = 0; i < GrainFields; i++) c[i] += times;
            }
            foreach (var s in state.Online.Where(s => s.Role != null && GuildOf(s.Role) == guild)) SendCollections(s);
        }

        static void SendCollections(Session s)
        {
            var o = new Out().Short(GrainFields);
            foreach (var c in s.Collections(s.role)) o.Int(c);
            s.Send(GC_UPDATE_GUILD_COLLECTIONTIMES, o.Str(""));
        }

        /// <summary>Provisions per member of each rank if the guild's provisions were shared out now (equal shares).</summary>
        List<(int rank, int share, int count)> ProvisionShares(long guild)
        {
            var members = GuildMembers(guild).ToList();
            int share = members.Count == 0 ? 0 : Works(guild).Provisions / members.Count;
            return members.GroupBy(GuildRankOf).OrderBy(g => g.Key).Select(g => (g.Key, share, g.Count())).ToList();
        }

        [On(CG_GUILD_GIVE_PROVISIONS_INFO)]
        void ProvisionsInfo(In r)
        {
            var shares = ProvisionShares(GuildOf(role));
            var o = new Out().Short(shares.Count);
            foreach (var (rank, share, count) in shares) o.Int(rank).Int(share).Int(count).Str("");
            Send(GC_GUILD_GIVE_PROVISIONS_INFO, o.Str(""));
        }

        /// <summary>The leader or a deputy shares the guild's provisions out among the members, once per GiveProvisionsCD seconds.</summary>
        [On(CG_GUILD_GIVE_PROVISIONS)]
        void GiveProvisions(In r)
        {
            long guild = GuildOf(role), now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var w = Works(guild);
            string error = GuildRankOf(role) > 2 ? "Only the leader or a deputy can give out provisions."
                : now - w.ProvisionsGivenAt < GuildConst("GiveProvisionsCD") * 1000L ? "Provisions were given out recently."
                : w.Provisions <= 0 ? "The granary is empty." : null;
            if (error == null)
            {
                int share = ProvisionShares(guild)[0].share;
                foreach (var m in GuildMembers(guild)) m.Provisions += share;
                w.Provisions -= share * GuildMembers(guild).Count();
                w.ProvisionsGivenAt = now;
                foreach (var s in state.Online.Where(s => s.Role != null && GuildOf(s.Role) == guild))
                    s.Send(GC_UPDATE_GUILD_PERSONAL_PROVISIONS, new Out().Int(s.role.Provisions).Int(s.role.Honor).Int(w.Provisions).Str(""));
            }
            Send(GC_GUILD_GIVE_PROVISIONS, new Out().Byte(error == null ? 1 : 0).Str(error ?? "Provisions given out to every member.").Str(""));
        }
    
        // ---- Guild war ----

        /// <summary>The guild a guild fights: the next other guild with members, in the order the guilds were made.</summary>
        long Enemy(long guild)
        {
            var others = AllGuilds().Where(g => g != guild && GuildMembers(g).Any()).ToList();
            return others.Count == 0 ? 0 : others[0];
        }

        int WarAttacksLeft(Role r) => r.WarAttacks < 0 ? r.WarAttacks = WarAttacksADay : r.WarAttacks;

        /// <summary>The war runs until the end of the day (UTC).</summary>
        static long WarLeftMs => (long)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalMilliseconds;

        [On(CG_GUILD_BATTLE_STATE)]
        void WarState(In r)
        {
            long guild = GuildOf(role);
            bool open = guild != 0 && GuildLevel(guild) >= WarNeedGuildLevel && GuildMembers(guild).Count() >= WarNeedMembers;
            Send(GC_GUILD_BATTLE_STATE, new Out().Int(open ? 3 : 0).Int(open ? 0 : 1).Int(WarNeedGuildLevel).Int(WarNeedMembers).Int(WarNeedWeekContrib).Str(""));
        }

        /// <summary>The enemy's members hold the five cities in turn, strongest first.</summary>
        List<Role> Cities(long enemy)
        {
            var defenders = GuildMembers(enemy).OrderByDescending(m => m.Props.GetValueOrDefault(449)).ToList();
            return Enumerable.Range(0, WarCities).Select(i => defenders[i % defenders.Count]).ToList();
        }

        [On(CG_GUILD_BATTLE_INFO)]
        void WarInfo(In r)
        {
            long guild = GuildOf(role), enemy = guild == 0 ? 0 : Enemy(guild);
            var o = new Out().Bool(guild != 0).Bool(enemy != 0).Bool(guild != 0).Str(guild == 0 ? "" : GuildName(guild)).Int(guild == 0 ? 0 : Works(guild).WarRes)
                .Str(enemy == 0 ? "" : GuildName(enemy)).Int(enemy == 0 ? 0 : Works(enemy).WarRes).Int(role.WarRes).Int(role.WarStars)
                .Int(WarAttacksLeft(role)).Int(WarBuysADay - role.WarBuys).Int(WarBuyCost);
            var cities = enemy == 0 ? new List<Role>() : Cities(enemy);
            o.Short(cities.Count);
            foreach (var c in cities)
            {
                var team = c.Heroes.Where(h => h.TeamPosition != 255).OrderBy(h => h.TeamPosition).ToList();
                o.Long(c.Uuid).Int(WarWinRes).Str(c.Name).Int(c.Props.GetValueOrDefault(449)).Short(team.Count);
                foreach (var h in team) o.Int(h.Level).Int(h.TemplateId).Int(h.TemplateId).Str("");
                o.Str("");
            }
            Send(GC_GUILD_BATTLE_BATTLING, o.Str("{\"t\":" + WarLeftMs + "}"));
        }

        [On(CG_GUILD_BATTLE_BUY_ATTACKTIMES)]
        void WarBuyAttacks(In r)
        {
            bool ok = role.WarBuys < WarBuysADay && Gold >= WarBuyCost;
            if (ok)
            {
                TakeGold(WarBuyCost);
                role.WarBuys++;
                role.WarAttacks = WarAttacksLeft(role) + 1;
            }
            else Refuse(role.WarBuys >= WarBuysADay ? "No more attacks to buy today." : "Not enough gold.");
            Send(GC_GUILD_BATTLE_BUY_ATTACKTIMES, new Out().Byte(ok ? 1 : 0).Int(WarAttacksLeft(role)).Int(WarBuysADay - role.WarBuys).Int(WarBuyCost).Str(""));
        }

        /// <summary>A guild war attack's outcome, from the battle: the attacker's attack is spent; a win takes the city's resources
        /// for the attacker and the guild and gives a star.</summary>
        public void WarAttackDone(Role defender, bool won)
        {
            role.WarAttacks = WarAttacksLeft(role) - 1;
            int res = won ? WarWinRes : WarLossRes, honor = won ? WarWinRes / 10 : WarLossRes / 10;
            role.WarRes += res;
            role.Honor += honor;
            if (won) role.WarStars++;
            var w = Works(GuildOf(role));
            w.WarRes += res;
            if (won) w.WarWins++;
            role.WarRecords.Add((defender.Uuid, won));
            Send(GC_GUILD_BATTLE_RESULT, new Out().Bool(won).Int(res).Int(honor).Str(""));
        }

        Out RankRow(Out o, Role m, int rank, int res, bool won) =>
            o.Long(m.Uuid).Int(rank).Str(m.Name).Str(GuildName(GuildOf(m))).Int(res).Int(m.Props.GetValueOrDefault(449)).Int(m.Level)
                .Int(m.Props.GetValueOrDefault(418)).Int(m.TemplateId).Int(m.TemplateId).Bool(won).Str("");

        /// <summary>Type 1 ranks the members at war by resources taken, 2 the guilds, 3 lists the role's own attacks.</summary>
        [On(CG_GUILD_BATTLE_RANK)]
        void WarRank(In r)
        {
            int type = r.Int();
            long guild = GuildOf(role);
            var o = new Out().Int(type);
            var players = AllGuilds().SelectMany(GuildMembers).Where(m => m.WarRes > 0).OrderByDescending(m => m.WarRes).ToList();
            var guilds = AllGuilds().Where(g => Works(g).WarRes > 0).OrderByDescending(g => Works(g).WarRes).ToList();
            if (type == 1)
            {
                o.Short(players.Count);
                for (int i = 0; i < players.Count; i++) RankRow(o, players[i], i + 1, players[i].WarRes, false);
            }
            else if (type == 2)
            {
                o.Short(guilds.Count);
                for (int i = 0; i < guilds.Count; i++)
                {
                    var leader = GuildMembers(guilds[i]).OrderBy(GuildRankOf).First();
                    o.Long(guilds[i]).Int(i + 1).Str(leader.Name).Str(GuildName(guilds[i])).Int(Works(guilds[i]).WarRes).Int(Works(guilds[i]).WarWins)
                        .Int(GuildLevel(guilds[i])).Int(0).Int(GuildFlag(guilds[i])).Int(leader.TemplateId).Bool(false).Str("");
                }
            }
            else
            {
                o.Short(role.WarRecords.Count);
                foreach (var (defender, won) in Enumerable.Reverse(role.WarRecords))
                {
                    var d = state.FindRole(defender);
                    RankRow(o, d, 0, won ? WarWinRes : WarLossRes, won);
                }
            }
            int myRank = players.IndexOf(role) + 1, guildRank = guilds.IndexOf(guild) + 1;
            Send(GC_GUILD_BATTLE_RANK, o.Int(myRank).Int(role.WarRes).Int(role.WarStars / 3).Str(guild == 0 ? "" : GuildName(guild))
                .Int(guildRank).Int(guild == 0 ? 0 : Works(guild).WarRes).Int(guild == 0 ? 0 : Works(guild).WarWins).Str(""));
        }

        [On(CG_GUILD_BATTLE_STAR_BONUS)]
        void WarStarBonuses(In r)
        {
            var o = new Out().Short(WarStarBonus.Length);
            foreach (var (star, reward) in WarStarBonus) o.Int(star).Int(reward).Str("");
            Send(GC_GUILD_BATTLE_STAR_BONUS, o.Str(""));
        }

        // ---- The guild core's state (placeholder until the guild core lands) ----
        long GuildOf(Role r) => r.Uuid;
        IEnumerable<Role> GuildMembers(long guild) => new[] { state.FindRole(guild) };
        int GuildRankOf(Role r) => 1;
        int GuildContrib(long guild) => 1000;
        void TakeGuildContrib(long guild, int n) { }
        IEnumerable<long> AllGuilds() => state.Accounts.Values.SelectMany(a => a.Roles).Select(x => x.Uuid);
        string GuildName(long guild) => "Guild " + guild % 1000;
        int GuildLevel(long guild) => 1;
        int GuildFlag(long guild) => 1;
    }
}
