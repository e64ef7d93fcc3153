// Stand-in for the game server's destiny answers: the stars lit so far, and the next star lit for its Destiny DesTmpls
// cost in the BaseTmpls item.
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>The last destiny star lit (Destiny DesTmpls id; 0 before the first).</summary>
        public int DestinyId;
    }

    public partial class Session
    {
        [On(CG_DESTINY)]
        void Destiny(In r) => Send(GC_DESTINY, new Out().Int(role.DestinyId).Str(""));

        /// <summary>Lights a star: only the next one (BeginDestinyId first, then each NextId), for its CostItem of the base item.</summary>
        [On(CG_DESTINY_OPEN)]
        void DestinyOpen(In r)
        {
            int id = r.Int();
            var baseRow = state.Table("Destiny").GetProperty("BaseTmpls").EnumerateObject().First().Value;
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
            Send(GC_DESTINY_OPEN_SUCC, new Out().Int(id).Str(""));
        }
    }
}
