// Stand-in for the game server's raids (maps and missions): each role's stars and daily counts per stage, the star
// boxes of maps and stages, the star ranking, stage fights (CG_START_PVE_BATTLE, computed by Battle.cs), sweeps and
// count resets, with energy, exp, level, silver and drops as the Raid, LevelUp and Reward tables give them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public class StageRecord
    {
        public int Star, Today, Resets;
    }

    public partial class Role
    {
        /// <summary>Stages fought with a win (stars 1..3) or reset, by stage id; Today/Resets count from RaidDay.</summary>
        public Dictionary<int, StageRecord> Stages = new Dictionary<int, StageRecord>();
        /// <summary>Map star boxes taken, a bit a box (1 &lt;&lt; (difficulty - 1)), by raid id; stage boxes taken.</summary>
        public Dictionary<int, int> RaidBoxes = new Dictionary<int, int>();
        public List<int> StageBoxes = new List<int>();
        public DateTime RaidDay = DateTime.UtcNow.Date;
    }

    public partial class Session
    {
        const int PropExp = 401, PropExpMax = 402, PropEnergy = 404, PropLevel = 408, PropVip = 418;
        const int CurrencyGold = 1, CurrencySilver = 3, CurrencyEnergy = 4;
        const int FamousRaidType = 3, EpicRaidType = 4;
        /// <summary>The star rankings the stage map asks (1 normal, 3 elite: maps of raid type 2) and the role properties
        /// of their stars (CHARACTER_RAID_STAR, CHARACTER_ELITE_STAR), which the own row reads.</summary>
        const int EliteRankType = 3, PropRaidStar = 435, PropEliteStar = 456;

        JsonElement Stage(int id) => state.Row("Raid", "RaidStageTmpls", id) ?? throw new ArgumentException("no stage " + id);
        JsonElement Raid(int id) => state.Row("Raid", "RaidTmpls", id).Value;
        static int I(JsonElement e, string name) => e.GetProperty(name).GetInt32();

        /// <summary>The role's record of a stage; the daily counts start again on a new day.</summary>
        StageRecord Record(int stageId)
        {
            if (role.RaidDay != DateTime.UtcNow.Date)
            {
                role.RaidDay = DateTime.UtcNow.Date;
                foreach (var r in role.Stages.Values) r.Today = r.Resets = 0;
            }
            if (!role.Stages.TryGetValue(stageId, out var rec)) rec = role.Stages[stageId] = new StageRecord();
            return rec;
        }

        bool Cleared(int stageId) => role.Stages.TryGetValue(stageId, out var r) && r.Star > 0;

        int RaidTypeOf(int stageId) => I(Raid(I(Stage(stageId), "RaidId")), "RaidType");

        /// <summary>The role's stages of famous-hero and epic raids (the client keeps them apart from the maps' lists).</summary>
        List<int> FamousStages() => role.Stages.Keys.Where(s => RaidTypeOf(s) == FamousRaidType || RaidTypeOf(s) == EpicRaidType).ToList();

        /// <summary>Famous-hero fights left today: no table gives a day's count, so it is the DailyLimitTimes of the chain's
        /// first stage (RaidBaseTmpls FirstMingjiangStageId), less the famous stages won today.</summary>
        public int FamousRestTimes()
        {
            int first = I(state.Rows("Raid", "RaidBaseTmpls").First().Row, "FirstMingjiangStageId");
            return I(Stage(first), "DailyLimitTimes") - FamousStages().Where(s => RaidTypeOf(s) == FamousRaidType).Sum(s => Record(s).Today);
        }

        /// <summary>Why the role may not fight a stage now, or null: the raid's level and earlier stages, the stage
        /// before it in the chain, the energy, the day's count.</summary>
        string StageRefusal(int stageId, int times = 1)
        {
            var stage = Stage(stageId);
            var raid = Raid(I(stage, "RaidId"));
            if (role.Level < I(raid, "OpenLvl")) return "This map opens at level " + I(raid, "OpenLvl") + ".";
            if (raid.GetProperty("PreStageId").EnumerateArray().Any(p => p.GetInt32() > 0 && !Cleared(p.GetInt32()))
                || state.Rows("Raid", "RaidStageTmpls").Any(s => I(s.Row, "NextStageId") == stageId && !Cleared(s.Id)))
                return "Clear the stage before this one first.";
            if (Prop(PropEnergy) < I(stage, "CostEnergy") * times) return "Not enough energy.";
            if (Record(stageId).Today + times > I(stage, "DailyLimitTimes")) return "No more tries today; reset the stage.";
            return null;
        }


        /// <summary>GC_RAID: normal and elite maps with their stages, resets, stage boxes taken (famous-hero and activity
        /// parts as the client reads them).</summary>
        [On(CG_RAID)]
        void RaidInfo(In r)
        {
            var o = new Out();
            foreach (int type in new[] { 1, 2 })
            {
                var raids = state.Rows("Raid", "RaidTmpls").Where(x => I(x.Row, "RaidType") == type)
                    .Select(x => (x.Id, Stages: state.Rows("Raid", "RaidStageTmpls").Where(s => I(s.Row, "RaidId") == x.Id && role.Stages.ContainsKey(s.Id)).Select(s => s.Id).ToList()))
                    .Where(x => x.Stages.Count > 0).ToList();
                o.Short(raids.Count);
                foreach (var (id, stages) in raids)
                {
                    o.Int(id).Int(role.RaidBoxes.TryGetValue(id, out var b) ? b : 0).Short(stages.Count);
                    foreach (int s in stages) o.Int(s).Byte(Record(s).Star).Int(Record(s).Today).Str("");
                    o.Str("");
                }
            }
            var resets = role.Stages.Where(s => s.Value.Resets > 0).ToList();
            o.Short(resets.Count);
            foreach (var s in resets) o.Int(s.Key).Int(s.Value.Resets).Str("");
            var famous = FamousStages();
            var today = famous.Where(s => Record(s).Today > 0).ToList();
            o.Short(today.Count);
            foreach (int s in today) o.Int(s).Int(Record(s).Today).Str("");
            var cleared = famous.Where(Cleared).ToList();
            o.Short(cleared.Count);
            foreach (int s in cleared) o.Int(s);
            o.Int(FamousRestTimes()).Short(role.StageBoxes.Count);
            foreach (int s in role.StageBoxes) o.Int(s);
            Send(GC_RAID, o.Int(ActivityRestTimes()).Str(""));
        }

        /// <summary>A role's stars on the maps of a star ranking's type.</summary>
        int RankStars(Role x, int type) => x.Stages.Where(s => RaidTypeOf(s.Key) == (type == EliteRankType ? 2 : type)).Sum(s => s.Value.Star);

        /// <summary>The star ranking of a raid type among all roles: each role's stars on maps of that type.</summary>
        [On(CG_RAID_RANK)]
        void RaidRank(In r)
        {
            int type = r.Int();
            var ranked = state.Accounts.Values.SelectMany(a => a.Roles)
                .Select(x => (Role: x, Stars: type == UniqueRankType ? x.Unique?.Top ?? 0 : RankStars(x, type)))
                .Where(x => x.Stars > 0 || x.Role == role).OrderByDescending(x => x.Stars).ThenBy(x => x.Role.Uuid).ToList();
            var o = new Out().Int(type).Short(Math.Min(ranked.Count, 50));
            for (int i = 0; i < ranked.Count && i < 50; i++) o.Int(i + 1).Str(ranked[i].Role.Name).Int(ranked[i].Stars).Int(ranked[i].Role.Level).Str("");
            Send(GC_RAID_RANK, o.Int(ranked.FindIndex(x => x.Role == role) + 1).Str(""));
        }

        /// <summary>A map's star box (difficulty 1..3): needs difficulty times three stars a stage... as the client counts,
        /// difficulty times the map's stage count; gives the map's AllStarRewardItem reward of that box once.</summary>
        [On(CG_RAID_RECEIVE_REWARDS)]
        void RaidBox(In r)
        {
            int raidId = r.Int(), difficulty = r.Int();
            var raid = state.Row("Raid", "RaidTmpls", raidId);
            var stages = state.Rows("Raid", "RaidStageTmpls").Where(s => I(s.Row, "RaidId") == raidId).Select(s => s.Id).ToList();
            int bits = role.RaidBoxes.TryGetValue(raidId, out var b) ? b : 0, bit = 1 << (difficulty - 1);
            var rewards = raid?.GetProperty("AllStarRewardItem");
            if (raid == null || difficulty < 1 || difficulty > rewards.Value.GetArrayLength()) { Refuse("No such box."); return; }
            if ((bits & bit) != 0) { Refuse("This box is already open."); return; }
            if (stages.Sum(s => role.Stages.TryGetValue(s, out var x) ? x.Star : 0) < difficulty * stages.Count) { Refuse("Not enough stars yet."); return; }
            role.RaidBoxes[raidId] = bits | bit;
            GiveReward(rewards.Value[difficulty - 1].GetInt32());
            Send(GC_RAID_RECEIVE_REWARDS_SUCC, new Out().Int(raidId).Int(difficulty).Str(""));
        }

        /// <summary>A stage's box (StageBox reward), once, after the stage is cleared.</summary>
        [On(CG_RAID_RECEIVE_STAGE_REWARDS)]
        void StageBox(In r)
        {
            int stageId = r.Int();
            int box = I(Stage(stageId), "StageBox");
            if (box == 0 || !Cleared(stageId)) { Refuse("Clear the stage first."); return; }
            if (role.StageBoxes.Contains(stageId)) { Refuse("This box is already open."); return; }
            role.StageBoxes.Add(stageId);
            GiveReward(box);
            Send(GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, new Out().Int(stageId).Str(""));
        }

        /// <summary>Fights a stage: refused (GC_FAILED_MSG, GC_RAID_ENTER_FAIL) when locked, short of energy or out of
        /// tries; else the battle goes out, and a win costs the energy and gives exp, silver and the drop.</summary>
        [On(CG_START_PVE_BATTLE)]
        void PveBattle(In r)
        {
            int stageId = r.Int(), difficulty = r.Int();
            if (state.Row("Raid", "RaidStageTmpls", stageId) == null) { Refuse("No such stage."); return; }
            var stage = Stage(stageId);
            if (I(Raid(I(stage, "RaidId")), "RaidType") == DailyRaidType)
            {
                ActivityBattle(stageId, difficulty);
                return;
            }
            if (I(Raid(I(stage, "RaidId")), "RaidType") == UniqueRaidType) { UniqueBattle(stageId, difficulty); return; }
            if (I(Raid(I(stage, "RaidId")), "RaidType") == LingdiRaidType) { LingdiBattle(stageId); return; }
            int type = RaidTypeOf(stageId);
            string why = type == FamousRaidType && FamousRestTimes() <= 0 ? "No famous hero tries left today."
                : type == FamousRaidType && Record(stageId).Today > 0 ? "You have already beaten this famous hero today."
                : type == EpicRaidType && Cleared(stageId) ? "This epic stage is already cleared."
                : StageRefusal(stageId);
            if (why != null)
            {
                Refuse(why);
                Send(GC_RAID_ENTER_FAIL, new Out().Int(1).Int(stageId).Str(""));
                return;
            }
            var o = Fight(I(Raid(I(stage, "RaidId")), "MapId"), LineUp(role), stage.GetProperty("StageName").GetString(), Monsters(stageId, difficulty));
            if (!o.Win) return;
            var rec = Record(stageId);
            bool first = rec.Star == 0;
            StageWon(stageId, difficulty, out var drops, out int exp);
            Send(GC_RAID_DROP_INFO, Drops(new Out(), drops).Int(exp).Str(""));
            rec.Star = Math.Max(rec.Star, o.Stars);
            Send(GC_RAID_UPDATE_STAGE_STAR, new Out().Int(stageId).Int(o.Stars).Str(""));
            role.Props[PropRaidStar] = RankStars(role, 1);
            role.Props[PropEliteStar] = RankStars(role, EliteRankType);
            SendProps(PropRaidStar, PropEliteStar);
            Send(GC_RAID_UPDATE_FINISH_TIMES, new Out().Int(stageId).Int(rec.Today).Str(""));
            if (first && (type == FamousRaidType || type == EpicRaidType)) Send(GC_RAID_UPDATE_MINGJIANG_FINISH, new Out().Int(stageId).Str(""));
            if (type == FamousRaidType) Send(GC_RAID_MINGJIANG_REST_TIMES, new Out().Int(FamousRestTimes()).Str(""));
            GiveStage(stageId, drops, exp);
            if (first) Give(RewardCurrency, CurrencyGold, I(stage, "FirstFinishGiveYuanbao"));
            QuestStageWon(stageId);
        }

        /// <summary>Sweeps a three-star stage once: its energy, count, exp and drops as a won fight gives them.</summary>
        [On(CG_RAID_CLEAR)]
        void RaidClear(In r)
        {
            int stageId = r.Int(), difficulty = r.Int();
            if (state.Row("Raid", "RaidStageTmpls", stageId) == null) { Refuse("No such stage."); return; }
            string why = Record(stageId).Star < 3 ? "Only a three-star stage can be swept." : StageRefusal(stageId);
            if (why != null) { Refuse(why); return; }
            StageWon(stageId, difficulty, out var drops, out int exp);
            Send(GC_RAID_CLEAR_REWARDS, Drops(new Out(), drops).Short(1).Int(drops.Count).Int(exp).Str(""));
            Send(GC_RAID_UPDATE_FINISH_TIMES, new Out().Int(stageId).Int(Record(stageId).Today).Str(""));
            GiveStage(stageId, drops, exp);
        }

        /// <summary>Resets a stage's count for the day, for gold (RaidBuyTimesTmpls by the reset's number), as often as
        /// the role's VIP row allows.</summary>
        [On(CG_RAID_RESET_NORMAL_TIMES)]
        void RaidReset(In r)
        {
            int stageId = r.Int();
            if (state.Row("Raid", "RaidStageTmpls", stageId) == null) { Refuse("No such stage."); return; }
            var rec = Record(stageId);
            var vip = state.Row("Vip", "VipTmpls", Prop(PropVip));
            var cost = state.Row("Raid", "RaidBuyTimesTmpls", rec.Resets + 1);
            if (vip == null || cost == null || rec.Resets >= I(vip.Value, "MainLineRaidResetLimit")) { Refuse("No more resets today."); return; }
            if (!Pay(CurrencyGold, I(cost.Value, "MainLineBuyCost"))) { Refuse("Not enough gold."); return; }
            rec.Resets++;
            rec.Today = 0;
            Send(GC_RAID_NORMAL_RESET_TIMES, new Out().Int(stageId).Int(rec.Resets).Str(""));
            Send(GC_RAID_UPDATE_FINISH_TIMES, new Out().Int(stageId).Int(rec.Today).Str(""));
        }

        /// <summary>A won stage's count and what it gives: exp is the level times ExpMultiply (RaidManager.GetExpDropCount),
        /// silver the level's RaidDropBaseSilver times the difficulty's DropSilver plus the stage's DropSilver
        /// (RaidManager.GetSliverDropCount), and one of the first item of the stage's shown drop; twice those while the
        /// missions' resource double runs.</summary>
        void StageWon(int stageId, int difficulty, out List<(int Type, int Id, int Count)> drops, out int exp)
        {
            var stage = Stage(stageId);
            Record(stageId).Today++;
            exp = role.Level * I(stage, "ExpMultiply");
            var groups = stage.GetProperty("DifficultyGroup");
            var group = groups[Math.Clamp(difficulty - 1, 0, groups.GetArrayLength() - 1)];
            int baseSilver = state.Row("LevelUp", "LevelUpTmpls", role.Level) is JsonElement lv ? I(lv, "RaidDropBaseSilver") : 0;
            drops = new List<(int, int, int)> { (RewardCurrency, CurrencySilver, baseSilver * I(group, "DropSilver") + I(stage, "DropSilver")) };
            var shown = state.Row("Reward", "RewardTmpls", I(stage, "DisplayDrop"));
            var item = shown?.GetProperty("Rewards").EnumerateArray().FirstOrDefault(x => I(x, "RewardType") == RewardItem);
            if (item is JsonElement it && it.ValueKind == JsonValueKind.Object) drops.Add((RewardItem, I(it, "Id"), 1));
            if (ResDoubling(3)) drops = drops.Select(d => (d.Type, d.Id, d.Count * 2)).ToList();
        }

        static Out Drops(Out o, List<(int Type, int Id, int Count)> drops)
        {
            o.Short(drops.Count);
            foreach (var d in drops) o.Int(d.Type).Int(d.Id).Int(d.Count).Str("");
            return o;
        }

        /// <summary>Takes the stage's energy and gives what StageWon counted (after GC_RAID_DROP_INFO, which the client
        /// reads with the level and exp from before).</summary>
        void GiveStage(int stageId, List<(int Type, int Id, int Count)> drops, int exp)
        {
            Take(RewardCurrency, CurrencyEnergy, I(Stage(stageId), "CostEnergy"));
            foreach (var d in drops) Give(d.Type, d.Id, d.Count);
            GiveExp(exp);
        }

        /// <summary>Adds role exp; each LevelUpNeedExp reached raises the level (to the table's last row) and the lord's with it, and the
        /// functions whose OpenLevel is reached go out as newly opened.</summary>
        public void GiveExp(int exp)
        {
            var before = state.OpenFuncs(role);
            role.Props[PropExp] = Prop(PropExp) + exp;
            while (state.LevelNeedExp(role.Level) > 0 && state.LevelNeedExp(role.Level + 1) > 0 && Prop(PropExp) >= state.LevelNeedExp(role.Level))
            {
                role.Props[PropExp] -= state.LevelNeedExp(role.Level);
                role.Props[PropLevel] = role.Level + 1;
            }
            role.Props[PropExpMax] = state.LevelNeedExp(role.Level);
            SendProps(PropExp, PropExpMax, PropLevel);
            // The lord is never levelled by hand (HeroManager.IsCanLevelUp): it stands at the role's level.
            if (role.Heroes[0].Level != role.Level)
            {
                role.Heroes[0].Level = role.Level;
                SendHeroProps(role.Heroes[0]);
            }
            var opened = state.OpenFuncs(role).Except(before).ToList();
            if (opened.Count == 0) return;
            var f = new Out().Short(opened.Count);
            foreach (var x in opened) f.Short(x);
            Send(GC_OPEN_NEW_FUNC_LIST, f.Str(""));
        }
    }
}
