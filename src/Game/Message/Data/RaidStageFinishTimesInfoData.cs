/*
 * Data model pairing a stage template id with a finish count.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class RaidStageFinishTimesInfoData : Model
    {
        public int stageTempId;
        public int finishTimes;
        public string extraInfo;
    }
}
