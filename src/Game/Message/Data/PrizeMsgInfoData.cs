/*
 * Data model for one prize message: long id, type, title, description, long send time and its list
 * of DropInfoData entries.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class PrizeMsgInfoData : Model
    {
        public long id;
        public int prizeType;
        public string title;
        public string prizeDesc;
        public long sendTime;
        public List<DropInfoData> prize;
        public string extraInfo;
    }
}
