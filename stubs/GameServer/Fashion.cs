// Stand-in for the game server's fashion answers: the lord's fashions (bag 5) are worn, enhanced by the Avatar
// enhance tables and recast back to their first level, computed from the role's items and the Item/Avatar tables.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class State
    {
        public const byte FashionBag = 5;

        /// <summary>A new role's fashions: one of each fashion of its sex (Item AvatarItemTmpls SexType), at level 1, none worn.</summary>
        public void SeedFashions(Role role)
        {
            foreach (var a in Rows("Item", "AvatarItemTmpls").Where(a => a.Row.GetProperty("SexType").GetInt32() == role.Sex))
                role.Items.Add(new Item { Uuid = NewId().ToString(), TemplateId = a.Id, BagId = FashionBag, ItemType = FashionBag });
        }

        /// <summary>The cost of enhancing a fashion of a star from a level (Avatar AvatarEnhanceCostTempls): (reward type, id, count).</summary>
        public List<(int Type, int Id, int Count)> FashionCost(int star, int level) => Rows("Avatar", "AvatarEnhanceCostTempls")
            .Where(c => c.Row.GetProperty("Quality").GetInt32() == star && c.Row.GetProperty("EnhanceLevel").GetInt32() == level)
            .SelectMany(c => c.Row.GetProperty("CostList").EnumerateArray())
            .Select(b => (b.GetProperty("BonusType").GetInt32(), b.GetProperty("BonusId").GetInt32(), b.GetProperty("BonusValue").GetInt32())).ToList();

        public JsonElement AvatarTmpl(int id) => Row("Item", "AvatarItemTmpls", id).Value;
    }

    public partial class Session
    {
        Item Fashion(string uuid) => role.Items.FirstOrDefault(i => i.Uuid == uuid && i.BagId == State.FashionBag);

        /// <summary>What recasting a fashion returns: the costs of the levels it was enhanced through.</summary>
        List<(int Type, int Id, int Count)> FashionRefund(Item it)
        {
            int star = state.AvatarTmpl(it.TemplateId).GetProperty("Star").GetInt32();
            return Enumerable.Range(1, it.Level - 1).SelectMany(l => state.FashionCost(star, l))
                .GroupBy(c => (c.Type, c.Id)).Select(g => (g.Key.Type, g.Key.Id, g.Sum(c => c.Count))).ToList();
        }

        /// <summary>Wears a fashion (worn: wear index 0) or, with an empty uuid, takes the worn one off.</summary>
        [On(CG_EQUIP_AVATAR)]
        void EquipAvatar(In r)
        {
            string uuid = r.Str();
            var it = uuid == "" ? null : Fashion(uuid);
            if (uuid != "" && it == null)
            {
                Refuse("No such fashion.");
                return;
            }
            foreach (var worn in role.Items.Where(i => i.BagId == State.FashionBag && i.WearIndex == 0 && i != it).ToList())
            {
                worn.WearIndex = 255;
                SendItem(worn);
            }
            if (it != null)
            {
                it.WearIndex = 0;
                SendItem(it);
            }
        }

        /// <summary>Enhances a fashion one level for its star's cost at its level; refused at the last level of its
        /// Avatar AvatarEnhanceTmpls rows or when short.</summary>
        [On(CG_ENHANCE_AVATAR)]
        void EnhanceAvatar(In r)
        {
            var it = Fashion(r.Str());
            int max = it == null ? 0 : state.Rows("Avatar", "AvatarEnhanceTmpls").Count(e => e.Row.GetProperty("AvatarId").GetInt32() == it.TemplateId);
            var cost = it == null ? null : state.FashionCost(state.AvatarTmpl(it.TemplateId).GetProperty("Star").GetInt32(), it.Level);
            string error = it == null ? "No such fashion."
                : it.Level >= max ? "Already at the top level."
                : cost.Any(c => Has(c.Type, c.Id) < c.Count) ? "Not enough materials."
                : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            foreach (var c in cost) Take(c.Type, c.Id, c.Count);
            it.Level++;
            SendItem(it);
            Send(GC_ENHANCE_AVATAR, new Out().Str(it.Uuid).Short(it.Level).Str(""));
        }

        /// <summary>GC_REBORN_AVATAR_GETS: the silver and items a recast returns and its gold price (ItemConfig AvatarRebornCost).</summary>
        [On(CG_REQ_REBORN_AVATAR)]
        void RebornAvatarGets(In r)
        {
            var it = Fashion(r.Str());
            if (it == null || it.Level <= 1)
            {
                Refuse("Nothing to recast.");
                return;
            }
            var refund = FashionRefund(it);
            var items = refund.Where(c => c.Type == RewardItem).ToList();
            var o = new Out().Int(refund.Where(c => c.Type == RewardCurrency && c.Id == 3).Sum(c => c.Count)).Short(items.Count);
            foreach (var c in items) o.Int(c.Id).Int(c.Count).Str("");
            Send(GC_REBORN_AVATAR_GETS, o.Int(RebornCost).Str(""));
        }

        int RebornCost => state.Row("ItemConfig", "CfgTmpls", 1).Value.GetProperty("AvatarRebornCost").GetInt32();

        /// <summary>Recasts a fashion that is not worn: its gold price taken, its enhance costs given back, back to level 1.</summary>
        [On(CG_REBORN_AVATAR)]
        void RebornAvatar(In r)
        {
            var it = Fashion(r.Str());
            string error = it == null || it.Level <= 1 ? "Nothing to recast."
                : it.WearIndex == 0 ? "Take the fashion off before recasting."
                : Purse(1) < RebornCost ? "Not enough gold."
                : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            Pay(1, RebornCost);
            foreach (var c in FashionRefund(it)) Give(c.Type, c.Id, c.Count);
            it.Level = 1;
            SendItem(it);
        }
    }
}
