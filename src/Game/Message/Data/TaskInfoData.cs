using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    /// <summary>
    /// By its note, phase runs from 0 to 3. taskType is a short.
    /// </summary>
    public class TaskInfoData : Model
    {
        public int templateId; //模板Id
        public short taskType; //任务类型
        public int doneCount; //已经完成的次数
        public int phase; //所处阶段 是否可以领取     0：未开始 1：进行中 2：未领奖 3：已领奖
        public string extraInfo;
    }
}
