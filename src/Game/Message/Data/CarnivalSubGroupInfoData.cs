/*
 * Data model for one sub group listed under CarnivalBigGroupInfoData, with a clickable flag and a
 * receive count.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class CarnivalSubGroupInfoData : Model
    {
        public int id;
        public string name;
        public bool clickable;
        public int receiveCount;
        public string extraInfo;
    }
}
