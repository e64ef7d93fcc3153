/*
 * Maps the two mission type codes, Item 33 and Fight 32, to localized faction text; any other code
 * yields an empty string.
 */
using System;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class MissionType
    {
        public const short Item = 33;
        public const short Fight = 32;

        public static string ReturnMissionTypeName(short type)
        {
            var title = String.Empty;
            switch (type)
            {
                case Item:
                    title = Lang.GetValue(MoudleName.faction, "giveItems");
                    break;
                case Fight:
                    title = Lang.GetValue(MoudleName.faction,"goFight");
                    break;
            }
            return title;
        }
    }
}
