/*
 * Holds the player's world-boss activity state: activity status, kill and damage totals, point and
 * merit values, the number of challenges bought, bonus drop lists and flags, awarded template ids,
 * rank bonuses and inspire flags. It has no logic of its own, and code reads and writes the fields
 * directly. Reset calls SingletonProvider's Clear for this type.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    public class WorldBossLocator : Model
    {
        public int activityState; //活动开启状态
        public int totolKill; //总共kill数
        public int damage; //总共输出
        public long unrivaledPoint;//个人无双积分
        public int gongxun;//个人功勋
        public int feat;//个人功绩
        public int buyHitCount;//已经购买的挑战次数
        public List<DropInfoData> luckyBonus; //一击必杀提示信息
        public List<DropInfoData> killBonus;//击杀提示信息
        public bool lucky;//是否有一击必杀奖励
        public bool kill;//是否已获得击杀奖励
        public List<int> hadAwardTemplateIds = new List<int>(); //已获得奖励的id集合
        /// <summary>
        /// 大殿血战排名奖励
        /// </summary>
        public List<RankBonusMsgInfoData> rankBonusInfo = new List<RankBonusMsgInfoData>();
        public bool hitInspire;//打击鼓舞
        public bool luckyInspire;//一击必杀鼓舞
        public static WorldBossLocator Instance
        {
            get
            {
                return SingletonProvider<WorldBossLocator>.Instance;
            }
        }

        public void Reset()
        {
            SingletonProvider<WorldBossLocator>.Clear();
        }
    }
}
