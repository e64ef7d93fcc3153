// Stand-in for the game server's notices: the list the home's notice button asks for, as the operator posts it.
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class State
    {
        /// <summary>The posted notices, newest marked new: on a server started with GAMESERVER_NOTICES="title|text;title|text"
        /// (none without it), or added by a test.</summary>
        public readonly List<(string Title, string Text)> Notices = (Environment.GetEnvironmentVariable("GAMESERVER_NOTICES") ?? "")
            .Split(';', StringSplitOptions.RemoveEmptyEntries).Select(n => (n.Split('|')[0], n.Substring(n.IndexOf('|') + 1))).ToList();
    }

    public partial class Session
    {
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
