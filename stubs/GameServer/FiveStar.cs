// Stand-in for the game server's rating link (the five-star prompt): while the role has not followed it, the link and the
// gold it gives (GC_OUTLINK_INFO's gainDiamond) are pushed when the role enters the game; following it (CG_CLICK_OUTLINK, "the
// link's reward") gives that gold once. The link and gold are the server's own configuration: GAMESERVER_OUTLINK="link|gold",
// none by default.
using System;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Whether the role followed the rating link.</summary>
        public bool OutlinkClicked;
    }

    public partial class Session
    {
        static (string Link, int Gold)? Outlink()
        {
            var parts = (Environment.GetEnvironmentVariable("GAMESERVER_OUTLINK") ?? "").Split('|');
            return parts.Length == 2 && int.TryParse(parts[1], out int gold) ? (parts[0], gold) : null;
        }

        void SendOutlink()
        {
            if (Outlink() is var (link, gold) && !role.OutlinkClicked) Send(GC_OUTLINK_INFO, new Out().Str(link).Int(gold).Str(""));
        }

        /// <summary>The link's gold, once; refused when no link runs or it was followed already.</summary>
        [On(CG_CLICK_OUTLINK)]
        void ClickOutlink(In r)
        {
            var o = Outlink();
            if (o == null || role.OutlinkClicked) { Refuse(o == null ? "No link to follow." : "The link's reward was already given."); return; }
            role.OutlinkClicked = true;
            Give(RewardCurrency, 1, o.Value.Gold);
        }
    }
}
