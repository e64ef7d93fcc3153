/*
 * Data model for one raid activity: id, open flag and remaining times.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class RaidActivityInfoData : Model
    {
        public int actId;
        public bool isOpen;
        public int restTimes;
        public string extraInfo;
    }
}
