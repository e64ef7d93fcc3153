// Stand-in for the game server's treasure hole (the dice board): the board's state, rolling one or ten dice (dice
// property 474, or gold by Richman.json BuydiceTmpls), the lucky dice (property 475) with a chosen point, each
// square's effect by its GridTmpls row, the points and laps, and the lap rewards (CycleRewardTmpls).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>The square the piece stands on (1 to RichSquares).</summary>
        public int RichPos = 1;
        public int RichCycles;
        /// <summary>Dice bought with gold so far (the price band of the next one).</summary>
        public int RichBought;
        /// <summary>The reward multiplier of a double square and the rolls it still lasts.</summary>
        public int RichMulti, RichMultiLeft;
        /// <summary>Shops opened by the last roll (lost on the next roll).</summary>
        public int RichStores;
        public List<int> RichCycleTaken = new List<int>();
    }

    public partial class Session
    {
        const int ActivityRichman = 2;
        // What no table holds: the squares (TreasureHoleManager.HoleCount), points a die, the dice properties.
        const int RichSquares = 28, RichDiePoints = 10, PropDice = 474, PropLuckyDice = 475;

        /// <summary>The board: position, points, rank, laps, lap rewards taken, shop, time left (ms), state, multiplier, dice bought.</summary>
        [On(CG_RICH_MAN)]
        void RichMan(In r)
        {
            var o = new Out().Int(role.RichPos).Int(role.ActivityPoints.GetValueOrDefault(ActivityRichman))
                .Int(state.ActivityRank(role, ActivityRichman)).Int(role.RichCycles).Short(role.RichCycleTaken.Count);
            foreach (int id in role.RichCycleTaken) o.Int(id);
            Send(GC_RICH_MAN, o.Bool(role.RichStores > 0).Int((int)Math.Max(0, state.ConsumeActivityEnd - Now))
                .Int(ActivityState(ActivityRichman)).Int(role.RichMulti).Int(role.RichBought).Str(""));
        }

        /// <summary>One die (rollType 0) or ten (1): the dice held are used first, the rest bought with gold at
        /// BuydiceTmpls' price of each purchase; refused, nothing taken, when the gold falls short.</summary>
        [On(CG_RICH_ROLL_DICE)]
        void RichRollDice(In r)
        {
            int rollType = r.Int(), count = rollType == 0 ? 1 : 10;
            if (ActivityState(ActivityRichman) != 1)
            {
                Refuse("The treasure hole is not open.");
                return;
            }
            int fromDice = Math.Min(count, Prop(PropDice)), buy = count - fromDice, gold = 0;
            for (int i = 0; i < buy; i++) gold += DicePrice(role.RichBought + i + 1);
            if (buy > 0 && (gold == 0 || Purse(1) < gold))
            {
                Refuse("Not enough gold.");
                return;
            }
            PayInActivity(ActivityRichman, gold);
            if (fromDice > 0)
            {
                role.Props[PropDice] -= fromDice;
                SendProps(PropDice);
            }
            if (buy > 0)
            {
                role.RichBought += buy;
                Send(GC_RICH_UPDATE_TOTAL_DICE_TIMES, new Out().Int(role.RichBought).Str(""));
            }
            var rnd = new Random();
            RollRich(rollType, Enumerable.Range(0, count).Select(_ => rnd.Next(1, 7)).ToList());
        }

        /// <summary>The lucky dice: one die of the point chosen (1 to 6), for one lucky die.</summary>
        [On(CG_RICH_ROLL_LUKY_DICE)]
        void RichRollLuckyDice(In r)
        {
            int point = r.Int();
            if (ActivityState(ActivityRichman) != 1 || point < 1 || point > 6 || Prop(PropLuckyDice) <= 0)
            {
                Refuse("No lucky dice left.");
                return;
            }
            role.Props[PropLuckyDice]--;
            SendProps(PropLuckyDice);
            RollRich(0, new List<int> { point });
        }

        /// <summary>A lap reward (its id is the laps it needs), once.</summary>
        [On(CG_RICH_RECIEVE_CYCLE_REWARD)]
        void RichCycleReward(In r)
        {
            int id = r.Int();
            var row = state.Row("Richman", "CycleRewardTmpls", id);
            if (row == null || role.RichCycles < id || role.RichCycleTaken.Contains(id))
            {
                Refuse(role.RichCycleTaken.Contains(id) ? "This lap reward was taken already." : "Not enough laps for this reward.");
                return;
            }
            role.RichCycleTaken.Add(id);
            GiveReward(row.Value.GetProperty("RewardId").GetInt32());
            Send(GC_RICH_RECIEVE_CYCLE_REWARD_SUCC, new Out().Int(id).Str(""));
        }

        /// <summary>The gold of the n-th die bought (BuydiceTmpls' band holding n); 0 when no band does.</summary>
        int DicePrice(int n) => state.Table("Richman").GetProperty("BuydiceTmpls").EnumerateObject().Select(p => p.Value)
            .Where(b => b.GetProperty("BuyLowTimes").GetInt32() <= n && n <= b.GetProperty("BuyHighTimes").GetInt32())
            .Select(b => b.GetProperty("Cost").GetInt32()).FirstOrDefault();

        /// <summary>Moves the piece die by die; each landing takes its square's effect (a move square moves the piece
        /// on and the square reached then acts). Rewards and points are multiplied while a double square's
        /// multiplier lasts. Sends the laps, multiplier, points and the result (points rolled, the square reached,
        /// the rewards, the shops opened).</summary>
        void RollRich(int rollType, List<int> points)
        {
            var rnd = new Random();
            var drops = new List<(int Type, int Id, int Count)>();
            int cycles = role.RichCycles, score = 0;
            role.RichStores = 0;
            foreach (int point in points)
            {
                int multi = role.RichMultiLeft > 0 ? role.RichMulti : 1;
                if (role.RichMultiLeft > 0 && --role.RichMultiLeft == 0) role.RichMulti = 0;
                score += RichDiePoints * multi;
                var grid = RichStep(point);
                if (grid.GetProperty("GridType").GetInt32() == 4) grid = RichStep(RichParam(grid, 0));
                int type = grid.GetProperty("GridType").GetInt32();
                if (type == 0 || type == 1) RichDrops(drops, RichParam(grid, 0), multi);
                else if (type == 2)
                {
                    var ids = grid.GetProperty("GridParams").EnumerateArray().Select(x => x.GetInt32()).ToList();
                    RichDrops(drops, ids[rnd.Next(ids.Count)], multi);
                }
                else if (type == 3) role.RichStores++;
                else if (type == 5)
                {
                    role.RichMulti = RichParam(grid, 0);
                    role.RichMultiLeft = RichParam(grid, 1);
                }
            }
            foreach (var d in drops) Give(d.Type, d.Id, d.Count);
            if (role.RichCycles != cycles) Send(GC_RICH_UPDATE_TOTAL_CYCLE, new Out().Int(role.RichCycles).Str(""));
            Send(GC_RICH_UPDATE_MULTI, new Out().Int(role.RichMulti).Str(""));
            AddRichPoints(score);
            var o = new Out().Int(rollType).Short(points.Count);
            foreach (int p in points) o.Int(p);
            Send(GC_RICH_DICE_RESULT, Drops(o.Int(role.RichPos), drops).Int(role.RichStores).Str(""));
        }

        /// <summary>Adds treasure-hole points (a roll's, or a hole shop purchase's) and sends the points and rank.</summary>
        void AddRichPoints(int points)
        {
            role.ActivityPoints[ActivityRichman] = role.ActivityPoints.GetValueOrDefault(ActivityRichman) + points;
            Send(GC_RICH_UPDATE_SCORE, new Out().Int(role.ActivityPoints[ActivityRichman]).Int(state.ActivityRank(role, ActivityRichman)).Str(""));
        }

        /// <summary>Moves the piece steps squares on (a lap each time it passes the last square); the square reached.</summary>
        JsonElement RichStep(int steps)
        {
            int pos = role.RichPos + steps;
            for (; pos > RichSquares; pos -= RichSquares) role.RichCycles++;
            role.RichPos = pos < 1 ? pos + RichSquares : pos;
            return state.Row("Richman", "GridTmpls", role.RichPos).Value;
        }

        static int RichParam(JsonElement grid, int i) => grid.GetProperty("GridParams")[i].GetInt32();

        /// <summary>Adds a Reward.json row's rewards, times the multiplier, to the roll's rewards.</summary>
        void RichDrops(List<(int Type, int Id, int Count)> drops, int rewardId, int multi)
        {
            var row = state.Row("Reward", "RewardTmpls", rewardId);
            if (row == null) return;
            foreach (var x in row.Value.GetProperty("Rewards").EnumerateArray())
                drops.Add((x.GetProperty("RewardType").GetInt32(), x.GetProperty("Id").GetInt32(), x.GetProperty("Count").GetInt32() * multi));
        }
    }
}
