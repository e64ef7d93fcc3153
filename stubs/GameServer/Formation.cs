// Stand-in for the game server's line-up answers (the team snapshot GC_TEAM is Equipment.cs SendTeam): a hero put into
// (or taken out of) a team position opened by the role's level (Hero TeamPositionTmpls), and the battle view order swapped.
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>Puts a bench hero into a team position (uuid -1 takes the position's hero out); the hero it replaces
        /// leaves the team.</summary>
        [On(CG_TEAM_CHANGE_HERO)]
        void TeamChangeHero(In r)
        {
            byte pos = r.Byte();
            long uuid = r.Long();
            var hero = uuid == -1 ? null : FindHero(uuid);
            var old = role.Heroes.FirstOrDefault(h => h.TeamPosition == pos);
            string error = pos >= state.TeamOpenLevels.Count ? "No such team position."
                : role.Level < state.TeamOpenLevels[pos] ? "This position opens at level " + state.TeamOpenLevels[pos] + "."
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
