using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Data
{
    public class PanjunInfoData : Model
    {
        public long   panjunUuid; //判军唯一ID
        public string name; //判军名称
        public string model; //判军模型
        public string cry;  //判军叫声音效
        public int    level; //判军等级
        public int    restTime;  //判军剩余时间(单位：秒)
        public string discoverer; //判军发现者
        /// <summary>
        /// By this note, stars equal difficulty plus one, so 0 gives 1 star and 4 gives 5 stars.
        /// </summary>
        public int    difficulty;//判军难易程度(由0-4分别代表1-5颗星)
        public int    curHp; //当前血量
        public int    maxHp; //最大血量
        public int    status;//判军状态(0成功 1失败 2队伍已不存在)
        public string extraInfo;
    }
}
