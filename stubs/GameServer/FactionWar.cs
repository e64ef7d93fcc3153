// Stand-in for the game server's guild works: the granary (grain fields, collections, harvests, provisions) and the guild war
// (state, cities, attack times, rankings, records, star bonuses); a part of Session. Guilds and members come from the guild core (Faction.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>What a guild holds for its works: grain fields, provisions, collection records, war resources.</summary>
    public partial class Guild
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
        public int WarAttacks = -1, WarBuys, WarStars, WarRes;
        /// <summary>Guild war attacks made: defender, won.</summary>
        public List<(long defender, bool won)> WarRecords = new List<(long, bool)>();
    }

    public partial class Session
    {
        const int GrainFields = 5, BigHarvestsADay = 1, WarMap = 1, GuildBattleKind = 5;
        // Guild war rules no table holds: attacks a day, buys a day and their price, resources a win takes, stars a win gives,
        // the star bonuses (star level, Reward row) and what a guild needs to join.
        const int WarAttacksADay = 3, WarBuysADay = 2, WarBuyCost = 20, WarWinRes = 100, WarLossRes = 20, WarCities = 5;
        const int WarNeedGuildLevel = 1, WarNeedMembers = 1, WarNeedWeekContrib = 0;
        static readonly (int star, int reward)[] WarStarBonus = { (1, 1), (3, 2), (6, 3) };

        IEnumerable<JsonElement> GuildRows(string table) => state.GuildRows(table);
        int GuildConst(string name) => state.GuildConst(name);
        static IEnumerable<Role> Mates(Guild g) => g.Members.Select(m => m.Role);
        int RankOf(Role r) => state.GuildOf(r).Member(r).Rank;

        // ---- Granary ----

        JsonElement FieldRow(int level) => GuildRows("GuildGrainfieldConfigTemplates").OrderBy(v => v.GetProperty("Level").GetInt32())
            .LastOrDefault(v => v.GetProperty("Level").GetInt32() <= level);

        int FieldLevelMax => GuildRows("GuildGrainfieldConfigTemplates").Max(v => v.GetProperty("Level").GetInt32());

        /// <summary>A member's collections left on each field, each field's CollectionTimesMax at first.</summary>
        int[] Collections(Role r, Guild g) => r.GrainCollections ??= Enumerable.Range(0, GrainFields)
            .Select(i => FieldRow(g.FieldLevel[i]).GetProperty("CollectionTimesMax").GetInt32()).ToArray();

        Out Field(Out o, Guild g, int i) => o.Int(i + 1).Int(g.FieldLevel[i]).Int(FieldLevelMax).Int(Collections(role, g)[i]).Int(g.FieldExp[i]).Str("");

        /// <summary>Collecting: the guild's provisions grow by the field level's GuildProvisonsBonus a time, the member's honour
        /// by its PersonalHonorBonus, the field's exp by the provisions (a full field goes up a level).</summary>
        (int provisions, int honor) Collect(Guild g, int i, int times)
        {
            var row = FieldRow(g.FieldLevel[i]);
            int provisions = row.GetProperty("GuildProvisonsBonus").GetInt32() * times, honor = row.GetProperty("PersonalHonorBonus").GetInt32() * times;
            Collections(role, g)[i] -= times;
            g.Provisions += provisions;
            role.Honor += honor;
            g.FieldExp[i] += provisions;
            int expMax = row.GetProperty("ExpMax").GetInt32();
            if (g.FieldExp[i] >= expMax && g.FieldLevel[i] < FieldLevelMax)
            {
                g.FieldExp[i] -= expMax;
                g.FieldLevel[i]++;
            }
            g.FieldExp[i] = Math.Min(g.FieldExp[i], expMax);
            g.Collections.Add((i + 1, Now, role.Name, times, provisions, provisions));
            return (provisions, honor);
        }

        /// <summary>The guild of the asking role, or a refusal.</summary>
        Guild GuildOrRefuse()
        {
            var g = MyGuild;
            if (g == null) GuildFail("You are not in a guild.");
            return g;
        }

        [On(CG_GUILD_GRANARYINFO)]
        void GranaryInfo(In r)
        {
            var g = GuildOrRefuse();
            if (g == null) return;
            var o = new Out().Int(g.Provisions).Int(role.Provisions).Int(role.Honor).Short(GrainFields);
            for (int i = 0; i < GrainFields; i++) Field(o, g, i);
            long cd = Math.Max(0, g.ProvisionsGivenAt + GuildConst("GiveProvisionsCD") * 1000L - Now);
            bool joinedLongEnough = Now - g.Member(role).JoinTime >= GuildConst("AfterJoinedHours") * 3600000L;
            Send(GC_GUILD_GRANARYINFO, o.Int(role.GrainBuys).Bool(joinedLongEnough).Long(cd).Str(""));
        }

        [On(CG_GUILD_GRAINFIELD_COLLECTION_INFO)]
        void GrainfieldRecords(In r)
        {
            int id = r.Int();
            var g = GuildOrRefuse();
            if (g == null) return;
            var list = g.Collections.Where(c => c.field == id).ToList();
            var o = new Out().Short(list.Count);
            foreach (var c in list) o.Long(c.time).Str(c.name).Int(c.times).Int(c.provisions).Int(c.exp).Str("");
            Send(GC_GUILD_GRAINFIELD_COLLECTION_INFO, o.Str(""));
        }

        [On(CG_GUILD_COLLECTION)]
        void CollectOnce(In r)
        {
            int i = r.Int() - 1;
            var g = GuildOrRefuse();
            if (g == null) return;
            bool ok = i >= 0 && i < GrainFields && Collections(role, g)[i] > 0;
            var (provisions, honor) = ok ? Collect(g, i, 1) : (0, 0);
            var o = new Out().Byte(ok ? 1 : 0);
            Field(o, g, Math.Clamp(i, 0, GrainFields - 1));
            Send(GC_GUILD_COLLECTION, o.Str(ok ? "" : "No collections left on this field today.").Int(provisions).Int(honor).Int(provisions)
                .Int(g.Provisions).Int(role.Honor).Str(""));
        }

        /// <summary>Collects every time left on every field: the provisions, honour and times collected, and each field's exp gain.</summary>
        [On(CG_GUILD_COLLECTION_ALL)]
        void CollectAll(In r)
        {
            var g = GuildOrRefuse();
            if (g == null) return;
            int times = Collections(role, g).Sum(), provisions = 0, honor = 0;
            var exps = new List<int>();
            for (int i = 0; i < GrainFields; i++)
            {
                if (Collections(role, g)[i] <= 0) continue;
                var got = Collect(g, i, Collections(role, g)[i]);
                provisions += got.provisions;
                honor += got.honor;
                exps.Add(got.provisions);
            }
            var o = new Out().Byte(times > 0 ? 1 : 0).Short(GrainFields);
            for (int i = 0; i < GrainFields; i++) Field(o, g, i);
            o.Str(times > 0 ? "" : "No collections left today.").Int(provisions).Int(honor).Int(times).Short(exps.Count);
            foreach (var e in exps) o.Int(e);
            Send(GC_GUILD_COLLECTION_ALL, o.Int(g.Provisions).Int(role.Honor).Str(""));
        }

        /// <summary>A bought collection adds one time to every field; the row of the next purchase (Times) gives its gold price.</summary>
        [On(CG_GUILD_COLLECTION_BUY)]
        void BuyCollection(In r)
        {
            var g = GuildOrRefuse();
            if (g == null) return;
            var row = GuildRows("GuildBuyCollectionTimesTemplate").FirstOrDefault(v => v.GetProperty("Times").GetInt32() == role.GrainBuys + 1);
            string error = row.ValueKind == JsonValueKind.Undefined ? "No more collections to buy today."
                : !PayGold(row.GetProperty("Yuanbao").GetInt32()) ? "Not enough gold." : null;
            if (error == null)
            {
                role.GrainBuys++;
                for (int i = 0; i < GrainFields; i++) Collections(role, g)[i]++;
            }
            var o = new Out().Byte(error == null ? 1 : 0).Short(GrainFields);
            foreach (var c in Collections(role, g)) o.Int(c);
            Send(GC_GUILD_COLLECTION_BUY, o.Int(role.GrainBuys).Str(error ?? "Bought one more collection on every field.").Str(""));
        }

        int SmallHarvestsMax => GuildRows("GuildSmallHarvestTemplate").Count();

        [On(CG_GUILD_SMALL_HARVEST_LEFTTIMES)]
        void SmallHarvestLeft(In r)
        {
            var g = GuildOrRefuse();
            if (g != null) Send(GC_GUILD_SMALL_HARVEST_LEFTTIMES, new Out().Int(SmallHarvestsMax - g.SmallHarvests).Str(""));
        }

        [On(CG_GUILD_BIG_HARVEST_LEFTTIMES)]
        void BigHarvestLeft(In r) => Send(GC_GUILD_BIG_HARVEST_LEFTTIMES, new Out().Int(BigHarvestsADay - role.BigHarvests).Str(""));

        /// <summary>The leader or a deputy spends guild contribution (the row of the next harvest) to give every member one more
        /// collection on every field.</summary>
        [On(CG_GUILD_SMALL_HARVEST)]
        void SmallHarvest(In r)
        {
            var g = GuildOrRefuse();
            if (g == null) return;
            var row = GuildRows("GuildSmallHarvestTemplate").FirstOrDefault(v => v.GetProperty("Times").GetInt32() == g.SmallHarvests + 1);
            string error = RankOf(role) > 2 ? "Only the leader or a deputy can harvest."
                : row.ValueKind == JsonValueKind.Undefined ? "No small harvests left today."
                : g.Contrib < row.GetProperty("NeedGuildContrib").GetInt32() ? "Not enough guild contribution." : null;
            if (error == null)
            {
                g.Contrib -= row.GetProperty("NeedGuildContrib").GetInt32();
                g.SmallHarvests++;
                foreach (var m in Mates(g))
                {
                    var c = Collections(m, g);
                    for (int i = 0; i < GrainFields; i++) c[i]++;
                }
                foreach (var s in state.Online.Where(s => s.Role != null && s.MyGuild == g)) s.SendCollections(g);
            }
            Send(GC_GUILD_SMALL_HARVEST, new Out().Byte(error == null ? 1 : 0).Str(error ?? "Small harvest: one more collection on every field for every member.")
                .Int(SmallHarvestsMax - g.SmallHarvests).Str(""));
        }

        /// <summary>A member at the guild table's BigHarvestNeedVipLv pays BigHarvestNeedGold once a day for BigHarvestAddTimes
        /// more collections on every field.</summary>
        [On(CG_GUILD_BIG_HARVEST)]
        void BigHarvest(In r)
        {
            var g = GuildOrRefuse();
            if (g == null) return;
            string error = role.BigHarvests >= BigHarvestsADay ? "No big harvests left today."
                : role.Prop(418) < GuildConst("BigHarvestNeedVipLv") ? "Your VIP level is too low."
                : !PayGold(GuildConst("BigHarvestNeedGold")) ? "Not enough gold." : null;
            if (error == null)
            {
                role.BigHarvests++;
                var c = Collections(role, g);
                for (int i = 0; i < GrainFields; i++) c[i] += GuildConst("BigHarvestAddTimes");
                SendCollections(g);
            }
            Send(GC_GUILD_BIG_HARVEST, new Out().Byte(error == null ? 1 : 0).Str(error ?? "Big harvest: more collections on every field.")
                .Int(BigHarvestsADay - role.BigHarvests).Str(""));
        }

        void SendCollections(Guild g)
        {
            var o = new Out().Short(GrainFields);
            foreach (var c in Collections(role, g)) o.Int(c);
            Send(GC_UPDATE_GUILD_COLLECTIONTIMES, o.Str(""));
        }

        /// <summary>What each member of a rank would get if the guild's provisions were shared out now (equal shares).</summary>
        int ProvisionShare(Guild g) => g.Provisions / g.Members.Count;

        [On(CG_GUILD_GIVE_PROVISIONS_INFO)]
        void ProvisionsInfo(In r)
        {
            var g = GuildOrRefuse();
            if (g == null) return;
            var ranks = g.Members.GroupBy(m => m.Rank).OrderBy(x => x.Key).ToList();
            var o = new Out().Short(ranks.Count);
            foreach (var rank in ranks) o.Int(rank.Key).Int(ProvisionShare(g)).Int(rank.Count()).Str("");
            Send(GC_GUILD_GIVE_PROVISIONS_INFO, o.Str(""));
        }

        /// <summary>The leader or a deputy shares the guild's provisions out among the members, once per GiveProvisionsCD seconds.</summary>
        [On(CG_GUILD_GIVE_PROVISIONS)]
        void GiveProvisions(In r)
        {
            var g = GuildOrRefuse();
            if (g == null) return;
            string error = RankOf(role) > 2 ? "Only the leader or a deputy can give out provisions."
                : Now - g.ProvisionsGivenAt < GuildConst("GiveProvisionsCD") * 1000L ? "Provisions were given out recently."
                : ProvisionShare(g) <= 0 ? "The granary is empty." : null;
            if (error == null)
            {
                int share = ProvisionShare(g);
                foreach (var m in Mates(g)) m.Provisions += share;
                g.Provisions -= share * g.Members.Count;
                g.ProvisionsGivenAt = Now;
                foreach (var s in state.Online.Where(s => s.Role != null && s.MyGuild == g))
                    s.Send(GC_UPDATE_GUILD_PERSONAL_PROVISIONS, new Out().Int(s.role.Provisions).Int(s.role.Honor).Int(g.Provisions).Str(""));
            }
            Send(GC_GUILD_GIVE_PROVISIONS, new Out().Byte(error == null ? 1 : 0).Str(error ?? "Provisions given out to every member.").Str(""));
        }

        // ---- Guild war ----

        /// <summary>The guild a guild fights: the first other guild, in the order the guilds were made.</summary>
        Guild Enemy(Guild g) => state.Guilds.FirstOrDefault(x => x != g);

        int WarAttacksLeft(Role r) => r.WarAttacks < 0 ? r.WarAttacks = WarAttacksADay : r.WarAttacks;

        /// <summary>The war runs until the end of the day (UTC).</summary>
        static long WarLeftMs => (long)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalMilliseconds;

        /// <summary>The war is on (InBattle) for a guild that meets the conditions; otherwise it opens the next day.</summary>
        bool WarOpen(Guild g) => g != null && g.Level >= WarNeedGuildLevel && g.Members.Count >= WarNeedMembers && g.WeekContrib >= WarNeedWeekContrib;

        [On(CG_GUILD_BATTLE_STATE)]
        void WarState(In r)
        {
            bool open = WarOpen(MyGuild);
            Send(GC_GUILD_BATTLE_STATE, new Out().Int(open ? 3 : 0).Int(open ? 0 : 1).Int(WarNeedGuildLevel).Int(WarNeedMembers).Int(WarNeedWeekContrib).Str(""));
        }

        /// <summary>The enemy's members hold the five cities in turn, strongest first.</summary>
        List<Role> Cities(Guild enemy)
        {
            var defenders = Mates(enemy).OrderByDescending(m => state.Power(m)).ToList();
            return Enumerable.Range(0, WarCities).Select(i => defenders[i % defenders.Count]).ToList();
        }

        [On(CG_GUILD_BATTLE_INFO)]
        void WarInfo(In r)
        {
            var g = MyGuild;
            var enemy = g == null ? null : Enemy(g);
            var o = new Out().Bool(WarOpen(g)).Bool(enemy != null).Bool(g != null).Str(g?.Name ?? "").Int(g?.WarRes ?? 0)
                .Str(enemy?.Name ?? "").Int(enemy?.WarRes ?? 0).Int(role.WarRes).Int(role.WarStars)
                .Int(WarAttacksLeft(role)).Int(WarBuysADay - role.WarBuys).Int(WarBuyCost);
            var cities = enemy == null ? new List<Role>() : Cities(enemy);
            o.Short(cities.Count);
            foreach (var c in cities)
            {
                var team = c.Heroes.Where(h => h.TeamPosition < 6).OrderBy(h => h.TeamPosition).ToList();
                o.Long(c.Uuid).Int(WarWinRes).Str(c.Name).Int(state.Power(c)).Short(team.Count);
                foreach (var h in team) o.Int(h.Level).Int(h.TemplateId).Int(h.TemplateId).Str("");
                o.Str("");
            }
            Send(GC_GUILD_BATTLE_BATTLING, o.Str("{\"t\":" + WarLeftMs + "}"));
        }

        [On(CG_GUILD_BATTLE_BUY_ATTACKTIMES)]
        void WarBuyAttacks(In r)
        {
            bool ok = role.WarBuys < WarBuysADay && PayGold(WarBuyCost);
            if (ok)
            {
                role.WarBuys++;
                role.WarAttacks = WarAttacksLeft(role) + 1;
            }
            Send(GC_GUILD_BATTLE_BUY_ATTACKTIMES, new Out().Byte(ok ? 1 : 0).Int(WarAttacksLeft(role)).Int(WarBuysADay - role.WarBuys).Int(WarBuyCost).Str(""));
        }

        /// <summary>A guild war attack on a city's defender (CG_START_PVP_BATTLE of PvpBattleType.GuildBattle): an attack is
        /// spent and the battle fought; a win takes the city's resources for the attacker and the guild and gives a star, a loss a little.</summary>
        [OnPvp(GuildBattleKind)]
        void WarAttack(long defenderId)
        {
            var g = MyGuild;
            var enemy = g == null ? null : Enemy(g);
            var defender = enemy?.Member(state.FindRole(defenderId) ?? role)?.Role;
            if (!WarOpen(g) || defender == null) { GuildFail("This city is not at war with your guild."); return; }
            if (WarAttacksLeft(role) <= 0) { GuildFail("No attacks left today."); return; }
            role.WarAttacks--;
            bool won = Fight(WarMap, LineUp(role), defender.Name, LineUp(defender, true)).Win;
            int res = won ? WarWinRes : WarLossRes, honor = res / 10;
            role.WarRes += res;
            role.Honor += honor;
            if (won) role.WarStars++;
            g.WarRes += res;
            if (won) g.WarWins++;
            role.WarRecords.Add((defender.Uuid, won));
            Send(GC_GUILD_BATTLE_RESULT, new Out().Bool(won).Int(res).Int(honor).Str(""));
        }

        Out RankRow(Out o, Role m, int rank, int res, bool won) =>
            o.Long(m.Uuid).Int(rank).Str(m.Name).Str(m.GuildName).Int(res).Int(state.Power(m)).Int(m.Level)
                .Int(m.Prop(418)).Int(m.TemplateId).Int(m.TemplateId).Bool(won).Str("");

        /// <summary>Type 1 ranks the players by the resources they took, 2 the guilds, 3 lists the role's own attacks.</summary>
        [On(CG_GUILD_BATTLE_RANK)]
        void WarRank(In r)
        {
            int type = r.Int();
            var g = MyGuild;
            var o = new Out().Int(type);
            var players = state.Guilds.SelectMany(Mates).Where(m => m.WarRes > 0).OrderByDescending(m => m.WarRes).ToList();
            var guilds = state.Guilds.Where(x => x.WarRes > 0).OrderByDescending(x => x.WarRes).ToList();
            if (type == 1)
            {
                o.Short(players.Count);
                for (int i = 0; i < players.Count; i++) RankRow(o, players[i], i + 1, players[i].WarRes, false);
            }
            else if (type == 2)
            {
                // A guild row: the leader's name, the guild's name, resources, wins (shown as power), level, flag.
                o.Short(guilds.Count);
                for (int i = 0; i < guilds.Count; i++)
                {
                    var x = guilds[i];
                    o.Long(x.Uuid).Int(i + 1).Str(x.Leader.Role.Name).Str(x.Name).Int(x.WarRes).Int(x.WarWins).Int(x.Level)
                        .Int(0).Int(x.FlagId).Int(x.Leader.Role.TemplateId).Bool(false).Str("");
                }
            }
            else
            {
                o.Short(role.WarRecords.Count);
                foreach (var (defender, won) in Enumerable.Reverse(role.WarRecords)) RankRow(o, state.FindRole(defender), 0, won ? WarWinRes : WarLossRes, won);
            }
            // The next round's extra attacks: one for every three stars.
            Send(GC_GUILD_BATTLE_RANK, o.Int(players.IndexOf(role) + 1).Int(role.WarRes).Int(role.WarStars / 3).Str(g?.Name ?? "")
                .Int(g == null ? 0 : guilds.IndexOf(g) + 1).Int(g?.WarRes ?? 0).Int(g?.WarWins ?? 0).Str(""));
        }

        [On(CG_GUILD_BATTLE_STAR_BONUS)]
        void WarStarBonuses(In r)
        {
            var o = new Out().Short(WarStarBonus.Length);
            foreach (var (star, reward) in WarStarBonus) o.Int(star).Int(reward).Str("");
            Send(GC_GUILD_BATTLE_STAR_BONUS, o.Str(""));
        }
    }
}
