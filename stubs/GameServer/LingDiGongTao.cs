// Stand-in for the game server's territories: the cities a role has taken (one after another, each by winning its
// territory stage, a RaidType 6 stage of Raid.json, through Battle.cs), a hero sent to patrol a city in a chosen way
// (Lingdi PatrolTmpls) for a chosen time (PatrolCostTmpls) at its cost, the drops of each interval (DropTmpls) and the
// hero's fragments taken when the patrol ends, a riot breaking out on the way (no finds while it stands), friends'
// territories (Friend.cs's friend list) and a friend quelling a riot for gold, a few times a day; the tower's reminders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>A riot at a patrol interval (0 based); quelled at QuellTime (ms) by QuellName.</summary>
    public class CityRiot
    {
        public int Index;
        public long QuellTime;
        public string QuellName = "";
    }

    /// <summary>A city taken (Lingdi LingdiTmpls id); while Start &gt; 0 its hero patrols it in PatrolType for TimeType.</summary>
    public class City
    {
        public int TemplateId, HeroId, PatrolType, TimeType, Chips;
        public long Start;
        public List<int> Drops = new List<int>();
        public List<CityRiot> Riots = new List<CityRiot>();
    }

    public partial class Role
    {
        /// <summary>The cities taken, in the order of the LingdiTmpls chain; riots quelled on QuellDay.</summary>
        public List<City> Cities = new List<City>();
        public int Quelled;
        public DateTime QuellDay = DateTime.UtcNow.Date;
    }

    public partial class Session
    {
        // Values no table holds: the quells a role may do a day; the raid type of territory stages.
        public const int QuellsADay = 5, LingdiRaidType = 6;
        const int RewardFragment = 4;

        int QuellsLeft()
        {
            if (role.QuellDay != DateTime.UtcNow.Date)
            {
                role.QuellDay = DateTime.UtcNow.Date;
                role.Quelled = 0;
            }
            return QuellsADay - role.Quelled;
        }

        JsonElement LingdiRow(string table, int id) => state.Row("Lingdi", table, id).Value;
        long PatrolTotal(City c) => I(LingdiRow("PatrolCostTmpls", c.TimeType), "PatrolTotalTime") * 3600000L;
        long PatrolInterval(City c) => I(LingdiRow("PatrolTmpls", c.PatrolType), "PatrolInterval") * 1000L;

        /// <summary>A new patrol's start: now, or on a run's server with GAMESERVER_PATROL_SECONDS set, put back so that
        /// the patrol ends that many seconds after it is sent (the intervals before reached already).</summary>
        long PatrolStart(City c) => int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_PATROL_SECONDS"), out int s)
            && s * 1000L < PatrolTotal(c) ? Now - PatrolTotal(c) + s * 1000L : Now;

        /// <summary>1 free, 2 patrolling, 3 patrol over (its rewards wait).</summary>
        static byte CityStatus(City c, long total) => (byte)(c.Start == 0 ? 1 : Now < c.Start + total ? 2 : 3);

        /// <summary>The intervals a patrol has reached (the first drops as it starts), at most its whole time.</summary>
        int Reached(City c) => c.Start == 0 ? 0 : (int)Math.Min(c.Drops.Count, (Now - c.Start) / PatrolInterval(c) + 1);

        /// <summary>The drops of the intervals reached that a riot did not stop: an interval after a riot broke out, up to
        /// the one its quell fell in (to the end while it stands), finds nothing.</summary>
        List<int> Found(City c, int reached) => Enumerable.Range(0, reached)
            .Where(i => !c.Riots.Any(x => x.Index < i && (x.QuellTime == 0 || i <= (x.QuellTime - c.Start) / PatrolInterval(c))))
            .Select(i => c.Drops[i]).ToList();

        void WriteCity(Out o, City c)
        {
            long total = c.Start == 0 ? 0 : PatrolTotal(c);
            int reached = Reached(c);
            var riots = c.Riots.Where(x => x.Index < reached).ToList();
            var found = Found(c, reached);
            o.Int(c.TemplateId).Int(c.HeroId).Byte(CityStatus(c, total)).Long(c.Start).Int((int)Math.Max(0, c.Start + total - Now))
                .Int(c.PatrolType).Int(c.TimeType).Short(found.Count);
            foreach (int d in found) o.Int(d);
            o.Int(CityStatus(c, total) == 3 ? c.Chips : 0).Short(riots.Count);
            foreach (var x in riots) o.Int(x.Index).Long(x.QuellTime).Str(x.QuellName).Str("");
            o.Str("");
        }

        Out Cities(Out o, Role who)
        {
            o.Short(who.Cities.Count);
            foreach (var c in who.Cities) WriteCity(o, c);
            return o;
        }

        /// <summary>The challenge tower's territory reminders: 906 while a city taken is free to patrol, 907 while a patrol
        /// is over with its rewards waiting.</summary>
        IEnumerable<(int, int)> LingdiReminders() => new[]
        {
            (906, role.Cities.Any(c => c.Start == 0) ? 1 : 0),
            (907, role.Cities.Any(c => c.Start != 0 && CityStatus(c, PatrolTotal(c)) == 3) ? 1 : 0),
        };

        /// <summary>A rioting city: a riot broken out and not quelled.</summary>
        bool Rioting(City c) => c.Start != 0 && Now < c.Start + PatrolTotal(c) && c.Riots.Any(x => x.Index < Reached(c) && x.QuellTime == 0);

        /// <summary>The role's cities and the quells it has left today.</summary>
        [On(CG_LINGDI)]
        void Lingdi(In r) => Send(GC_LINGDI, Cities(new Out().Int(QuellsLeft()), role).Str(""));

        /// <summary>The next city to take: the first of the chain, or the one after the last taken.</summary>
        int NextCity()
        {
            var rows = state.Rows("Lingdi", "LingdiTmpls").ToList();
            if (role.Cities.Count == 0) return rows.Count == 0 ? 0 : rows[0].Id;
            return I(LingdiRow("LingdiTmpls", role.Cities[^1].TemplateId), "NextLingdiId");
        }

        /// <summary>A territory stage (CG_START_PVE_BATTLE of a RaidType 6 stage, from Mission.cs): only the next city's
        /// stage; the team fights as many monsters as a new role fields, sharing the stage's recommended power; a win
        /// takes the city and gives the stage's box.</summary>
        void LingdiBattle(int stageId)
        {
            int next = NextCity();
            if (next == 0 || I(LingdiRow("LingdiTmpls", next), "StageId") != stageId) { Refuse("Take the city before this one first."); return; }
            var stage = Stage(stageId);
            int count = state.Rows("Hero", "TeamPositionTmpls").Count(p => I(p.Row, "OpenLevel") <= 1);
            var monsters = state.Rows("Monster", "MonsterTmpls").Select(m => m.Id).ToList();
            int first = role.Cities.Count % monsters.Count;
            var ids = Enumerable.Range(0, count).Select(i => monsters[(first + i) % monsters.Count]);
            var o = Fight(I(Raid(I(stage, "RaidId")), "MapId"), LineUp(role), stage.GetProperty("StageName").GetString(),
                MonsterFighters(ids, stage.GetProperty("DifficultyGroup")[0].GetProperty("RecomPower").GetInt32() / count, stage.GetProperty("StageName").GetString()));
            if (!o.Win) return;
            role.Cities.Add(new City { TemplateId = next });
            GiveReward(I(stage, "StageBox"));
        }

        /// <summary>Sends a hero to patrol a free city: a hero of the role, not the lord, of PatrolHeroMinStar or more, not
        /// patrolling elsewhere; the way's VIP level; the cost of the way for the time. The drops of each interval are drawn
        /// now (DropTmpls), so are the fragments (BaseHeroChipCount, one more at ExtraHeroChipDropRate %) and one riot.</summary>
        [On(CG_LINGDI_PATROL)]
        void LingdiPatrol(In r)
        {
            int heroId = r.Int(), cityId = r.Int(), way = r.Int(), time = r.Int();
            var city = role.Cities.FirstOrDefault(c => c.TemplateId == cityId);
            var wayRow = state.Row("Lingdi", "PatrolTmpls", way);
            var timeRow = state.Row("Lingdi", "PatrolCostTmpls", time);
            var cost = timeRow?.GetProperty("PatrolCost").EnumerateArray().FirstOrDefault(c => I(c, "PatrolType") == way);
            var hero = role.Heroes.FirstOrDefault(h => h.TemplateId == heroId && h != role.Heroes[0]);
            string error = city == null ? "You do not hold this city." : city.Start != 0 ? "This city is already patrolled."
                : wayRow == null || cost == null || cost.Value.ValueKind == JsonValueKind.Undefined ? "Choose a way and a time to patrol."
                : hero == null ? "Choose a hero to patrol." : role.Cities.Any(c => c.Start != 0 && c.HeroId == heroId) ? "This hero is patrolling another city."
                : state.HeroTmpl(heroId).GetProperty("Star").GetInt32() < I(state.Rows("Lingdi", "BaseTmpls").First().Row, "PatrolHeroMinStar") ? "This hero has too few stars to patrol."
                : Prop(PropVip) < I(wayRow.Value, "VipLevelLimit") ? "This way opens at VIP " + I(wayRow.Value, "VipLevelLimit") + "."
                : Has(RewardCurrency, I(cost.Value, "CostKey")) < I(cost.Value, "CostVal") ? "You cannot pay for this patrol." : null;
            if (error != null) { Refuse(error); return; }
            Pay(I(cost.Value, "CostKey"), I(cost.Value, "CostVal"));
            city.HeroId = heroId;
            city.PatrolType = way;
            city.TimeType = time;
            city.Start = PatrolStart(city);
            var random = new Random((int)(city.Start % int.MaxValue));
            var drops = state.Rows("Lingdi", "DropTmpls").Select(d => d.Id).ToList();
            int times = (int)(PatrolTotal(city) / PatrolInterval(city));
            city.Drops = Enumerable.Range(0, times).Select(_ => drops[random.Next(drops.Count)]).ToList();
            city.Chips = I(timeRow.Value, "BaseHeroChipCount") + (random.Next(100) < I(timeRow.Value, "ExtraHeroChipDropRate") ? 1 : 0);
            city.Riots = times > 1 ? new List<CityRiot> { new CityRiot { Index = random.Next(1, times) } } : new List<CityRiot>();
            Send(GC_LINGDI_PATROL, WriteCityOut(city));
        }

        Out WriteCityOut(City c)
        {
            var o = new Out();
            WriteCity(o, c);
            return o.Str("");
        }

        /// <summary>Takes the rewards of a patrol that has ended: every drop no riot stopped and the hero's fragments; the city is
        /// free again.</summary>
        [On(CG_LINGDI_RECIEVE_REWARD)]
        void LingdiReward(In r)
        {
            int cityId = r.Int();
            var city = role.Cities.FirstOrDefault(c => c.TemplateId == cityId);
            if (city == null || city.Start == 0 || CityStatus(city, PatrolTotal(city)) != 3) { Refuse("This patrol has not ended."); return; }
            foreach (int d in Found(city, city.Drops.Count))
            {
                var drop = LingdiRow("DropTmpls", d);
                Give(I(drop, "RewardType"), I(drop, "RewardTemplateId"), I(drop, "RewardCount"));
            }
            role.Spirits[city.HeroId] = (role.Spirits.TryGetValue(city.HeroId, out var n) ? n : 0) + city.Chips;
            Send(GC_HERO_SPIRIT_UPDATE, new Out().Int(city.HeroId).Int(role.Spirits[city.HeroId]).Str("").Str(""));
            city.Start = 0;
            city.Drops = new List<int>();
            city.Riots = new List<CityRiot>();
            Send(GC_LINGDI_RECIEVE_REWARD_SUCC, new Out().Int(cityId).Str(""));
        }

        /// <summary>The role's friends with their cities: taken, patrolled, rioting.</summary>
        [On(CG_LINGDI_FRIENDS)]
        void LingdiFriends(In r)
        {
            var o = new Out().Short(role.Friends.Count);
            foreach (var x in role.Friends)
            {
                bool online = state.Online.Any(s => s.Role == x);
                o.Long(x.Uuid).Str(x.Name).Int(x.Level).Int(x.TemplateId).Long(x.LastLoginTime).Long(online ? x.LastLoginTime - 1 : x.LastLoginTime)
                    .Int(x.Cities.Count).Int(x.Cities.Count(c => c.Start != 0 && Now < c.Start + PatrolTotal(c))).Int(x.Cities.Count(Rioting))
                    .Int(x.TemplateId).Str("");
            }
            Send(GC_LINGDI_FRIENDS, o.Str(""));
        }

        Role Friend(long uuid) => role.Friends.FirstOrDefault(x => x.Uuid == uuid);

        /// <summary>A friend's cities.</summary>
        [On(CG_LINGDI_FRIEND)]
        void LingdiFriend(In r)
        {
            var friend = Friend(r.Long());
            if (friend == null) { Refuse("This role is not your friend."); return; }
            Send(GC_LINGDI_FRIEND, Cities(new Out().Long(friend.Uuid), friend).Str(""));
        }

        /// <summary>Quells the riot of a friend's patrolled city: one of the day's quells, for ZhenyaGiveYuanbao gold.</summary>
        [On(CG_LINGDI_ZHENYA)]
        void LingdiZhenya(In r)
        {
            int cityId = r.Int();
            var friend = Friend(r.Long());
            var city = friend?.Cities.FirstOrDefault(c => c.TemplateId == cityId);
            string error = city == null ? "This role is not your friend." : !Rioting(city) ? "There is no riot to quell."
                : QuellsLeft() <= 0 ? "No quells left today." : null;
            if (error != null) { Refuse(error); return; }
            var riot = city.Riots.First(x => x.Index < Reached(city) && x.QuellTime == 0);
            riot.QuellTime = Now;
            riot.QuellName = role.Name;
            role.Quelled++;
            Give(RewardCurrency, 1, I(state.Rows("Lingdi", "BaseTmpls").First().Row, "ZhenyaGiveYuanbao"));
            Send(GC_LINGDI_ZHENYA_SUCC, new Out().Long(friend.Uuid).Long(riot.QuellTime).Str(""));
            Send(GC_LINGDI_REFRESH_ZHENYA_TIMES, new Out().Int(QuellsLeft()).Str(""));
        }
    }
}
