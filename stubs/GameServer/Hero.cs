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
        }

        /// <summary>A hero's properties as GC_HEROS sends them: exp, exp max, level, star, team position, break level, lock,
        /// fate level and value, and hp/attack/defences from the template's base, its per-level gains and break additions,
        /// plus the trained growth.</summary>
        public (int, int)[] HeroProps(Hero h)
        {
            var t = HeroTmpl(h.TemplateId);
            var adds = t.GetProperty("ImproveAddtionProp");
            var add = adds[Math.Min(h.Improve, adds.GetArrayLength() - 1)];
            Func<string, string, int, int> stat = (init, key, trainKey) => t.GetProperty(init).GetInt32() + add.GetProperty("Addtion" + key).GetInt32()
                + add.GetProperty("LevelAdd" + key).GetInt32() * (h.Level - 1) + h.Trained.GetValueOrDefault(trainKey);
            h.ExpMax = HeroNeedExp(h.Level, h.Star);
            return new[] { (601, h.Exp), (602, h.ExpMax), (603, h.Level), (604, h.Star), (605, h.TeamPosition), (606, h.Improve), (607, 0),
                (610, h.Fate), (611, h.FateValue), (612, h.AwakeId),
                (301, stat("InitHp", "Hp", 301)), (302, stat("InitAtk", "Atk", 302)), (304, stat("InitPhyDef", "PhyDef", 304)), (306, stat("InitMagDef", "MagDef", 306)) };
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
            return o.Str("");
        }

        /// <summary>Sends a hero's properties again (role type 2 of GC_PROPERTY_CHANGED_NUMBER).</summary>
        void SendHeroProps(Hero h)
        {
            var props = state.HeroProps(h);
            var o = new Out().Short(2).Long(h.Uuid).Short(props.Length);
            foreach (var (k, v) in props) o.Int(k).Int(v).Str("");
            Send(GC_PROPERTY_CHANGED_NUMBER, o.Str(""));
        }

        /// <summary>Sends the named role properties (role type 1).</summary>
        void SendRolePropsOf(params int[] keys)
        {
            var o = new Out().Short(1).Long(role.Uuid).Short(keys.Length);
            foreach (int k in keys) o.Int(k).Int(role.Props.GetValueOrDefault(k)).Str("");
            Send(GC_PROPERTY_CHANGED_NUMBER, o.Str(""));
        }

        /// <summary>Sends a whole bag again (GC_BAG_UPDATE replaces the client's bag).</summary>
        void SendBagOf(byte bag)
        {
            var items = role.Items.Where(i => i.BagId == bag).ToList();
            var o = new Out().Byte(bag).Short(items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                var it = items[i];
                o.Str(it.Uuid).Short(i).Int(it.TemplateId).Byte(it.ItemType).Short(it.Count).Short(1).Int(0).Short(0).Int(0).Int(0).Short(0)
                    .Byte(0).Byte(0).Short(0).Short(0).Short(0).Str("");
            }
            Send(GC_BAG_UPDATE, o.Str(""));
        }

        int ItemCount(int templateId) => role.Items.Where(i => i.TemplateId == templateId).Sum(i => i.Count);

        /// <summary>Takes count of an item from the bags (emptied stacks go); the caller checked there are enough.</summary>
        void TakeItem(int templateId, int count)
        {
            foreach (var it in role.Items.Where(i => i.TemplateId == templateId).ToList())
            {
                int n = Math.Min(count, it.Count);
                it.Count -= n;
                count -= n;
                if (it.Count == 0) role.Items.Remove(it);
                SendBagOf(it.BagId);
                if (count == 0) break;
            }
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
            if (role.Props[412] < exp)
            {
                Refuse("Not enough silver.");
                return;
            }
            if (hero.Level >= role.Level)
            {
                Refuse("A hero cannot pass the lord's level.");
                return;
            }
            role.Props[412] -= exp;
            int max = Math.Min(state.HeroConfig.GetProperty("MaxLevel").GetInt32(), role.Level);
            hero.Exp += exp;
            while (hero.Level < max && hero.Exp >= state.HeroNeedExp(hero.Level, hero.Star))
            {
                hero.Exp -= state.HeroNeedExp(hero.Level, hero.Star);
                hero.Level++;
            }
            role.Heroes.RemoveAll(eaten.Contains);
            var del = new Out().Short(cards.Count);
            foreach (long c in cards) del.Long(c);
            Send(GC_HERO_DEL, del.Str(""));
            SendHeroProps(hero);
            SendRolePropsOf(412);
            var o = new Out().Long(uuid).Byte(type).Short(cards.Count);
            foreach (long c in cards) o.Long(c);
            Send(GC_HERO_STRENGTH_SUCC, o.Str(""));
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
