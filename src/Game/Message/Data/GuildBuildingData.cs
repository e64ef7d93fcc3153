/*
 * Data model pairing a short building id with a short building level.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildBuildingData : Model
    {
        public short buildingId;
        public short buildingLevel;
        public string extraInfo;
    }
}
