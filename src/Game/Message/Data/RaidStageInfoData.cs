/*
 * Data model for one stage: template id, byte star and today's finish count.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class RaidStageInfoData : Model
    {
        public int stageTempId;
        public byte star;
        public int todayFinishTimes;
        public string extraInfo;
    }
}
