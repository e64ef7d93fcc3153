/*
 * Maps the six faction building ids, 1 to 6, to a sprite name and to a display name taken from the
 * guild building config.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class FactionBuildingType
    {
        public const int Faction_Hall = 1;
        public const int Faction_Shop = 2;
        public const int Faction_GuanGongDian = 3;
        public const int Faction_Misson = 4;
        public const int Faction_Raid = 5;
        public const int Faction_Granary = 6;

        /// <summary>
        /// Returns the sprite name for the id; any id outside 1–6 gives an empty string.
        /// </summary>
        public static string ReturnBuildingSpriteName(int buildingId)
        {
            string spriteName = string.Empty;
            switch (buildingId)
            {
                case Faction_Hall: spriteName = "text_hall";
                    break;
                case Faction_Shop: spriteName = "text_mall";
                    break;
                case Faction_GuanGongDian: spriteName = "text_ggd";
                    break;
                case Faction_Misson: spriteName =  "text_mission";
                    break;
                case Faction_Raid: spriteName = "text_fuben";
                    break;
                case Faction_Granary: spriteName = "text_lc";
                    break;
            }
            return spriteName;
        }

        /// <summary>
        /// Each case passes its own constant, so the lookup always uses the same id that was
        /// matched; the name is the BuildingName of GuildManager's config template for that id, and
        /// an unknown id gives an empty string.
        /// </summary>
        public static string ReturnBuildingName(int buildingId)
        {
            string buildingName = string.Empty;
            switch (buildingId)
            {
                case Faction_Hall:
                    buildingName = GuildManager.Singleton.GuildBuildingConfigTemplates(Faction_Hall).BuildingName;
                    break;
                case Faction_Shop:
                    buildingName = GuildManager.Singleton.GuildBuildingConfigTemplates(Faction_Shop).BuildingName;
                    break;
                case Faction_GuanGongDian:
                    buildingName = GuildManager.Singleton.GuildBuildingConfigTemplates(Faction_GuanGongDian).BuildingName;
                    break;
                case Faction_Misson:
                    buildingName = GuildManager.Singleton.GuildBuildingConfigTemplates(Faction_Misson).BuildingName;
                    break;
                case Faction_Raid:
                    buildingName = GuildManager.Singleton.GuildBuildingConfigTemplates(Faction_Raid).BuildingName;
                    break;
                case Faction_Granary:
                    buildingName = GuildManager.Singleton.GuildBuildingConfigTemplates(Faction_Granary).BuildingName;
                    break;
            }
            return buildingName;
        }
    }
}
