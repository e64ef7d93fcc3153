// Stand-in for the game server's activity raids (daily raids): the tries left and bought today, the activity list, a
// daily raid's fight (damage or rounds decide the drop) and bought tries.
using System;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Activity-raid tries used and bought on ActivityDay.</summary>
        public int ActivityUsed, ActivityBought;
        public DateTime ActivityDay = DateTime.UtcNow.Date;
    }

    public partial class Session
    {
        /// <summary>Tries a day before buying (the client shows the count the server gives).</summary>
        public const int ActivityFreeTimes = 3;

        const int DailyRaidType = 9, DamageMode = 1;

        int ActivityRestTimes()
        {
            if (role.ActivityDay != DateTime.UtcNow.Date)
            {
                role.ActivityDay = DateTime.UtcNow.Date;
                role.ActivityUsed = role.ActivityBought = 0;
            }
            return ActivityFreeTimes + role.ActivityBought - role.ActivityUsed;
        }

        /// <summary>One more try today for gold (RaidBuyTimesTmpls by the buy's number), as often as the VIP row allows.</summary>
        [On(CG_RAID_ACTIVITY_BUY_TIMES)]
        void ActivityBuyTimes(In r)
        {
            ActivityRestTimes();
            var vip = state.Row("Vip", "VipTmpls", Prop(PropVip));
            var cost = state.Row("Raid", "RaidBuyTimesTmpls", role.ActivityBought + 1);
            if (vip == null || cost == null || role.ActivityBought >= I(vip.Value, "DailyRaidBuyTimesLimit")) { Refuse("No more tries to buy today."); return; }
            if (!Pay(CurrencyGold, I(cost.Value, "DailyRaidBuyCost"))) { Refuse("Not enough gold."); return; }
            role.ActivityBought++;
            Send(GC_RAID_UPDATE_BUY_TIMES, new Out().Int(role.ActivityBought).Str(""));
        }

        /// <summary>A daily raid's fight (a stage of a RaidType 9 raid): a try and the energy are spent, the fight runs for
        /// the activity's MaxRound, and the drop is the activity's base count plus DropCoff a point of damage (or a round
        /// held), plus the best extra reward reached, within DropMin..DropMax (RaidManager.CalTotalRewardFrom*).
        /// GC_RAID_DAILY_RESULT goes first: the battle face shows it.</summary>
        void ActivityBattle(int stageId, int difficulty)
        {
            var stage = Stage(stageId);
            var raid = Raid(I(stage, "RaidId"));
            var act = state.Rows("Raid", "RaidActivityTmpls").Select(a => a.Row).First(a => I(a, "RaidId") == I(stage, "RaidId"));
            string why = role.Level < I(raid, "OpenLvl") && (I(act, "OpenVipLimit") == 0 || Prop(PropVip) < I(act, "OpenVipLimit")) ? "This raid opens at level " + I(raid, "OpenLvl") + "."
                : ActivityRestTimes() <= 0 ? "No tries left today." : Prop(PropEnergy) < I(stage, "CostEnergy") ? "Not enough energy." : null;
            if (why != null)
            {
                Refuse(why);
                Send(GC_RAID_ENTER_FAIL, new Out().Int(1).Int(stageId).Str(""));
                return;
            }
            var mine = LineUp(role);
            var them = Monsters(stageId, difficulty);
            var o = Fight(I(raid, "MapId"), mine, stage.GetProperty("StageName").GetString(), them, (int)act.GetProperty("MaxRound").GetDouble(), send: false);
            int id = I(act, "Id"), mode = I(act, "DropMode");
            int score = mode == DamageMode ? o.Damage : o.Rounds;
            int extra = mode == DamageMode
                ? state.Rows("Raid", "DamangeTmpls").Select(d => d.Row).Where(d => I(d, "DailyActivityId") == id && o.Damage > I(d, "TotalDamange")).Select(d => I(d, "ExtraReward")).DefaultIfEmpty(0).Max()
                : state.Row("Raid", "RoundTmpls", o.Rounds)?.GetProperty("DailyRaidReward").EnumerateArray().Where(d => I(d, "ActivityId") == id).Select(d => I(d, "Reward")).FirstOrDefault() ?? 0;
            int count = Math.Max(I(act, "DropMin"), Math.Min(I(act, "DropMax"), I(act, "DropBaseCount") + score * I(act, "DropCoff") + extra));
            Send(GC_RAID_DAILY_RESULT, new Out().Int(o.Damage).Int(o.Rounds).Int(mode).Int(I(act, "DropItemType")).Int(I(act, "DropItemTemplateId")).Int(count).Int(extra).Str(""));
            SendFight(o);
            role.ActivityUsed++;
            Send(GC_RAID_ACTIVITY_UPDATE_TIMES, new Out().Int(ActivityRestTimes()).Str(""));
            Take(RewardCurrency, CurrencyEnergy, I(stage, "CostEnergy"));
            Give(I(act, "DropItemType"), I(act, "DropItemTemplateId"), count);
        }
    }
}
