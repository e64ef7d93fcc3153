/*
 * Data model for one guild quest. Its progress reuses CarnivalDestInfo, as activity and carnival
 * goals do, and its rewards reuse DropInfoData, so code that reads those lists elsewhere applies
 * here too.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class GuildQuestInfoMsg : Model
    {
        public int id;                //客户端给服务器判定任务的id
        public int status;              //客户端给服务器判定任务的行为  
        public int refreshNeedGold;     //刷新任务需要的元宝数
        public string modelId;           //LEFFABLE ASSET NAME
        public int iconId;              //任务图标
        public int star;                //任务星级
        public string name;             //任务名称
        public string dialogue;         //任务描述语句
        public List<CarnivalDestInfo> destInfos; //任务完成进度信息
        public List<DropInfoData> dropInfos;           //任务完成后获得奖励信息
        public string extraInfo;
    }
}
