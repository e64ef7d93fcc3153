/*
 * Holds VIP package state: the VIP levels picked today, the diamonds needed to reach the next VIP
 * level, the weekly VIP levels bought, and local times for the next daily and weekly resets. The
 * full updates replace the lists and turn a countdown in seconds into an absolute DateTime. The
 * single-level overloads add one level if it is absent, so the full update must have set the list
 * first.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Net;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    public class VippackageModelLocator :Model
    {
        /// <summary>
        /// 今日领取过的vip礼品
        /// </summary>
        public List<int> PickedDailyVipLvls;
        /// <summary>
        /// vip升级所需钻石
        /// </summary>
        public int VipLevelUpNeedMoney;
        /// <summary>
        /// 已购买的vip
        /// </summary>
        public List<int> BuyedWeekVipLvls;
        public DateTime WeekResetTime;
        public DateTime DailyResetTime;
        public static VippackageModelLocator Instance
        {
            get
            {
                return SingletonProvider<VippackageModelLocator>.Instance;
            }
        }

        public void Reset()
        {
            SingletonProvider<VippackageModelLocator>.Clear();
        }
        public void UpdateDailyInfo(List<int> pickedDailyVipLvls, int vipLevelUpNeedMoney, long nextResetTimeSecs)
        {
            PickedDailyVipLvls = pickedDailyVipLvls;
            VipLevelUpNeedMoney = vipLevelUpNeedMoney;
            int day;
            int hour;
            int minute;
            int second;
            // Adds the countdown to the current local time, so the reset time is measured from
            // when this update is handled.
            GameUtils.GetTimeFromSeconds(nextResetTimeSecs, out day, out hour, out minute, out second);
            DailyResetTime = System.DateTime.Now + new TimeSpan(day, hour, minute, second);
        }
        public void UpdateDailyInfo(int vipLevel)
        {
            // Checks for the level first, so each level appears at most once in the list.
            if (!PickedDailyVipLvls.Contains(vipLevel))
            {
                PickedDailyVipLvls.Add( vipLevel);
            }
        }
        public void UpdateWeekInfo(List<int> buyedWeekVipLvls, long nextResetTimeSecs)
        {
            BuyedWeekVipLvls = buyedWeekVipLvls;
            int day;
            int hour;
            int minute;
            int second;
            GameUtils.GetTimeFromSeconds(nextResetTimeSecs, out day, out hour, out minute, out second);
            WeekResetTime = System.DateTime.Now + new TimeSpan(day, hour, minute, second);
        }
        public void UpdateWeekInfo(int vipLevel)
        {
            if (!BuyedWeekVipLvls.Contains(vipLevel))
            {
                BuyedWeekVipLvls.Add(vipLevel);
            }
        }
    }

}
