/*
 * Data model for one raid: template id, an int recieveReward value, and its list of
 * RaidStageInfoData stages.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class RaidInfoData : Model
    {
        public int raidTemplateId;
        public int recieveReward;
        public List<RaidStageInfoData> stageInfo;
        public string extraInfo;
    }
}
