/*
 * Data model for one Lingdi: template and hero ids, a byte status, patrol start time as a long,
 * remaining time and type codes as ints, reward template ids, a chip count, and a list of
 * BaodongInfoData entries.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class LingdiInfoData : Model
    {
        public int    tempateId;        //模板ID
        public int    heroTemplateId;   //领地对应的英雄ID  
        public byte   status;		    //未开启-0，巡逻中-1，被抢-2，空闲-3
        public long   patrolStartTime;	//掠夺开始时间
        public int    patrolRestTime;   //掠夺领地剩余时间
        public int    patrolType; // (对应的枚举类型为 HelperPatrolType) 掠夺类型（时间掠夺--1，次数掠夺——2）
        public int    patrolTimeType; // (对应的枚举类型为 HelperPatrolLimitType)时间掠夺类型(2小时--1,6小时--2) 
        public List<int> patrolRewardTemplateId; // 领地掠夺奖励 (需要对应领地配置表里面的 掠夺相关列中英雄模板id与此相同，则才是正确数据)
        public int dropChipCount;     // 计算时间内领地掠夺的所有碎片个数(已将里面是同一种碎片个数堆叠在一起)
        public List<BaodongInfoData> baodongInfo;
        public string extraInfo;
    }
}
