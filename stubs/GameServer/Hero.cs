// Stand-in for the game server's hero answers: level up by eating hero cards, break through, compose from fragments,
// sell, atlas, fate, train and awaken, computed from the role's heroes and items and the Hero/Item/Awake tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Hero
    {
        /// <summary>Break-through level (606), fate level and value (610, 611), awaken id (612).</summary>
        public int Improve, Fate = 1, FateValue, AwakeId;
        /// <summary>Trained growth per attribute key (HERO_HP..), and the last unsaved training result.</summary>
        public Dictionary<int, int> Trained = new Dictionary<int, int>();
        public Dictionary<int, int> PendingTrain;
    }

    public partial class Role
    {
        /// <summary>Hero fragments: template id → count.</summary>
        public Dictionary<int, int> Spirits = new Dictionary<int, int>();
        /// <summary>Every hero template the role ever owned (the hero atlas).</summary>
        public HashSet<int> Atlas = new HashSet<int>();
    }

    public partial class State
    {
        // Items and fragments a new role gets for the hero jobs (counts; the ids come from the tables).
        const int SeedExpHeroes = 2, SeedItemCount = 10;

        public JsonElement HeroTmpl(int id) => heroTmpls.GetProperty(id.ToString());
        public JsonElement HeroConfig => Hero("ConfigTmpls").First();

        /// <summary>The rows of a table of Hero.json, in file order.</summary>
        public IEnumerable<JsonElement> HeroRows(string table) => Hero(table);

        /// <summary>Exp to go from a level to the next for a star (Hero LvlUpTmpls NeedExp by star - 1); 0 past the table.</summary>
        public int HeroNeedExp(int level, int star) =>
            heroLvlUp.TryGetProperty(level.ToString(), out var row) ? row.GetProperty("NeedExp")[Math.Clamp(star - 1, 0, 5)].GetInt32() : 0;

        /// <summary>A new role's bench and bag for the hero jobs: two exp heroes and a benched hero, the break, fate and
        /// train items of the Hero config, a whole set of fragments of one hero and a part of another.</summary>
        public void SeedHeroJobs(Role role)
        {
            var exp = Heroes.First(h => h.GetProperty("ExpHero").GetBoolean());
            for (int i = 0; i < SeedExpHeroes; i++) role.Heroes.Add(NewHero(exp, 255));
            var bench = Heroes.Where(h => !h.GetProperty("Model").GetString().StartsWith("player_") && !h.GetProperty("ExpHero").GetBoolean()
                && role.Heroes.All(x => x.TemplateId != h.GetProperty("Id").GetInt32())).OrderBy(h => h.GetProperty("Star").GetInt32()).ToList();
            role.Heroes.Add(NewHero(bench[0], 255));
            // The first fragments make a whole hero, the second fall short.
            role.Spirits[bench[1].GetProperty("Id").GetInt32()] = bench[1].GetProperty("ComposeCount").GetInt32();
            role.Spirits[bench[2].GetProperty("Id").GetInt32()] = bench[2].GetProperty("ComposeCount").GetInt32() / 2;
            var cfg = HeroConfig;
            var costItems = Hero("ImproveTmpls").SelectMany(t => t.GetProperty("CostTemp").EnumerateArray()).Select(c => c.GetProperty("CostItemId").GetInt32())
                .Concat(new[] { cfg.GetProperty("FateItemId").GetInt32(), cfg.GetProperty("TrainItemId").GetInt32() }).Distinct();
            foreach (int id in costItems)
            {
                role.Items.Add(new Item { Uuid = NewId().ToString(), TemplateId = id, Count = SeedItemCount, BagId = 1, ItemType = 1 });
            }
            foreach (var h in role.Heroes) role.Atlas.Add(h.TemplateId);
            role.Props[403] = role.Heroes[0].TemplateId;
            // Two of each awakening item the lord's first awakening wears.
            var lordAwake = AwakeRow(role.Heroes[0]).Row;
            if (lordAwake != null)
                foreach (var x in lordAwake.Value.GetProperty("CostItemIds").EnumerateArray()) role.AwakeItems[x.GetInt32()] = 2;
            SeedFashions(role);
        }

        /// <summary>A hero's properties as GC_HEROS sends them: exp, exp max, level, star, team position, break level, lock,
        /// fate level and value, awakening row, and hp/attack/defences from the template's base, its per-level gains and
        /// break additions, plus the trained growth, the awakening row's extras and the worn pieces' stats (WornStats);
        /// the attack goes again under 328, which the line-up's property panel reads.</summary>
        public (int, int)[] HeroProps(Hero h)
        {
            var t = HeroTmpl(h.TemplateId);
            var adds = t.GetProperty("ImproveAddtionProp");
            var add = adds[Math.Min(h.Improve, adds.GetArrayLength() - 1)];
            var awake = AwakeRow(h).Row;
            var worn = WornStats(h);
            Func<string, string, int, int> stat = (init, key, trainKey) => t.GetProperty(init).GetInt32() + add.GetProperty("Addtion" + key).GetInt32()
                + add.GetProperty("LevelAdd" + key).GetInt32() * (h.Level - 1) + h.Trained.GetValueOrDefault(trainKey)
                + (awake?.GetProperty("AddExtra" + key + "Props").GetInt32() ?? 0) + worn.GetValueOrDefault(trainKey);
            h.ExpMax = HeroNeedExp(h.Level, h.Star);
            int atk = stat("InitAtk", "Atk", 302);
            return new[] { (601, h.Exp), (602, h.ExpMax), (603, h.Level), (604, h.Star), (605, h.TeamPosition), (606, h.Improve), (607, 0),
                (610, h.Fate), (611, h.FateValue), (612, h.AwakeId),
                (301, stat("InitHp", "Hp", 301)), (302, atk), (328, atk), (304, stat("InitPhyDef", "PhyDef", 304)), (306, stat("InitMagDef", "MagDef", 306)) };
        }

        /// <summary>The stats the equipment and treasures worn in the hero's team position add, by attribute key: each
        /// AttrAmends row's BaseVal plus ValPL a level above 1, as the equipment and treasure windows show them; for the
        /// lord also each destiny star lit so far (Destiny DesTmpls Propertys, BeginDestinyId to the role's DestinyId).</summary>
        Dictionary<int, int> WornStats(Hero h)
        {
            var owner = Accounts.Values.SelectMany(a => a.Roles).FirstOrDefault(r => r.Heroes.Contains(h));
            var stats = new Dictionary<int, int>();
            foreach (var it in owner?.Items.Where(i => h.TeamPosition < State.TeamSize && i.WearIndex == h.TeamPosition) ?? Enumerable.Empty<Item>())
            {
                var row = ItemRow(it.ItemType == 4 ? "TreasureItemTmpls" : "EquipItemTmpls", it.TemplateId).Value;
                foreach (var a in row.GetProperty("AttrAmends").EnumerateObject().Select(p => p.Value))
                {
                    int key = a.GetProperty("Key").GetInt32();
                    stats[key] = stats.GetValueOrDefault(key) + (int)(a.GetProperty("BaseVal").GetDouble() + a.GetProperty("ValPL").GetDouble() * (it.Level - 1));
                }
            }
            if (owner?.DestinyId > 0 && owner.Heroes[0] == h)
                for (int id = DestinyBase.GetProperty("BeginDestinyId").GetInt32(); ; )
                {
                    var star = Row("Destiny", "DesTmpls", id).Value;
                    foreach (var p in star.GetProperty("Propertys").EnumerateObject().Select(p => p.Value))
                        stats[p.GetProperty("Key").GetInt32()] = stats.GetValueOrDefault(p.GetProperty("Key").GetInt32()) + (int)p.GetProperty("Val").GetDouble();
                    if (id == owner.DestinyId) break;
                    id = star.GetProperty("NextId").GetInt32();
                }
            return stats;
        }

        /// <summary>A hero's awakening row (Awake HeroAwakeTmpls): its AwakeId, else its template's row of AwakeBaseId 0,
        /// which the hero then keeps; (0, null) for a template without rows.</summary>
        public (int Id, JsonElement? Row) AwakeRow(Hero h)
        {
            if (h.AwakeId == 0) h.AwakeId = NextAwakeId(h.TemplateId, 0, -1);
            return (h.AwakeId, h.AwakeId == 0 ? null : Row("Awake", "HeroAwakeTmpls", h.AwakeId));
        }

        /// <summary>The row of a hero template whose awakening (HeroAwakeBaseTmpls) follows star/level as the client
        /// steps it (ten levels a star); 0 when there is none.</summary>
        public int NextAwakeId(int templateId, int star, int level)
        {
            (star, level) = level < 9 ? (star, level + 1) : (star + 1, 0);
            var bases = Rows("Awake", "HeroAwakeBaseTmpls").Where(b => b.Row.GetProperty("AwakeStar").GetInt32() == star
                && b.Row.GetProperty("AwakeLevel").GetInt32() == level).Select(b => b.Id).ToList();
            return Rows("Awake", "HeroAwakeTmpls").Where(a => a.Row.GetProperty("HeroTempId").GetInt32() == templateId
                && bases.Contains(a.Row.GetProperty("AwakeBaseId").GetInt32())).Select(a => a.Id).FirstOrDefault();
        }

        /// <summary>The awakening items the hero wears, in the places of its row's CostItemIds (0 for an empty one).</summary>
        public List<int> WornAwakePlaces(Hero h) => AwakeRow(h).Row?.GetProperty("CostItemIds").EnumerateArray()
            .Select(x => h.WornAwakeItems.Contains(x.GetInt32()) ? x.GetInt32() : 0).ToList() ?? new List<int>();

        /// <summary>A hero record's extra info as the awakening views read it: the awakening row's hp, attack and
        /// defence extras (keys 1 to 4) and the worn places (5); empty for a hero that cannot awaken.</summary>
        public string HeroExtra(Hero h)
        {
            var row = AwakeRow(h).Row;
            if (row == null) return "";
            var r = row.Value;
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["1"] = r.GetProperty("AddExtraHpProps").GetInt32(), ["2"] = r.GetProperty("AddExtraAtkProps").GetInt32(),
                ["3"] = r.GetProperty("AddExtraPhyDefProps").GetInt32(), ["4"] = r.GetProperty("AddExtraMagDefProps").GetInt32(),
                ["5"] = WornAwakePlaces(h),
            });
        }

        /// <summary>Exp a hero gives when eaten: its base, the exp of its levels so far at its own star, and its current exp.</summary>
        public int BeEatExp(Hero h)
        {
            var t = HeroTmpl(h.TemplateId);
            int exp = t.GetProperty("BeEatBaseExp").GetInt32() + h.Exp;
            for (int i = 1; i < h.Level; i++) exp += HeroNeedExp(i, h.Star);
            return exp;
        }
    }

    public partial class Session
    {
        /// <summary>The fragment list that closes GC_HEROS.</summary>
        Out HeroSpirits(Out o)
        {
            o.Short(role.Spirits.Count);
            foreach (var s in role.Spirits) o.Int(s.Key).Int(s.Value).Str("");
            return o;
        }

        Out WriteHero(Out o, Hero h)
        {
            var props = state.HeroProps(h);
            o.Long(h.Uuid).Int(h.TemplateId).Int(h.Improve).Int(h.Level).Int(h.Exp).Int(h.Fate).Bool(false).Byte(h.TeamPosition).Short(0).Short(props.Length);
            foreach (var (k, v) in props) o.Int(k).Int(v).Str("");
            return o.Str(state.HeroExtra(h));
        }

        /// <summary>Sends a hero's properties again (role type 2 of GC_PROPERTY_CHANGED_NUMBER).</summary>
        public void SendHeroProps(Hero h)
        {
            var props = state.HeroProps(h);
            var o = new Out().Short(2).Long(h.Uuid).Short(props.Length);
            foreach (var (k, v) in props) o.Int(k).Int(v).Str("");
            Send(GC_PROPERTY_CHANGED_NUMBER, o.Str(""));
        }

        Hero FindHero(long uuid) => role.Heroes.FirstOrDefault(h => h.Uuid == uuid);

        /// <summary>Level up: the chosen bench heroes are eaten, their exp (and as much silver) added, levels raised by the
        /// level table up to the role's level and the Hero config's MaxLevel.</summary>
        [On(CG_HERO_STRENGTH)]
        void HeroStrength(In r)
        {
            long uuid = r.Long();
            byte type = r.Byte();
            var cards = new List<long>();
            for (int i = r.Byte() << 8 | r.Byte(); i > 0; i--) cards.Add(r.Long());
            var hero = FindHero(uuid);
            var eaten = cards.Select(FindHero).ToList();
            if (hero == null || cards.Count == 0 || eaten.Any(h => h == null || h == hero || h.TeamPosition != 255
                || !state.HeroTmpl(h.TemplateId).GetProperty("CanBeEat").GetBoolean()))
            {
                Refuse("Choose heroes off the team to feed.");
                return;
            }
            int exp = eaten.Sum(state.BeEatExp);
            if (Purse(3) < exp)
            {
                Refuse("Not enough silver.");
                return;
            }
            if (hero.Level >= role.Level)
            {
                Refuse("A hero cannot pass the lord's level.");
                return;
            }
            int max = Math.Min(state.HeroConfig.GetProperty("MaxLevel").GetInt32(), role.Level);
            hero.Exp += exp;
            while (hero.Level < max && hero.Exp >= state.HeroNeedExp(hero.Level, hero.Star))
            {
                hero.Exp -= state.HeroNeedExp(hero.Level, hero.Star);
                hero.Level++;
            }
            Pay(3, exp);
            role.Heroes.RemoveAll(eaten.Contains);
            var del = new Out().Short(cards.Count);
            foreach (long c in cards) del.Long(c);
            Send(GC_HERO_DEL, del.Str(""));
            SendHeroProps(hero);
            
            var o = new Out().Long(uuid).Byte(type).Short(cards.Count);
            foreach (long c in cards) o.Long(c);
            Send(GC_HERO_STRENGTH_SUCC, o.Str(""));
        }

        /// <summary>Break through: the Hero ImproveTmpls row of the hero's star and next break level (LeaderImproveTmpls for the
        /// lord) names the hero level needed, the silver, the items and the copies of the hero spent.</summary>
        [On(CG_HERO_IMPROVE)]
        void HeroImprove(In r)
        {
            var hero = FindHero(r.Long());
            bool lord = hero == role.Heroes[0];
            var row = hero == null ? (JsonElement?)null : state.HeroRows(lord ? "LeaderImproveTmpls" : "ImproveTmpls")
                .Where(t => t.GetProperty("Star").GetInt32() == hero.Star && t.GetProperty("ImproveLevel").GetInt32() == hero.Improve + 1).Cast<JsonElement?>().FirstOrDefault();
            if (row == null)
            {
                Refuse("This hero cannot break through further.");
                return;
            }
            var t = row.Value;
            int needLevel = lord ? t.GetProperty("MinLeaderLevel").GetInt32() : t.GetProperty("MinHeroLevel").GetInt32();
            var items = t.GetProperty("CostTemp").EnumerateArray().Select(c => (Id: c.GetProperty("CostItemId").GetInt32(), Count: c.GetProperty("CostCount").GetInt32())).ToList();
            var cards = lord ? new List<Hero>() : role.Heroes.Where(h => h != hero && h.TemplateId == hero.TemplateId && h.TeamPosition == 255)
                .Take(t.GetProperty("CostCardsCount").GetInt32()).ToList();
            int silver = t.GetProperty("CostSilver").GetInt32();
            string error = hero.Level < needLevel ? "Needs level " + needLevel + "."
                : !lord && cards.Count < t.GetProperty("CostCardsCount").GetInt32() ? "Not enough copies of this hero."
                : items.Any(i => Has(RewardItem, i.Id) < i.Count) ? "Not enough break stones."
                : Purse(3) < silver ? "Not enough silver." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            Pay(3, silver);
            foreach (var i in items) Take(RewardItem, i.Id, i.Count);
            if (cards.Count > 0)
            {
                role.Heroes.RemoveAll(cards.Contains);
                var del = new Out().Short(cards.Count);
                foreach (var c in cards) del.Long(c.Uuid);
                Send(GC_HERO_DEL, del.Str(""));
            }
            hero.Improve++;
            SendHeroProps(hero);
            Send(GC_HERO_IMPROVE_SUCC, new Out().Long(hero.Uuid).Str(""));
        }

        /// <summary>Compose: a hero's whole set of fragments (its ComposeCount) becomes the hero.</summary>
        [On(CG_HERO_COMPOSE)]
        void HeroCompose(In r)
        {
            int id = r.Int();
            int need = role.Spirits.ContainsKey(id) ? state.HeroTmpl(id).GetProperty("ComposeCount").GetInt32() : 0;
            if (need == 0 || role.Spirits[id] < need || !state.HeroTmpl(id).GetProperty("CanCompose").GetBoolean())
            {
                Refuse("Not enough fragments.");
                return;
            }
            int rest = role.Spirits[id] -= need;
            if (rest == 0) role.Spirits.Remove(id);
            var hero = state.NewHero(id);
            role.Heroes.Add(hero);
            role.Atlas.Add(id);
            Send(GC_HERO_ADD, WriteHero(new Out().Short(1), hero).Str(""));
            Send(GC_HERO_COMPOSE_SUCC, new Out().Long(hero.Uuid).Int(id).Int(rest).Str(""));
        }

        /// <summary>The fate row (Hero FateTmpls) of a hero's fate level.</summary>
        JsonElement? FateRow(Hero h) => state.HeroRows("FateTmpls").Skip(h.Fate - 1).Cast<JsonElement?>().FirstOrDefault();

        [On(CG_REQ_HERO_FATE)]
        void HeroFate(In r)
        {
            var hero = FindHero(r.Long());
            if (hero != null) Send(GC_HERO_FATE_INFO, new Out().Long(hero.Uuid).Int(0).Str(""));
        }

        /// <summary>Raise fate: PerCostCount fate jade add a tenth of the level's MaxFateValue; a full bar is the next level.</summary>
        [On(CG_USE_FATE_ITEM)]
        void UseFateItem(In r)
        {
            var hero = FindHero(r.Long());
            var cfg = state.HeroConfig;
            var row = hero == null ? null : FateRow(hero);
            int item = cfg.GetProperty("FateItemId").GetInt32();
            string error = row == null || hero.Fate >= cfg.GetProperty("FateMaxLevel").GetInt32() || hero.Star < cfg.GetProperty("FateMinStar").GetInt32()
                ? "This hero's fate cannot rise." : !Take(RewardItem, item, row.Value.GetProperty("PerCostCount").GetInt32()) ? "Not enough fate jade." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            int max = row.Value.GetProperty("MaxFateValue").GetInt32(), add = max / 10;
            hero.FateValue += add;
            if (hero.FateValue >= max)
            {
                hero.FateValue -= max;
                hero.Fate++;
            }
            SendHeroProps(hero);
            Send(GC_HERO_FATE_INFO, new Out().Long(hero.Uuid).Int(add).Str(""));
        }

        static readonly int[] TrainKeys = { 301, 302, 304, 306 };

        /// <summary>GC_TRAIN_HERO_INFO: whether a result waits to be kept, and per attribute the trained value, its cap
        /// (a tenth of the hero's value per level) and the pending change.</summary>
        void SendTrainInfo(Hero h)
        {
            var props = state.HeroProps(h).ToDictionary(p => p.Item1, p => p.Item2);
            var o = new Out().Long(h.Uuid).Byte(h.PendingTrain == null ? 0 : 1).Short(TrainKeys.Length);
            foreach (int k in TrainKeys)
            {
                o.Short(k).Int(h.Trained.GetValueOrDefault(k)).Int(props[k] / 10 * h.Level).Int(h.PendingTrain?.GetValueOrDefault(k) ?? 0).Str("");
            }
            Send(GC_TRAIN_HERO_INFO, o.Str(""));
        }

        [On(CG_REQ_TRAIN_HERO_INFO)]
        void TrainInfo(In r)
        {
            var hero = FindHero(r.Long());
            if (hero != null) SendTrainInfo(hero);
        }

        /// <summary>Train: the Hero TrainTmpls row of the type costs its train pills, silver and gold per time; each time
        /// moves every attribute by a random step within its cap (the kind with gold never falls).</summary>
        [On(CG_START_TRAIN_HERO)]
        void StartTrain(In r)
        {
            var hero = FindHero(r.Long());
            int type = r.Byte(), times = Math.Max(1, (int)r.Byte());
            var row = state.HeroRows("TrainTmpls").Skip(type - 1).Cast<JsonElement?>().FirstOrDefault();
            if (hero == null || row == null)
            {
                Refuse("No such training.");
                return;
            }
            var costs = row.Value.GetProperty("Costs");
            int pills = costs.GetProperty("ItemCount").GetInt32() * times, silver = costs.GetProperty("Silver").GetInt32() * times,
                gold = costs.GetProperty("Gold").GetInt32() * times, pill = state.HeroConfig.GetProperty("TrainItemId").GetInt32();
            string error = Has(RewardItem, pill) < pills ? "Not enough train pills." : Purse(3) < silver ? "Not enough silver." : Purse(1) < gold ? "Not enough gold." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            Take(RewardItem, pill, pills);
            Pay(3, silver);
            Pay(1, gold);
            var props = state.HeroProps(hero).ToDictionary(p => p.Item1, p => p.Item2);
            var rnd = new Random();
            hero.PendingTrain = new Dictionary<int, int>();
            foreach (int k in TrainKeys)
            {
                int cap = props[k] / 10 * hero.Level, step = Math.Max(1, cap / 20) * times;
                int change = rnd.Next(gold > 0 ? 0 : -step, step + 1);
                hero.PendingTrain[k] = Math.Clamp(hero.Trained.GetValueOrDefault(k) + change, 0, cap) - hero.Trained.GetValueOrDefault(k);
            }
            SendTrainInfo(hero);
        }

        /// <summary>Keeps the pending training result: the attributes and the team's power change.</summary>
        [On(CG_SAVE_TRAIN_RESULT)]
        void SaveTrain(In r)
        {
            var hero = FindHero(r.Long());
            if (hero?.PendingTrain == null)
            {
                Refuse("Nothing to keep.");
                return;
            }
            foreach (var p in hero.PendingTrain) hero.Trained[p.Key] = hero.Trained.GetValueOrDefault(p.Key) + p.Value;
            hero.PendingTrain = null;
            SendHeroProps(hero);
            role.Props[449] = state.Power(role);
            SendProps(449);
            SendTrainInfo(hero);
        }

        /// <summary>Sell: bench heroes go for their template's InitSellPrice plus the exp of their levels so far, in silver.</summary>
        [On(CG_HERO_SELL)]
        void HeroSell(In r)
        {
            var uuids = new List<long>();
            for (int i = r.Byte() << 8 | r.Byte(); i > 0; i--) uuids.Add(r.Long());
            var sold = uuids.Select(FindHero).ToList();
            if (sold.Count == 0 || sold.Any(h => h == null || h.TeamPosition != 255))
            {
                Refuse("Only heroes off the team can be sold.");
                return;
            }
            int silver = sold.Sum(h => state.HeroTmpl(h.TemplateId).GetProperty("InitSellPrice").GetInt32() + state.BeEatExp(h) - state.HeroTmpl(h.TemplateId).GetProperty("BeEatBaseExp").GetInt32());
            role.Heroes.RemoveAll(sold.Contains);
            var del = new Out().Short(uuids.Count);
            foreach (long u in uuids) del.Long(u);
            Send(GC_HERO_DEL, del.Str(""));
            Give(RewardCurrency, 3, silver);
            var o = new Out().Int(silver).Short(uuids.Count);
            foreach (long u in uuids) o.Long(u);
            Send(GC_HERO_SELL_RESULT, o.Str(""));
        }

        /// <summary>GC_HERO_AWAKE_INFO: the hero's awakening row, the items worn in its places and its extra info.</summary>
        void SendAwakeInfo(Hero h)
        {
            var places = state.WornAwakePlaces(h);
            var o = new Out().Long(h.Uuid).Int(state.AwakeRow(h).Id).Short(places.Count);
            foreach (int p in places) o.Int(p);
            Send(GC_HERO_AWAKE_INFO, o.Str(state.HeroExtra(h)));
        }

        [On(CG_HERO_AWAKE_INFO)]
        void HeroAwakeInfo(In r)
        {
            var hero = FindHero(r.Long());
            if (hero == null || state.AwakeRow(hero).Row == null)
            {
                Refuse("This hero cannot awaken.");
                return;
            }
            SendAwakeInfo(hero);
        }

        /// <summary>Awakens a hero to its next row: it needs the hero level of its present row (HeroAwakeBaseTmpls), every
        /// awakening item of the row worn, the row's item and silver, which are taken with the worn items.</summary>
        [On(CG_HERO_AWAKE_OPTION)]
        void HeroAwakeOption(In r)
        {
            var hero = FindHero(r.Long());
            var row = hero == null ? null : state.AwakeRow(hero).Row;
            var baseRow = row == null ? null : state.Row("Awake", "HeroAwakeBaseTmpls", row.Value.GetProperty("AwakeBaseId").GetInt32());
            int next = baseRow == null ? 0 : state.NextAwakeId(hero.TemplateId, baseRow.Value.GetProperty("AwakeStar").GetInt32(), baseRow.Value.GetProperty("AwakeLevel").GetInt32());
            int item = baseRow?.GetProperty("CostItemId").GetInt32() ?? 0, count = baseRow?.GetProperty("CostItemCount").GetInt32() ?? 0;
            int silver = baseRow?.GetProperty("CostCurrencyValue").GetInt32() ?? 0, level = baseRow?.GetProperty("AwakeHeroLevel").GetInt32() ?? 0;
            string error = next == 0 ? "This hero cannot awaken further."
                : hero.Level < level ? "Needs hero level " + level + "."
                : state.WornAwakePlaces(hero).Contains(0) ? "Put on every awakening item first."
                : Has(RewardItem, item) < count ? "Not enough awakening materials."
                : Purse(3) < silver ? "Not enough silver."
                : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            Take(RewardItem, item, count);
            Pay(3, silver);
            hero.WornAwakeItems.Clear();
            hero.AwakeId = next;
            SendHeroProps(hero);
            SendAwakeInfo(hero);
        }

        [On(CG_HERO_ATLAS)]
        void HeroAtlas(In r)
        {
            var o = new Out().Short(role.Atlas.Count);
            foreach (int id in role.Atlas) o.Int(id);
            Send(GC_HERO_ATLAS, o.Str(""));
        }
    }
}
