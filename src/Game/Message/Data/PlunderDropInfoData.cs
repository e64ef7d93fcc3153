using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    /// <summary>
    /// debris is a separate count beside dropCount. By the note, dropType values run from 0 to 15.
    /// </summary>
    public class PlunderDropInfoData : Model
    {
        public int dropType; // (0：道具，1：英魂 2：英灵碎片 3：异宝碎片 4：元宝 5：银两 6：声望 7：军团贡献 8：等级 9：竞技场荣誉 10：战魂 11：英魂技能书 12：增加体力 13：VIP等级 14：天罡 15.天罡进度)
        public int dropTemplateId;
        public int dropCount;
        public int debris; //战魂碎片数量
        public string extraInfo;
    }
}
