/*
 * Data model for one receive record: index, reward id and the receiver's name as text.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildMemberRecieveBoxRecordData : Model
    {
        public int index;
        public int rewardId;
        public string reciever;
        public string extraInfo;
    }
}
