// Stand-in for the game server's notices: posted by the operator, scrolled on the homes online and on a role's home as it
// comes home after login, and listed for the home's notice button.
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class State
    {
        /// <summary>The posted notices, newest marked new: on a server started with GAMESERVER_NOTICES="title|text;title|text"
        /// (none without it), or posted.</summary>
        public readonly List<(string Title, string Text)> Notices = (Environment.GetEnvironmentVariable("GAMESERVER_NOTICES") ?? "")
            .Split(';', StringSplitOptions.RemoveEmptyEntries).Select(n => (n.Split('|')[0], n.Substring(n.IndexOf('|') + 1))).ToList();

        /// <summary>Posts a notice: listed from now on, and its title scrolls across every online player's home.</summary>
        public void PostNotice(string title, string text)
        {
            Notices.Add((title, text));
            foreach (var s in Online) s.ScrollNotice(title);
        }
    }

    public partial class Session
    {
        public void ScrollNotice(string text) => Send(GC_SYSTEM_NOTICE, new Out().Str(text).Int(0).Short(0).Str(""));

        /// <summary>The posted notices' titles scroll on the role's home as it comes home after login (CG_ENTER_GAME).</summary>
        void ScrollNotices()
        {
            foreach (var n in state.Notices) ScrollNotice(n.Title);
        }

        /// <summary>Each notice: its kind, mark (1 new, the first; 0 none), the window's heading, the list's title, the text.</summary>
        [On(CG_REQUEST_NOTICE_LIST)]
        void NoticeList(In r)
        {
            var o = new Out().Short(state.Notices.Count);
            for (int i = 0; i < state.Notices.Count; i++)
            {
                o.Byte(1).Byte(i == 0 ? 1 : 0).Str(state.Notices[i].Title).Str(state.Notices[i].Title).Str(state.Notices[i].Text).Str("");
            }
            Send(GC_NOTICE_INFO_LIST, o.Str(""));
        }
    }
}
