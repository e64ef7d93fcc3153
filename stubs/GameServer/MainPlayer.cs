// Stand-in for the game server's player-info answers: the head icon is set to a hero the role has owned (its atlas).
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Session
    {
        /// <summary>The icon (403) and the head shown at home (447) become the chosen hero template.</summary>
        [On(CG_SET_ICON)]
        void SetIcon(In r)
        {
            int id = r.Int();
            if (!role.Atlas.Contains(id))
            {
                Refuse("This hero has not joined you yet.");
                return;
            }
            role.Props[403] = role.Props[447] = id;
            SendRolePropsOf(403, 447);
        }
    }
}
