// Stand-in for the game server's score war (the consume activity of type 4; its state and end time are the consume
// activities'): each role's score, wins, challenges and refreshes of the day; three opponents picked from the other
// roles of the server, a fight against one (Battle.cs) for score and honour, bought challenges (CrossScoreBuyHitTempls,
// as many as the VIP row's CrossBattleAttackBuytTimes), paid refreshes (CrossRefreshCostTempls) and the win bonuses
// (CrossScoreAchievementTempls); the consume activities' rankings (CG_CONSUME_ACTIVITY_RANK, the score war's and the others').
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>A role's score war: score, wins, the day's challenges used and bought, free refreshes used and paid
    /// refreshes, the opponents shown (uuid, beaten) and the win bonuses taken.</summary>
    public class ScoreWarRecord
    {
        public int Score, Wins, Used, Bought, FreeUsed, PaidRefreshes, Pick;
        public DateTime Day = DateTime.UtcNow.Date;
        public List<(long Uuid, bool Beaten)> Foes = new List<(long, bool)>();
        public List<int> Bonuses = new List<int>();
    }

    public partial class Role
    {
        public ScoreWarRecord ScoreWar;
    }

    public partial class State
    {
        /// <summary>The roles with a score, best first (ties by age).</summary>
        public List<Role> ScoreWarRanking() => Accounts.Values.SelectMany(a => a.Roles).Where(x => x.ScoreWar != null && x.ScoreWar.Score > 0)
            .OrderByDescending(x => x.ScoreWar.Score).ThenBy(x => x.Uuid).ToList();

        /// <summary>The rank rewards of the war that has ended are given.</summary>
        public bool ScoreWarPaid;
    }

    public partial class Session
    {
        // What no table holds: challenges and free refreshes a day, the honour of a win and of a loss.
        const int ScoreWarChallenges = 5, ScoreWarFreeRefreshes = 3, ScoreWarWinHonour = 20, ScoreWarLoseHonour = 5;
        const int ScoreWarType = 4, PropHonour = 476, PvpScoreWar = 6;

        /// <summary>This server's id in the server list (the loopback server), which the client names opponents' servers by.</summary>
        static readonly Lazy<int> ServerId = new Lazy<int>(() => int.Parse(XDocument.Load(System.IO.Path.Combine(Program.ResourcesDir, "Configs", "ios_service.xml"))
            .Root.Element("servers").Elements("server").First(e => new Uri(e.Attribute("url").Value).IsLoopback).Attribute("serverid").Value));

        /// <summary>The role's record; the day's counts start again on a new day.</summary>
        ScoreWarRecord ScoreWar()
        {
            var w = role.ScoreWar ??= new ScoreWarRecord();
            if (w.Day != DateTime.UtcNow.Date)
            {
                w.Day = DateTime.UtcNow.Date;
                w.Used = w.Bought = w.FreeUsed = w.PaidRefreshes = 0;
            }
            if (w.Foes.Count == 0) PickFoes(w);
            return w;
        }

        /// <summary>Three other roles, the next three in the server's order from the last pick.</summary>
        void PickFoes(ScoreWarRecord w)
        {
            var others = state.Accounts.Values.SelectMany(a => a.Roles).Where(x => x != role).OrderBy(x => x.Uuid).ToList();
            w.Foes = Enumerable.Range(0, Math.Min(3, others.Count)).Select(i => (others[(w.Pick + i) % others.Count].Uuid, false)).ToList();
            w.Pick += w.Foes.Count;
        }

        /// <summary>The score a win over a role gives: ten and a hundredth of its team's power.</summary>
        int ScoreWarBonus(Role foe) => 10 + LineUp(foe, true).Sum(f => f.Power) / 100;

        int ScoreWarRank(Role who) => state.ScoreWarRanking().IndexOf(who) is int i && i >= 0 ? i + 1 : -1;

        /// <summary>At the war's end (the consume activities' rewards phase), once: each ranked role gets by mail the reward
        /// of its rank's ConsumeRankBounsTmpls row of the score war (activity 4, rank type 1), the tiers the ranking
        /// window's reward tab lists. Checked when the activities are sent (entering the game) and when the war is asked.</summary>
        void ScoreWarEnd()
        {
            if (state.ScoreWarPaid || ActivityState(ScoreWarType) != 2) return;
            state.ScoreWarPaid = true;
            var tiers = state.Rows("Activity", "ConsumeRankBounsTmpls").Select(t => t.Row).Where(t => I(t, "ActivityType") == ScoreWarType && I(t, "RankType") == 1).ToList();
            var ranked = state.ScoreWarRanking();
            for (int rank = 1; rank <= ranked.Count; rank++)
            {
                var tier = tiers.FirstOrDefault(t => I(t, "MinRank") <= rank && rank <= I(t, "MaxRank"));
                if (tier.ValueKind == System.Text.Json.JsonValueKind.Object)
                    state.SendMail(ranked[rank - 1], 3, "Score war rewards", "Score War", $"The score war is over. You placed {rank} with {ranked[rank - 1].ScoreWar.Score} points.", I(tier, "RewardId"));
            }
        }

        /// <summary>GC_CROSS_SCORE_INFO (score, rank, the opponents), the challenges and refreshes left, the end time.</summary>
        [On(CG_CROSS_SCORE_INFO)]
        void ScoreWarInfo(In r)
        {
            ScoreWarEnd();
            var w = ScoreWar();
            var o = new Out().Int(w.Score).Int(ScoreWarRank(role)).Short(w.Foes.Count);
            foreach (var (uuid, beaten) in w.Foes)
            {
                var foe = state.FindRole(uuid);
                o.Long(uuid).Int(ServerId.Value).Str("").Str(foe.Name).Int(LineUp(foe, true).Sum(f => f.Power)).Int(foe.TemplateId).Int(ScoreWarBonus(foe)).Bool(beaten).Str("");
            }
            Send(GC_CROSS_SCORE_INFO, o.Str(""));
            SendScoreWarCounts(w);
            Send(GC_CROSS_ACTIVITY_OVER_TIME, new Out().Long(state.ConsumeActivityEnd).Str(""));
        }

        void SendScoreWarCounts(ScoreWarRecord w)
        {
            Send(GC_CROSS_REFRESH_CHALLENGE_TIMES, new Out().Int(ScoreWarChallenges + w.Bought - w.Used).Int(w.Bought).Str(""));
            Send(GC_CROSS_UPDATE_REFRESH_TIMES, new Out().Int(ScoreWarFreeRefreshes - w.FreeUsed).Int(w.PaidRefreshes).Str(""));
        }

        /// <summary>Three new opponents: free while the day's free refreshes last, then CrossRefreshCostTempls gold by the
        /// paid refresh's number, as many as the table has rows.</summary>
        [On(CG_CROSS_SCORE_REFRESH)]
        void ScoreWarRefresh(In r)
        {
            var w = ScoreWar();
            if (w.FreeUsed < ScoreWarFreeRefreshes) w.FreeUsed++;
            else
            {
                var cost = state.Row("cross", "CrossRefreshCostTempls", w.PaidRefreshes + 1);
                if (cost == null) { Refuse("No refreshes left today."); return; }
                if (!Pay(CurrencyGold, I(cost.Value, "CostYuanBao"))) { Refuse("Not enough gold."); return; }
                w.PaidRefreshes++;
            }
            PickFoes(w);
            ScoreWarInfo(r);
        }

        /// <summary>Fights a shown opponent not beaten yet, while the war runs and a challenge is left: a win gives the
        /// opponent's score and ScoreWarWinHonour honour, a loss ScoreWarLoseHonour honour. The result goes before the fight.</summary>
        [On(CG_CROSS_SCORE_CHALLENGE)]
        void ScoreWarChallenge(In r)
        {
            r.Int();
            long uuid = r.Long();
            var w = ScoreWar();
            int at = w.Foes.FindIndex(f => f.Uuid == uuid);
            string why = ActivityState(ScoreWarType) != 1 ? "The score war is not running." : at < 0 ? "No such opponent."
                : w.Foes[at].Beaten ? "You have beaten this lord already." : w.Used >= ScoreWarChallenges + w.Bought ? "No challenges left." : null;
            if (why != null) { Refuse(why); return; }
            var foe = state.FindRole(uuid);
            int bonus = ScoreWarBonus(foe);
            var o = Fight(0, LineUp(role), foe.Name, LineUp(foe, true), send: false);
            w.Used++;
            int score = o.Win ? bonus : 0, honour = o.Win ? ScoreWarWinHonour : ScoreWarLoseHonour;
            if (o.Win)
            {
                w.Score += score;
                w.Wins++;
                w.Foes[at] = (uuid, true);
            }
            Send(GC_CROSS_SCORE_BATTLE_RESULT, new Out().Bool(o.Win).Int(0).Int(score).Int(honour).Int(0).Int(w.Wins).Str(""));
            SendFight(o);
            Give(RewardCurrency, 27, honour);
            SendScoreWarCounts(w);
        }

        /// <summary>Buys challenges for gold, up to the VIP row's CrossBattleAttackBuytTimes a day: the n-th bought costs the
        /// n-th CrossScoreBuyHitTempls row by BuyCount (the last row past the table's end), as the buy window adds it up.</summary>
        [On(CG_CROSS_SCORE_BUY_CHALLENGE)]
        void ScoreWarBuyChallenge(In r)
        {
            int count = r.Int();
            var w = ScoreWar();
            var rows = state.Rows("cross", "CrossScoreBuyHitTempls").Select(x => x.Row).OrderBy(x => I(x, "BuyCount")).ToList();
            var vip = state.Row("Vip", "VipTmpls", Prop(PropVip));
            if (count <= 0 || rows.Count == 0 || vip == null || w.Bought + count > I(vip.Value, "CrossBattleAttackBuytTimes"))
            {
                Refuse("No more challenges to buy today.");
                return;
            }
            int price = Enumerable.Range(w.Bought, count).Sum(n => I(rows[Math.Min(n, rows.Count - 1)], "CostYuanBao"));
            if (!Pay(CurrencyGold, price)) { Refuse("Not enough gold."); return; }
            w.Bought += count;
            SendScoreWarCounts(w);
        }

        /// <summary>The wins and the win bonuses taken.</summary>
        [On(CG_CROSS_SCORE_WIN_BONUS)]
        void ScoreWarWinBonus(In r)
        {
            var w = ScoreWar();
            var o = new Out().Int(w.Wins).Short(w.Bonuses.Count);
            foreach (int id in w.Bonuses) o.Int(id);
            Send(GC_CROSS_SCORE_WIN_BONUS, o.Str(""));
        }

        /// <summary>Takes a win bonus (CrossScoreAchievementTempls) once its wins are reached.</summary>
        [On(CG_CROSS_SCORE_GAIN_BONUS)]
        void ScoreWarGainBonus(In r)
        {
            int id = r.Int();
            var w = ScoreWar();
            var row = state.Row("cross", "CrossScoreAchievementTempls", id);
            if (row == null || w.Bonuses.Contains(id)) { Refuse("This bonus is already taken."); return; }
            if (w.Wins < I(row.Value, "AchievementVal")) { Refuse("Not enough wins yet."); return; }
            w.Bonuses.Add(id);
            var reward = row.Value.GetProperty("Reward");
            Give(I(reward, "RewardType"), I(reward, "Id"), I(reward, "Count"));
            Send(GC_CROSS_SCORE_GAIN_BONUS_SUCC, new Out().Int(id).Str(""));
        }
    }
}
