// Stand-in for the game server's destiny answers: the stars lit so far, and the next star lit for its Destiny DesTmpls
// cost in the BaseTmpls item; a chapter's last star raises the lord a star and offers a choose-one reward.
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>The last destiny star lit (Destiny DesTmpls id; 0 before the first).</summary>
        public int DestinyId;
        /// <summary>Chapters ended whose reward has not been picked yet.</summary>
        public int DestinyRewardsDue;
    }

    public partial class State
    {
        /// <summary>The destiny's base row (Destiny BaseTmpls): the first star and the item the stars cost.</summary>
        public JsonElement DestinyBase => Table("Destiny").GetProperty("BaseTmpls").EnumerateObject().First().Value;
    }

    public partial class Session
    {
        /// <summary>The server's configuration: the choose-one Reward.json row offered at the end of each chapter.</summary>
        const int DestinyChapterReward = 7;

        [On(CG_DESTINY)]
        void Destiny(In r) => Send(GC_DESTINY, new Out().Int(role.DestinyId).Str(""));

        /// <summary>Lights a star: only the next one (BeginDestinyId first, then each NextId), for its CostItem of the base item.
        /// The last star of a chapter (NextId 0 or in another chapter) raises the lord to its hero row of the same name and model
        /// one star higher, where there is one, and offers DestinyChapterReward.</summary>
        [On(CG_DESTINY_OPEN)]
        void DestinyOpen(In r)
        {
            int id = r.Int();
            var baseRow = state.DestinyBase;
            var current = state.Row("Destiny", "DesTmpls", role.DestinyId);
            int next = current == null ? baseRow.GetProperty("BeginDestinyId").GetInt32() : current.Value.GetProperty("NextId").GetInt32();
            var row = state.Row("Destiny", "DesTmpls", id);
            string error = row == null || id != next ? "This star cannot be lit yet."
                : !Take(RewardItem, baseRow.GetProperty("ItemId").GetInt32(), row.Value.GetProperty("CostItem").GetInt32()) ? "Not enough fate jade." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            role.DestinyId = id;
            role.Props[420] = id;
            SendProps(420);
            SendHeroProps(role.Heroes[0]);
            Send(GC_DESTINY_OPEN_SUCC, new Out().Int(id).Str(""));
            var following = state.Row("Destiny", "DesTmpls", row.Value.GetProperty("NextId").GetInt32());
            if (following != null && following.Value.GetProperty("SuperStarId").GetInt32() == row.Value.GetProperty("SuperStarId").GetInt32()) return;
            var lord = role.Heroes[0];
            var t = state.HeroTmpl(lord.TemplateId);
            int star = t.GetProperty("Star").GetInt32() + 1;
            var up = state.HeroRows("HeroTmpls").Where(h => h.GetProperty("Name").GetString() == t.GetProperty("Name").GetString()
                && h.GetProperty("Model").GetString() == t.GetProperty("Model").GetString() && h.GetProperty("Star").GetInt32() == star).ToList();
            if (up.Count > 0)
            {
                lord.TemplateId = up[0].GetProperty("Id").GetInt32();
                lord.Star = star;
                SendHeroProps(lord);
                Send(GC_DESTINY_CHANGE_TEMPLATE, new Out().Int(lord.TemplateId).Str(""));
            }
            role.DestinyRewardsDue++;
            Send(GC_DESTINY_CHOOSE_REWARD, new Out().Int(DestinyChapterReward).Str(""));
        }

        /// <summary>Gives the picked reward (from 0) of an ended chapter's DestinyChapterReward, once a chapter.</summary>
        [On(CG_DESTINY_RECIEVE)]
        void DestinyReceive(In r)
        {
            int rewardId = r.Int(), index = r.Int();
            int rewards = state.Row("Reward", "RewardTmpls", rewardId)?.GetProperty("Rewards").GetArrayLength() ?? 0;
            if (role.DestinyRewardsDue == 0 || rewardId != DestinyChapterReward || index < 0 || index >= rewards)
            {
                Refuse("No destiny reward to receive.");
                return;
            }
            role.DestinyRewardsDue--;
            GiveReward(rewardId, index);
            Send(GC_DESTINY_RECIEVE_SUCC, new Out().Str(""));
        }
    }
}
