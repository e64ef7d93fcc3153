// Stand-in for the game server's chat: passes a line to the players of its channel (world, guild, one role) and answers a role's card.
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Session
    {
        /// <summary>A line (or a voice clip) goes to everyone online (world, 4), the guild's members (2) or the one
        /// role and its sender (private, 1); each gets it as GC_CHAT_MSG with the sender's icon, VIP and leader.</summary>
        [On(CG_CHAT_MSG)]
        void ChatMsg(In r)
        {
            r.Bool();
            string content = r.Str(), toName = r.Str();
            long toId = r.Long();
            r.Str();
            r.Long();
            int voiceLength = r.Short();
            var voice = new byte[voiceLength];
            for (int i = 0; i < voiceLength; i++) voice[i] = r.Byte();
            long voiceId = r.Long();
            int seconds = r.Int(), scope = r.Int();
            if (voiceLength > 0) state.Voices[voiceId] = voice;
            var to = scope == 1 ? state.FindRole(toId) : null;
            var guild = scope == 2 ? state.GuildOf(role) : null;
            string error = content.Length == 0 && voiceLength == 0 ? "Say something first."
                : scope == 1 && to == null ? "There is no such role."
                : scope == 2 && guild == null ? "You are not in a guild."
                : scope != 1 && scope != 2 && scope != 4 ? "You cannot speak on this channel." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            var line = new Out().Str(content).Str(role.Name).Long(role.Uuid).Int(role.Prop(403)).Int(role.Prop(418)).Int(scope)
                .Str(to?.Name ?? "").Long(to?.Uuid ?? 0).Long(voiceId).Int(seconds).Long(Now).Int(role.TemplateId).Str("");
            foreach (var s in state.Online.Where(s => s.Role != null && (scope == 4 || s.Role == role || s.Role == to
                || guild != null && guild.Member(s.Role) != null)))
            {
                s.Send(GC_CHAT_MSG, line);
            }
        }

        /// <summary>A role's card from a chat line: icon, VIP, level, name, guild, power and leader.</summary>
        [On(CG_REQ_ROLE_INFO_MSG)]
        void RoleInfo(In r)
        {
            var who = state.FindRole(r.Long());
            if (who == null)
            {
                Refuse("There is no such role.");
                return;
            }
            var guild = state.GuildOf(who);
            Send(GC_ROLE_INFO_RESULT, new Out().Long(who.Uuid).Int(who.Prop(403)).Int(who.Prop(418)).Int(who.Level).Str(who.Name)
                .Str(guild?.Name ?? "").Long(guild?.Uuid ?? 0).Int(state.Power(who)).Int(who.TemplateId).Str(""));
        }

        /// <summary>A voice clip kept by its id, for a player who has not got it yet.</summary>
        [On(CG_REQ_VOICE_MSG)]
        void VoiceMsg(In r)
        {
            long id = r.Long();
            if (!state.Voices.TryGetValue(id, out var voice))
            {
                Refuse("This voice message is gone.");
                return;
            }
            var o = new Out().Short(voice.Length);
            foreach (byte b in voice) o.Byte(b);
            Send(GC_VOICE_RESULT, o.Long(id).Str(""));
        }
    }

    public partial class State
    {
        /// <summary>Voice clips sent in chat, by their id.</summary>
        public readonly System.Collections.Generic.Dictionary<long, byte[]> Voices = new System.Collections.Generic.Dictionary<long, byte[]>();
    }
}
