/*
 * Data model for one consume activity entry: type, title, brief text, opening level and state.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class ConsumeActivityInfoData : Model
    {
        public int activityType;
        public string title;
        public string brief;
        public int openLevel;
        public int state;
        public string extraInfo;
    }
}
