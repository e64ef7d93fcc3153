/*
 * Turns a mission status code, UnGet 0, DoingNow 1 or Complete 2, into localized faction text,
 * either for the status label or for the matching action button.
 */
using System;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class Missionstatus
    {
        public const int UnGet = 0;
        public const int DoingNow = 1;
        public const int Complete = 2;

        /// <summary>
        /// Only the UnGet text is wrapped in a color markup tag; any other status code gives an
        /// empty string.
        /// </summary>
        public static string ReturnMissionStatusName(int status)
        {
            var title = String.Empty;
            switch (status)
            {
                case UnGet:
                    title = "[a2ff35]" + Lang.GetValue(MoudleName.faction,"canAccept") + "[-]";
                    break;
                case DoingNow:
                    title = Lang.GetValue(MoudleName.faction,"doingNow");
                    break;
                case Complete:
                    title = Lang.GetValue(MoudleName.faction,"finish");
                    break;
            }
            return title;
        }

        /// <summary>
        /// Button text per status; an unknown code gives an empty string.
        /// </summary>
        public static string ReturnButtonStatusName(int status)
        {
            var title = String.Empty;
            switch (status)
            {
                case UnGet:
                    title = Lang.GetValue(MoudleName.faction,"accept");
                    break;
                case DoingNow:
                    title = Lang.GetValue(MoudleName.faction, "abandon");
                    break;
                case Complete:
                    title = Lang.GetValue(MoudleName.faction, "getReward");
                    break;
            }
            return title;
        }
    }
}
