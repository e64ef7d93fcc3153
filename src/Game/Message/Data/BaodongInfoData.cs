// Auto Generated Code

using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    /// <summary>
    /// Data model held in the baodongInfo list of LingdiInfoData; zhenyaTime is a long value, not a
    /// formatted string.
    /// </summary>
    public class BaodongInfoData : Model
    {
        public int    baodongIndex;	//领地第几个碉堡
        public long   zhenyaTime;	//镇压开始时间
        public string zhenyaPlayerName;	//镇压玩家的名称
        public string extraInfo;
    }
}
