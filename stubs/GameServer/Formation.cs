// Stand-in for the game server's line-up answers (the team snapshot GC_TEAM is Equipment.cs SendTeam): a hero put into
// (or taken out of) a team position opened by the role's level (Hero TeamPositionTmpls), a member's best equipment put
// on or strengthened in one tap, and the battle view order swapped.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game.Manager;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>The battle view order of the team positions (GC_TEAM's checked indexes).</summary>
        public List<byte> TeamView;
    }

    public partial class Session
    {
        /// <summary>Puts a bench hero into a team or cheer position (uuid -1 takes the position's hero out); the hero it
        /// replaces leaves the team.</summary>
        [On(CG_TEAM_CHANGE_HERO)]
        void TeamChangeHero(In r)
        {
            byte pos = r.Byte();
            long uuid = r.Long();
            var hero = uuid == -1 ? null : FindHero(uuid);
            var old = role.Heroes.FirstOrDefault(h => h.TeamPosition == pos);
            // Positions 6 to 11 cheer for the team; each opens with its function (Troops1Open..Troops6Open).
            string error = pos >= 2 * State.TeamSize ? "No such team position."
                : pos >= State.TeamSize && !state.OpenFuncs(role).Contains((short)((int)FuncType.Troops1Open + pos - State.TeamSize))
                    ? "This cheer position is not open yet."
                : pos < State.TeamSize && role.Level < state.TeamOpenLevels[pos] ? "This position opens at level " + state.TeamOpenLevels[pos] + "."
                : uuid != -1 && hero == null ? "No such hero."
                : hero == null && pos == 0 ? "The lord stays in the team."
                : hero != null && (old?.Uuid == role.Heroes[0].Uuid || hero.TeamPosition != 255) ? "This hero is already in the team."
                : hero != null && role.Heroes.Any(h => h.TeamPosition != 255 && h.TemplateId == hero.TemplateId) ? "A hero of this name is already in the team."
                : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            if (old != null)
            {
                old.TeamPosition = 255;
                SendHeroProps(old);
            }
            if (hero != null)
            {
                hero.TeamPosition = pos;
                SendHeroProps(hero);
            }
            role.Props[449] = state.Power(role);
            SendProps(449);
            Send(GC_TEAM_CHANGE_HERO_SUCC, new Out().Byte(pos).Long(uuid).Str(""));
        }

        /// <summary>One tap: each equipment slot (the first four of State.SlotSubTypes) of a team member gets the best
        /// equipment of its SubType the team does not wear (Quality, then level), if it beats what is worn there.</summary>
        [On(CG_TEAM_CHANGE_EQUIP_AUTO)]
        void TeamChangeEquipAuto(In r)
        {
            byte member = r.Byte();
            if (!role.Heroes.Any(h => h.TeamPosition == member) || member >= State.TeamSize)
            {
                Refuse("No hero in this position.");
                return;
            }
            Func<Item, (int, int)> rank = i => (state.ItemRow("EquipItemTmpls", i.TemplateId).Value.GetProperty("Quality").GetInt32(), i.Level);
            bool changed = false;
            for (byte slot = 0; slot < 4; slot++)
            {
                var worn = role.Items.FirstOrDefault(i => i.BagId == 2 && i.WearIndex == member && i.WearSlot == slot);
                var best = role.Items.Where(i => i.BagId == 2 && i.WearIndex == 255
                        && state.ItemRow("EquipItemTmpls", i.TemplateId)?.GetProperty("SubType").GetInt32() == State.SlotSubTypes[slot])
                    .OrderByDescending(rank).FirstOrDefault();
                if (best == null || worn != null && rank(worn).CompareTo(rank(best)) >= 0) continue;
                if (worn != null)
                {
                    worn.WearIndex = 255;
                    SendItem(worn);
                }
                best.WearIndex = member;
                best.WearSlot = slot;
                SendItem(best);
                changed = true;
            }
            if (!changed)
            {
                Refuse("Nothing better to put on.");
                return;
            }
            var o = new Out().Byte(member).Short(State.SlotSubTypes.Length);
            for (int slot = 0; slot < State.SlotSubTypes.Length; slot++)
                o.Str(role.Items.FirstOrDefault(i => i.BagId >= 2 && i.WearIndex == member && i.WearSlot == slot)?.Uuid ?? "");
            Send(GC_TEAM_CHANGE_EQUIP_AUTO, o.Str("").Str(""));
            SendMemberProps(member);
        }

        /// <summary>One tap: a team member's worn equipment (the first four slots) is strengthened a level at a time, piece
        /// by piece in slot order, until each stops (cap or silver; Equipment.cs Strengthen); each raised piece is sent as
        /// its strengthen answer.</summary>
        [On(CG_TEAM_EQUIP_ENHANCE_AUTO)]
        void TeamEquipEnhanceAuto(In r)
        {
            byte member = r.Byte();
            var pieces = role.Items.Where(i => i.BagId == 2 && i.WearIndex == member && i.WearSlot < 4).OrderBy(i => i.WearSlot).ToList();
            var done = pieces.ToDictionary(i => i, i => 0);
            string stop = "No equipment to strengthen.";
            for (bool more = true; more;)
            {
                more = false;
                foreach (var it in pieces)
                {
                    int n = Strengthen(it, 1, out string why);
                    if (n == 0) stop = why;
                    done[it] += n;
                    more |= n > 0;
                }
            }
            if (done.Values.Sum() == 0)
            {
                Refuse(stop);
                return;
            }
            SendProps(412);
            foreach (var it in pieces.Where(i => done[i] > 0))
            {
                SendItem(it);
                Send(GC_ENHANCE_EQUIP_SUCC, new Out().Short(it.Slot).Short(it.Level).Short(0).Short(done[it]).Str(""));
            }
            SendMemberProps(member);
        }

        /// <summary>Swaps two places of the battle view.</summary>
        [On(CG_TEAM_CHANGE_VIEW)]
        void TeamChangeView(In r)
        {
            byte from = r.Byte(), to = r.Byte();
            role.TeamView ??= Enumerable.Range(0, State.TeamSize).Select(i => (byte)i).ToList();
            if (from >= role.TeamView.Count || to >= role.TeamView.Count)
            {
                Refuse("No such place.");
                return;
            }
            (role.TeamView[from], role.TeamView[to]) = (role.TeamView[to], role.TeamView[from]);
            Send(GC_TEAM_CHANGE_VIEW_SUCC, new Out().Byte(from).Byte(to).Str(""));
        }
    }

    public partial class State
    {
        /// <summary>The open level of each team position (Hero TeamPositionTmpls, in position order).</summary>
        public List<int> TeamOpenLevels => Hero("TeamPositionTmpls").Select(p => p.GetProperty("OpenLevel").GetInt32()).ToList();
    }
}
