/*
 * Data model pairing a stage template id with today's reset count.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class RaidStageResetInfoData : Model
    {
        public int stageTempId;
        public int todayResetTimes;
        public string extraInfo;
    }
}
