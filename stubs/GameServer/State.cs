// Stand-in for the game server's storage: accounts, roles, heroes, items and currency in memory, seeded from the client's tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public partial class Hero
    {
        public long Uuid;
        public int TemplateId, Level = 1, Exp, ExpMax, Star, TeamPosition = 255;
    }

    public partial class Item
    {
        public string Uuid;
        public int TemplateId, Count = 1;
        public byte BagId, ItemType;
    }

    public partial class Role
    {
        public long Uuid;
        public string Name, Token;
        public byte Sex;
        public long CreateTime, LastLoginTime;
        public List<Hero> Heroes = new List<Hero>();
        public List<Item> Items = new List<Item>();
        /// <summary>Numeric player properties (RoleProperties 401..): level, exp, energy, gold, silver...</summary>
        public Dictionary<int, int> Props = new Dictionary<int, int>();
        public int Level => Props[408];
        public int TemplateId => Heroes[0].TemplateId;
    }

    public partial class Account
    {
        public string Name, Password;
        public List<Role> Roles = new List<Role>();
    }

    /// <summary>All accounts and roles, and the template rows the server needs.</summary>
    public partial class State
    {
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        /// <summary>The links open now, for answers that reach other players (chat, friends, guild).</summary>
        public readonly List<Session> Online = new List<Session>();
        /// <summary>The half-price goods (shop 7) bought on the whole server, per goods id.</summary>
        public readonly Dictionary<int, int> HalfPriceSold = new Dictionary<int, int>();
        readonly JsonElement heroRoot, heroTmpls, heroLvlUp, levelUp, funcTmpls, recover, itemCfg;
        readonly Random random = new Random();
        long nextId = DateTimeOffset.UtcNow.ToUnixTimeSeconds() * 1000;

        // Starting values no table holds (energy, endurance, purses); everything else comes from the tables.
        const int StartEnergy = 100, StartEndurance = 20, StartGold = 100, StartSilver = 10000, BagSize = 100;

        public State(string templates)
        {
            Func<string, JsonElement> load = n => JsonDocument.Parse(File.ReadAllText(Path.Combine(templates, n + ".json"))).RootElement;
            JsonElement hero = load("Hero"), lvl = load("LevelUp");
            heroRoot = hero;
            heroTmpls = hero.GetProperty("HeroTmpls");
            heroLvlUp = hero.GetProperty("LvlUpTmpls");
            levelUp = lvl.GetProperty("LevelUpTmpls");
            funcTmpls = lvl.GetProperty("FuncTmpls");
            recover = lvl.GetProperty("RecoverTmpls").EnumerateObject().First().Value;
            itemCfg = load("ItemConfig").GetProperty("CfgTmpls").EnumerateObject().First().Value;
        }

        public long NewId() => ++nextId;

        public Role FindRole(long uuid) => Accounts.Values.SelectMany(a => a.Roles).FirstOrDefault(r => r.Uuid == uuid);

        public bool NameTaken(string name) => Accounts.Values.SelectMany(a => a.Roles).Any(r => r.Name == name);

        IEnumerable<JsonElement> Heroes => heroTmpls.EnumerateObject().Select(p => p.Value);

        /// <summary>The lord hero for a sex (0 male, 1 female): a "player_" model row with Gender sex + 1.</summary>
        JsonElement PlayerTemplate(byte sex) =>
            Heroes.Where(h => h.GetProperty("Model").GetString().StartsWith("player_")).OrderBy(h => h.GetProperty("Gender").GetInt32() == sex + 1 ? 0 : 1).First();

        /// <summary>A free name made from the lord template's name, e.g. "Lady 4821".</summary>
        public string RandomName(byte sex)
        {
            string baseName = PlayerTemplate(sex).GetProperty("Name").GetString(), name;
            do name = baseName + " " + random.Next(1000, 10000); while (NameTaken(name));
            return name;
        }

        public Role CreateRole(Account account, byte sex, string name)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var role = new Role { Uuid = NewId(), Name = name, Sex = sex, CreateTime = now, LastLoginTime = now };
            // The lord takes team slot 0; the slots open at level 1 (Hero TeamPositionTmpls) are filled
            // with the lowest-star ordinary heroes.
            role.Heroes.Add(NewHero(PlayerTemplate(sex), 0));
            int openSlots = Hero("TeamPositionTmpls").Count(p => p.GetProperty("OpenLevel").GetInt32() <= 1);
            var others = Heroes.Where(h => !h.GetProperty("Model").GetString().StartsWith("player_") && !h.GetProperty("ExpHero").GetBoolean())
                .OrderBy(h => h.GetProperty("Star").GetInt32()).Take(openSlots - 1).ToList();
            for (int i = 0; i < others.Count; i++) role.Heroes.Add(NewHero(others[i], i + 1));
            // The default equipment named in ItemConfig goes into the equipment bag (2).
            foreach (var p in itemCfg.EnumerateObject().Where(p => p.Name.StartsWith("Default")))
            {
                role.Items.Add(new Item { Uuid = NewId().ToString(), TemplateId = p.Value.GetInt32(), BagId = 2, ItemType = 3 });
            }
            var rec = recover;
            role.Props = new Dictionary<int, int>
            {
                [401] = 0, [402] = LevelNeedExp(1), [404] = StartEnergy, [405] = StartEnergy, [406] = StartEndurance, [407] = StartEndurance,
                [408] = 1, [409] = StartGold, [410] = 0, [412] = StartSilver, [415] = BagSize, [416] = BagSize, [417] = BagSize,
                [418] = 0, [419] = sex, [421] = BagSize, [445] = rec.GetProperty("EnergyRecoverTimeSecs").GetInt32(),
                [446] = rec.GetProperty("EnduranceRecoverTimeSecs").GetInt32(), [444] = rec.GetProperty("AtkFlagRecoverTimeSecs").GetInt32(),
                [447] = role.Heroes[0].TemplateId, [457] = role.Heroes[0].TemplateId,
            };
            SeedHeroJobs(role);
            role.Props[449] = Power(role);
            StartProps(role);
            role.Heroes[0].Level = role.Level; // the lord's level is the role's (the client never levels the lord)
            SeedEquipment(role);
            account.Roles.Add(role);
            return role;
        }

        IEnumerable<JsonElement> Hero(string table) => heroRoot.GetProperty(table).EnumerateObject().Select(p => p.Value);

        Hero NewHero(JsonElement tmpl, int position)
        {
            int star = tmpl.GetProperty("Star").GetInt32();
            var needExp = heroLvlUp.GetProperty("1").GetProperty("NeedExp");
            int expMax = needExp[Math.Clamp(star - 1, 0, needExp.GetArrayLength() - 1)].GetInt32();
            return new Hero { Uuid = NewId(), TemplateId = tmpl.GetProperty("Id").GetInt32(), Star = star, ExpMax = expMax, TeamPosition = position };
        }

        public int LevelNeedExp(int level) =>
            levelUp.TryGetProperty(level.ToString(), out var row) ? row.GetProperty("LevelUpNeedExp").GetInt32() : 0;

        /// <summary>Team power: each team hero's base attack, defences and a tenth of its hp.</summary>
        public int Power(Role role) => role.Heroes.Where(h => h.TeamPosition != 255).Sum(h =>
        {
            var t = heroTmpls.GetProperty(h.TemplateId.ToString());
            return t.GetProperty("InitAtk").GetInt32() + t.GetProperty("InitHp").GetInt32() / 10 + t.GetProperty("InitPhyDef").GetInt32() + t.GetProperty("InitMagDef").GetInt32();
        });

        /// <summary>Function ids (LevelUp FuncTmpls) whose OpenLevel the role has reached.</summary>
        public List<short> OpenFuncs(Role role) => funcTmpls.EnumerateObject()
            .Where(p => p.Value.GetProperty("OpenLevel").GetInt32() <= role.Level).Select(p => short.Parse(p.Name)).ToList();
    }
}
