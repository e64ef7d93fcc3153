// Stand-in for the game server's mail: mails other jobs send to a role (friends' notes, rewards), listed and read with their rewards given.
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public class Mail
    {
        public string Uuid, Title, From, Content;
        /// <summary>1 friends, 2 battle, 3 system (MailType); Status 0 unread, 1 read; Reward a Reward.json row (0 none).</summary>
        public int Type, Status, FuncId, Reward;
        public long Created, Updated;
    }

    public partial class Role
    {
        public List<Mail> Mails = new List<Mail>();
    }

    public partial class State
    {
        /// <summary>Sends a role a mail (any job may, for a role online or not); an online player hears of it.</summary>
        public void SendMail(Role to, int type, string title, string from, string content, int reward = 0)
        {
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            to.Mails.Add(new Mail { Uuid = NewId().ToString(), Type = type, Title = title, From = from, Content = content, Reward = reward, Created = now, Updated = now });
            foreach (var s in Online.Where(s => s.Role == to)) s.NewMail();
        }
    }

    public partial class Session
    {
        public void NewMail() => Send(GC_HAS_NEW_MAIL, new Out().Str(""));

        /// <summary>The mail box: the newest first; opening it reads the unread mails and gives their rewards.</summary>
        [On(CG_MAIL_LIST)]
        void MailList(In r)
        {
            foreach (var m in role.Mails.Where(m => m.Status == 0))
            {
                m.Status = 1;
                m.Updated = Now;
                GiveReward(m.Reward);
            }
            var o = new Out().Short(role.Mails.Count);
            foreach (var m in Enumerable.Reverse(role.Mails))
            {
                o.Str(m.Uuid).Str(m.Title).Str(m.From).Str(m.Content).Int(m.Type).Int(m.Status).Long(m.Created).Long(m.Updated).Int(m.FuncId)
                    .Str(m.Reward > 0 ? "{\"r\":" + m.Reward + "}" : "");
            }
            Send(GC_MAIL_LIST, o.Str(""));
        }
    }
}
