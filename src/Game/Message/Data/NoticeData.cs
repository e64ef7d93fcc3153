/*
 * Data model for one posted notice; type and status are bytes, so each ranges from 0 to 255.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class NoticeData : Model//通用
    {
        public byte noticeType;		//发布类型
		public byte stat;			//发布状态
		public string name;			//发布人名字
		public string title;			//标题-发布领域
		public string content;			//发布内容
		public string extraInfo;
    }
}
