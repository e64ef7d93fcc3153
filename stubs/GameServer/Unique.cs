// Stand-in for the game server's unique trial (the challenge tower's trial): each role's run through the trial's
// stages (the RaidType 5 raids of Raid.json, from RaidBaseTmpls UniqueFirstStageId along NextStageId, three a floor),
// a stage's fight at one of three difficulties (Battle.cs), the stars, silver and prestige a win gives
// (UniqueBaseRewardCfgs by difficulty), a floor's reward and the bonuses bought with stars after it, and the day's resets
// (DailyFreeResetCount free, then ResetCost gold by the reset's number).
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>A bonus of the trial: a percent on a property of the role's fighters, for stars.</summary>
    public class UniqueBonus
    {
        public int Star, Key;
        public float Value;
    }

    /// <summary>A role's trial run: the stage to fight (0 when all are cleared), stars (this run, left to spend,
    /// the best run), the stars of each won stage, the bonuses taken and offered, a lost fight, the day's resets.</summary>
    public class UniqueRun
    {
        public int Stage, Total, Left, Top, Resets;
        public bool Failed;
        public DateTime Day = DateTime.UtcNow.Date;
        public Dictionary<int, int> Stars = new Dictionary<int, int>();
        public List<UniqueBonus> Added = new List<UniqueBonus>(), Offer = new List<UniqueBonus>();
    }

    public partial class Role
    {
        public UniqueRun Unique;
    }

    public partial class Session
    {
        const int UniqueRaidType = 5, CurrencyPrestige = 10, ShopUniqueTreasure = 4;
        /// <summary>The star ranking's type of the trial (Window_Unique's rank button): Mission.cs's CG_RAID_RANK ranks
        /// it by the stars of each role's best run, as the window shows the role's own row from topStarNum.</summary>
        const int UniqueRankType = 2;
        // The window's states (Window_Unique.UniqueStatus).
        const int UniqueFighter = 1, UniqueAdd = 2, UniqueFail = 3, UniquePass = 4;
        /// <summary>The properties a bonus raises (hp, attack, physical and magic defence), offered in turn.</summary>
        static readonly int[] UniqueBonusKeys = { 301, 302, 304, 306 };

        System.Text.Json.JsonElement RaidBase => state.Row("Raid", "RaidBaseTmpls", 1).Value;

        /// <summary>The role's run, a new one at the first stage when none is there; the resets count from the day.</summary>
        UniqueRun UniqueRun()
        {
            var u = role.Unique ??= new UniqueRun { Stage = I(RaidBase, "UniqueFirstStageId") };
            if (u.Day != DateTime.UtcNow.Date)
            {
                u.Day = DateTime.UtcNow.Date;
                u.Resets = 0;
            }
            return u;
        }

        static int UniqueStat(UniqueRun u) => u.Failed ? UniqueFail : u.Stage == 0 ? UniquePass : u.Offer.Count > 0 ? UniqueAdd : UniqueFighter;

        /// <summary>GC_UNIQUE_INFO: the state, the run (with the treasure after a loss), the bonuses taken and offered, the stars a stage.</summary>
        void SendUniqueInfo()
        {
            var u = UniqueRun();
            // A lost run offers the treasure: the UniqueTreasure shop's goods (Shop.cs sells it by CG_BUY_GOODS).
            var treasure = u.Failed ? AllGoods.FirstOrDefault(g => g.Shop == ShopUniqueTreasure) : null;
            int bought = treasure == null ? 0 : Bought(ShopUniqueTreasure, treasure);
            var o = new Out().Int(UniqueStat(u)).Int(u.Stage).Int(u.Top).Int(u.Total).Int(u.Left).Int(treasure?.Id ?? 0)
                .Int(treasure?.Price(bought) ?? 0).Int(treasure == null ? 0 : treasure.CurPrice(bought) != 0 ? treasure.CurPrice(bought) : treasure.Price(bought))
                .Int(treasure?.PerBuy ?? 0).Bool(treasure != null && bought >= treasure.MaxBuys(Prop(PropVip)))
                .Bool(u.Stage == 0).Int(u.Resets).Long(0);
            foreach (var list in new[] { u.Added, u.Offer })
            {
                o.Short(list.Count);
                foreach (var b in list)
                {
                    o.Short(b.Star).Short(b.Key);
                    var f = BitConverter.GetBytes(b.Value);
                    Array.Reverse(f);
                    o.B.WriteBytes(f);
                    o.Str("");
                }
            }
            o.Short(u.Stars.Count);
            foreach (var s in u.Stars) o.Int(s.Key).Short(s.Value).Str("");
            Send(GC_UNIQUE_INFO, o.Str("").Str(""));
        }

        [On(CG_REQ_UNIQUE_INFO)]
        void UniqueInfo(In r) => SendUniqueInfo();

        /// <summary>A trial stage's fight (CG_START_PVE_BATTLE of a RaidType 5 stage, from Mission.cs): only the run's
        /// stage, at difficulty 1..3, with no bonus waiting to be chosen and no lost fight. The role's fighters carry
        /// the bonuses taken. A win gives the difficulty's stars, silver and prestige and moves to the next stage; the
        /// floor's last stage also gives the floor's reward and offers three bonuses. A loss ends the run until a
        /// reset. The result (with the floor's stars) and the run go out before the fight.</summary>
        void UniqueBattle(int stageId, int difficulty)
        {
            var u = UniqueRun();
            var cfgs = RaidBase.GetProperty("UniqueBaseRewardCfgs");
            string why = u.Failed ? "The trial is over; reset it to try again." : u.Stage == 0 ? "Every stage is cleared; reset to start again."
                : u.Offer.Count > 0 ? "Choose a bonus first." : stageId != u.Stage ? "Clear the stage before this one first."
                : difficulty < 1 || difficulty > cfgs.GetArrayLength() ? "No such difficulty." : null;
            if (why != null)
            {
                Refuse(why);
                Send(GC_RAID_ENTER_FAIL, new Out().Int(1).Int(stageId).Str(""));
                return;
            }
            var stage = Stage(stageId);
            var mine = LineUp(role);
            foreach (var b in u.Added)
            {
                foreach (var f in mine)
                {
                    int Up(int v) => (int)(v * (1 + b.Value / 100));
                    if (b.Key == 301) f.Hp = f.HpMax = Up(f.HpMax);
                    else if (b.Key == 302) f.Atk = Up(f.Atk);
                    else if (b.Key == 304) f.PhyDef = Up(f.PhyDef);
                    else if (b.Key == 306) f.MagDef = Up(f.MagDef);
                }
            }
            var o = Fight(I(Raid(I(stage, "RaidId")), "MapId"), mine, stage.GetProperty("StageName").GetString(), Monsters(stageId, difficulty), send: false);
            var result = new Out().Byte(1).Bool(o.Win);
            if (o.Win)
            {
                var cfg = cfgs[difficulty - 1];
                bool floorDone = UniqueStageWon(u, stage, cfg, out int floorStars);
                result.Int(floorStars).Bool(floorDone).Short(1);
                UniqueResult(result, stageId, cfg);
                Send(GC_UNIQUE_COMBAT, result.Str(""));
                UniquePay(u, stage, cfg, floorDone, floorStars);
            }
            else
            {
                u.Failed = true;
                Send(GC_UNIQUE_COMBAT, result.Int(0).Bool(false).Short(0).Str(""));
            }
            SendUniqueInfo();
            SendFight(o);
        }

        /// <summary>A won stage in the run: its stars (this run, to spend, the best), the next stage, and after the
        /// floor's last stage three bonuses offered. True when the floor is done; floorStars are the floor's stars.</summary>
        bool UniqueStageWon(UniqueRun u, System.Text.Json.JsonElement stage, System.Text.Json.JsonElement cfg, out int floorStars)
        {
            int stageId = I(stage, "Id"), stars = I(cfg, "Star"), next = I(stage, "NextStageId");
            bool floorDone = next == 0 || I(Stage(next), "RaidId") != I(stage, "RaidId");
            u.Stars[stageId] = stars;
            u.Total += stars;
            u.Left += stars;
            u.Top = Math.Max(u.Top, u.Total);
            u.Stage = next;
            floorStars = u.Stars.Where(s => I(Stage(s.Key), "RaidId") == I(stage, "RaidId")).Sum(s => s.Value);
            if (floorDone && next != 0)
            {
                int index = I(stage, "UniqueStageIndex");
                u.Offer = Enumerable.Range(0, 3)
                    .Select(i => new UniqueBonus { Star = 3 * (i + 1), Key = UniqueBonusKeys[(index + i) % UniqueBonusKeys.Length], Value = 5 * (i + 1) }).ToList();
            }
            return floorDone;
        }

        /// <summary>A stage's result record of GC_UNIQUE_COMBAT: its silver and prestige (no crits).</summary>
        void UniqueResult(Out o, int stageId, System.Text.Json.JsonElement cfg) =>
            o.Int(stageId).Int(I(cfg, "Sliver")).Int(0).Int(ResDoubled(2, I(cfg, "Prestige"))).Int(0).Str("");

        /// <summary>Gives a won stage's silver and prestige, and a done floor's reward: its raid's AllStarRewardItem
        /// tier by the floor's stars (3, 6, 9), as Window_UniqueGetReward shows it.</summary>
        void UniquePay(UniqueRun u, System.Text.Json.JsonElement stage, System.Text.Json.JsonElement cfg, bool floorDone, int floorStars)
        {
            Give(RewardCurrency, CurrencySilver, I(cfg, "Sliver"));
            Give(RewardCurrency, CurrencyPrestige, ResDoubled(2, I(cfg, "Prestige")));
            var tiers = Raid(I(stage, "RaidId")).GetProperty("AllStarRewardItem");
            int tier = floorStars >= 9 ? 2 : floorStars >= 6 ? 1 : 0;
            if (floorDone && tier < tiers.GetArrayLength()) GiveReward(tiers[tier].GetInt32());
        }

        /// <summary>Sweeps the floor from its first stage at three stars (the last difficulty), when the role's power
        /// reaches the highest recommended power of the floor's stages: each stage's silver and prestige, the floor's
        /// reward, the next floor and the bonuses offered, as three won fights give them.</summary>
        [On(CG_UNIQUE_SWEEP)]
        void UniqueSweep(In r)
        {
            int stageId = r.Int();
            var u = UniqueRun();
            var cfgs = RaidBase.GetProperty("UniqueBaseRewardCfgs");
            var cfg = cfgs[cfgs.GetArrayLength() - 1];
            var floor = u.Stage == 0 ? new List<System.Text.Json.JsonElement>() : state.Rows("Raid", "RaidStageTmpls")
                .Where(s => I(s.Row, "RaidId") == I(Stage(u.Stage), "RaidId")).Select(s => s.Row).OrderBy(s => I(s, "UniqueStageIndex")).ToList();
            string why = u.Failed || u.Stage == 0 || u.Offer.Count > 0 || stageId != u.Stage || I(floor[0], "Id") != u.Stage ? "Only a floor not yet fought can be swept."
                : Prop(449) < floor.Max(s => s.GetProperty("DifficultyGroup")[cfgs.GetArrayLength() - 1].GetProperty("RecomPower").GetInt32()) ? "Your power is too low to sweep." : null;
            if (why != null) { Refuse(why); return; }
            var results = new Out().Short(floor.Count);
            bool floorDone = false;
            int floorStars = 0;
            foreach (var stage in floor)
            {
                floorDone = UniqueStageWon(u, stage, cfg, out floorStars);
                UniqueResult(results, I(stage, "Id"), cfg);
            }
            var o = new Out().Byte(2).Bool(true).Int(floorStars).Bool(floorDone);
            o.B.WriteBytes(results.B.GetBytes());
            Send(GC_UNIQUE_COMBAT, o.Str(""));
            SendUniqueInfo();
            for (int i = 0; i < floor.Count; i++) UniquePay(u, floor[i], cfg, i == floor.Count - 1, floorStars);
        }

        /// <summary>Takes an offered bonus (its index) for its stars; the next stage can then be fought.</summary>
        [On(CG_UNIQUE_CHOOSE_BUFF)]
        void UniqueChooseBuff(In r)
        {
            int index = r.Int();
            var u = UniqueRun();
            if (index < 0 || index >= u.Offer.Count) { Refuse("No such bonus."); return; }
            var b = u.Offer[index];
            if (b.Star > u.Left) { Refuse("Not enough stars."); return; }
            u.Left -= b.Star;
            var same = u.Added.FirstOrDefault(x => x.Key == b.Key);
            if (same != null) same.Value += b.Value; else u.Added.Add(b);
            u.Offer = new List<UniqueBonus>();
            SendUniqueInfo();
        }

        /// <summary>Starts the run again at the first stage (the best run is kept): free the first DailyFreeResetCount
        /// times a day, then ResetCost gold by the reset's number, ResetCost's count times a day.</summary>
        [On(CG_UNIQUE_RESET)]
        void UniqueReset(In r)
        {
            var u = UniqueRun();
            var costs = RaidBase.GetProperty("ResetCost");
            if (u.Resets >= costs.GetArrayLength()) { Refuse("No resets left today."); return; }
            if (u.Resets >= I(RaidBase, "DailyFreeResetCount") && !Pay(CurrencyGold, costs[u.Resets].GetInt32())) { Refuse("Not enough gold."); return; }
            role.Unique = new UniqueRun { Stage = I(RaidBase, "UniqueFirstStageId"), Top = u.Top, Resets = u.Resets + 1 };
            Send(GC_UNIQUE_RESET, new Out().Int(role.Unique.Resets).Str(""));
            SendUniqueInfo();
        }
    }
}
