/*
 * Data model for one stage's star result, listed in UniqueInfoDataData.curLevelGetStars.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class UniqueStageGetStarData : Model
    {
        public int stageId; //关卡id
        public short star; //关卡拿到的星级
        public string extraInfo;
    }
}
