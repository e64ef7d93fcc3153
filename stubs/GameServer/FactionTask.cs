// Stand-in for the game server's guild tasks (the guild scene's task building, 4): three tasks a member may take one
// at a time, each asking for equipment or treasures of a star and kind, or for wins on a stage (Guild.json
// GuildQuestTmpls), handed in, fought or finished with gold, and their contribution and silver; a part of Session beside
// the guild core (Faction.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    /// <summary>A task slot of a member: its GuildQuestTmpls row, status (0 to take, 1 taken, 2 done) and items handed in.</summary>
    public class GuildQuest
    {
        public int Row, Status, Got;
    }

    public partial class Role
    {
        /// <summary>The three task slots (the slot is the task's id), the next row to deal, tasks rewarded today.</summary>
        public List<GuildQuest> Quests;
        public int QuestNext, QuestsDone;
        public DateTime QuestDay = DateTime.UtcNow.Date;
    }

    public partial class Session
    {
        const int QuestSlots = 3, QuestFight = 32;

        List<JsonElement> QuestRows() => GuildRows("GuildQuestTmpls").OrderBy(q => q.GetProperty("Id").GetInt32()).ToList();

        GuildQuest NewQuest()
        {
            var rows = QuestRows();
            return new GuildQuest { Row = rows[role.QuestNext++ % rows.Count].GetProperty("Id").GetInt32() };
        }

        /// <summary>The role's tasks, dealt from the table in turn; the day's count starts again on a new day.</summary>
        List<GuildQuest> Quests()
        {
            if (role.QuestDay != DateTime.UtcNow.Date) { role.QuestDay = DateTime.UtcNow.Date; role.QuestsDone = 0; }
            return role.Quests ??= Enumerable.Range(0, QuestSlots).Select(_ => NewQuest()).ToList();
        }

        JsonElement QuestRow(GuildQuest q) => QuestRows().First(r => r.GetProperty("Id").GetInt32() == q.Row);

        /// <summary>A task as GC_GUILD_QUESTINFO lists it: its goal (hand in items, MissionType 33, or win a stage, 32, with
        /// "QR" whether the stage has tries left today) and its drops, contribution first, then silver.</summary>
        Out Quest(Out o, int slot, GuildQuest q)
        {
            var row = QuestRow(q);
            string S(string n) => row.GetProperty(n).GetString();
            int N(string n) => row.GetProperty(n).GetInt32();
            o.Int(slot).Int(q.Status).Int(N("FinishGold")).Str(S("ModelId")).Int(N("IconId")).Int(N("Star")).Str(S("Name")).Str(S("Dialogue"));
            bool fight = N("MissionType") == QuestFight;
            o.Short(1).Short(N("MissionType")).Str(S("DestDesc")).Long(N("Count")).Long(q.Got).Int(fight ? N("StageId") : N("ItemStar"))
                .Str(fight ? "" : "{\"p1\":" + N("BagType") + ",\"p2\":" + N("Count") + ",\"p4\":" + N("ItemPos") + "}");
            o.Short(2).Int(RewardCurrency).Int(0).Int(N("Contrib")).Str("").Int(RewardCurrency).Int(CurrencySilver).Int(N("Silver")).Str("");
            return o.Str(fight ? "{\"QR\":\"" + (Record(N("StageId")).Today < I(Stage(N("StageId")), "DailyLimitTimes") ? "true" : "false") + "\"}" : "");
        }

        void SendQuests()
        {
            var quests = Quests();
            var o = new Out().Int(role.QuestsDone).Short(quests.Count);
            for (int i = 0; i < quests.Count; i++) Quest(o, i, quests[i]);
            Send(GC_GUILD_QUESTINFO, o.Str(""));
        }

        void QuestUpdate(int slot, GuildQuest q) =>
            Send(GC_GUILD_UPDATEQUEST, new Out().Int(slot).Int(q.Got).Int(q.Status).Int(role.QuestsDone).Str(""));

        /// <summary>The task building's information: the member's tasks.</summary>
        partial void GuildBuildingInfo(int building)
        {
            if (building != 4) return;
            if (MyGuild == null) { Refuse("You are not in a guild."); return; }
            SendQuests();
        }

        /// <summary>A task operation (OperateMissonStatus): take one (1) while none is taken and the day's count allows,
        /// finish a taken one with its gold (2), give it up (3), deal new tasks for RefreshGuildQuestNeedGold (4),
        /// take a finished one's contribution and silver (5), when a new task takes its slot.</summary>
        [On(CG_GUILD_QUEST_OPERATE)]
        void GuildQuestOperate(In r)
        {
            int slot = r.Int(), op = r.Int();
            var quests = Quests();
            var q = slot >= 0 && slot < quests.Count ? quests[slot] : null;
            string why = MyGuild == null ? "You are not in a guild." : q == null ? "No such task."
                : op == 1 ? (quests.Any(x => x.Status != 0) ? "Finish or give up your task first." : role.QuestsDone >= GuildConst("TodayFinishCount") ? "No more tasks today." : q.Status != 0 ? "This task is taken." : null)
                : op == 2 ? (q.Status != 1 ? "Take the task first." : !Pay(CurrencyGold, I(QuestRow(q), "FinishGold")) ? "Not enough gold." : null)
                : op == 3 ? (q.Status != 1 ? "Take the task first." : null)
                : op == 4 ? (!Pay(CurrencyGold, GuildConst("RefreshGuildQuestNeedGold")) ? "Not enough gold." : null)
                : op == 5 ? (q.Status != 2 ? "Finish the task first." : null)
                : "No such operation.";
            if (why != null) { Refuse(why); return; }
            switch (op)
            {
                case 1: q.Status = 1; break;
                case 2: q.Status = 2; q.Got = I(QuestRow(q), "Count"); break;
                case 3: q.Status = 0; q.Got = 0; break;
                case 4:
                    for (int i = 0; i < quests.Count; i++) if (quests[i].Status == 0) quests[i] = NewQuest();
                    SendQuests();
                    return;
                case 5:
                    var row = QuestRow(q);
                    role.Props[PropContrib] = role.Prop(PropContrib) + I(row, "Contrib");
                    SendProps(PropContrib);
                    Give(RewardCurrency, CurrencySilver, I(row, "Silver"));
                    role.QuestsDone++;
                    quests[slot] = NewQuest();
                    Send(GC_UPDATE_GUILD_QUESTINFO, Quest(new Out().Int(role.QuestsDone).Int(slot), slot, quests[slot]).Str(""));
                    return;
            }
            QuestUpdate(slot, q);
        }

        /// <summary>A stage won counts for the role's taken fight task of that stage; the task is done at its count.</summary>
        void QuestStageWon(int stageId)
        {
            for (int i = 0; MyGuild != null && role.Quests != null && i < role.Quests.Count; i++)
            {
                var q = role.Quests[i];
                if (q.Status != 1 || I(QuestRow(q), "MissionType") != QuestFight || I(QuestRow(q), "StageId") != stageId) continue;
                if (++q.Got >= I(QuestRow(q), "Count")) q.Status = 2;
                QuestUpdate(i, q);
            }
        }

        /// <summary>Hands in the items of a taken task (bag slots): as many as it asks, of its bag, star and kind (treasure
        /// kind 7: any), worn by nobody; they leave the bag and the task is done.</summary>
        [On(CG_GUILD_FINISH_QUEST)]
        void GuildFinishQuest(In r)
        {
            int slot = r.Int();
            var slots = Enumerable.Range(0, r.Short()).Select(_ => r.Int()).ToList();
            var quests = Quests();
            var q = slot >= 0 && slot < quests.Count ? quests[slot] : null;
            if (q == null || q.Status != 1) { Refuse("Take the task first."); return; }
            var row = QuestRow(q);
            int bag = I(row, "BagType"), pos = I(row, "ItemPos");
            var items = slots.Distinct().Select(s => role.Items.FirstOrDefault(i => i.BagId == bag && i.Slot == s)).ToList();
            bool fits(Item it)
            {
                var t = state.Row("Item", bag == 2 ? "EquipItemTmpls" : "TreasureItemTmpls", it.TemplateId);
                return t != null && it.WearIndex == 255 && I(t.Value, "Star") == I(row, "ItemStar") && (I(t.Value, "SubType") == pos || bag == 3 && pos == 7);
            }
            if (items.Count != I(row, "Count") || items.Any(i => i == null || !fits(i))) { Refuse("These items do not fit the task."); return; }
            foreach (var it in items) RemoveItem(it);
            q.Status = 2;
            q.Got = items.Count;
            QuestUpdate(slot, q);
        }
    }
}
