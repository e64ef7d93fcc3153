/*
 * A private chat contact; ChatManager saves only its first four fields.
 */
namespace Assets.Scripts.Game.Manager
{
    public class ChatPrivatePlayer
    {
        public long roleUUID;
        public string name;
        public int templateId;
        public int icon;
        public long loginTime;
        public string extraInfo;
    }
}
