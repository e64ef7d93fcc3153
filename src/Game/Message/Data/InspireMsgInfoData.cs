/*
 * Data model for one inspire type: byte type, count, and a list of InspireProp entries pairing
 * string keys with float values.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class InspireMsgInfoData : Model
    {
        public byte inspireType;
        public int inspireCount;
        public List<InspireProp> propArr;
        public string extraInfo;
    }
}
