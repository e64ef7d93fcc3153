/*
 * Data model for one carnival item: id, byte sub type, short status, reward id and its list of
 * CarnivalDestInfo goals.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class CarnivalInfo : Model
    {
        public int carnivalId;
        public byte subType;
        public short carnivalStatus;
        public int carnivalRewardId;
        public List<CarnivalDestInfo> destInfos;
        public string extraInfo;
    }
}
