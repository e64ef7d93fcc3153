/*
 * Tracks daily sign-in for a normal and a VIP track. It groups the sign templates by sign type,
 * keeps the server-provided progress record for each type, and turns a day number into a display
 * state. InitInfo must be called with the server list before UpdateInfo, UpdateChargeState and the
 * state queries, since all of them read that list. NeedRequest tells callers when that list is
 * missing or stale and should be fetched again.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using UnityEngine;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.sign;
using Assets.Scripts.Game.Template;

namespace Assets.Scripts.Game.Manager
{
    public class SignManager
    {
        /// <summary>
        /// Sign-type values compared against SignInfoData.signType and used as keys of the template
        /// grouping.
        /// </summary>
        public const int normal_sign = 1;
        public const int vip_sign = 2;

        /// <summary>
        /// Day states returned by GetSignState.
        /// </summary>
        public const int state_charge = 0;
        public const int state_finish = 1;
        public const int state_sign = 2;
        public const int state_noOpen = 3;

        private static SignManager instance = null;

        /// <summary>
        /// Sign template cached on first use of the sign property and kept for this instance's
        /// life, unlike the uncached template reads in the other managers.
        /// </summary>
        private Sign mSign;
        private Dictionary<int, List<SignTemplate>> signDict;
        private List<SignInfoData> signInfos;
        /// <summary>
        /// Server timestamp after which the records count as stale; 0 turns the time check off.
        /// </summary>
        private long restNextTime;

        public static SignManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new SignManager();
                }
                return instance;
            }
        }

        public void Reset()
        { 
            instance = null; 
        }

        private Sign sign
        {
            get
            {
                if(mSign == null)
                {
                    mSign = TemplateManager.GetTemplate<Sign>();
                }
                return mSign;
            }
        }

        /// <summary>
        /// Builds the grouping on the first call and reuses it afterwards; each list is sorted by
        /// SignIndex ascending. The dictionary indexer throws if no template has the requested sign
        /// type.
        /// </summary>
        public List<SignTemplate> GetSignTemplateList(int signType)
        {
            if (signDict == null)
            {
                signDict = new Dictionary<int, List<SignTemplate>>();
                foreach (SignTemplate template in sign.SignTmpls.Values)
                {
                    if (signDict.ContainsKey(template.SignType))
                    {
                        signDict[template.SignType].Add(template);
                    }
                    else
                    {
                        signDict.Add(template.SignType, new List<SignTemplate>() { template });
                    }
                }
                //排序
                foreach (int signId in signDict.Keys)
                {
                    signDict[signId].Sort(SignSort);
                }
            }
            return signDict[signType];
        }

        private int SignSort(SignTemplate left, SignTemplate right)
        {
            return left.SignIndex.CompareTo(right.SignIndex);
        }

        public bool NeedRequest
        {
            get
            {
                // Example: with records loaded and restNextTime 1000, this is false at server time
                // 999 and true from 1000 on; with restNextTime 0 it stays false while any records
                // exist.
                return signInfos == null || signInfos.Count == 0 || (restNextTime != 0 && TimeUtils.GetServerTimeStampNow >= restNextTime);
            }
        }

        public void InitInfo(List<SignInfoData> signInfos,long restNextTime)
        {
            // Keeps the given list itself, so UpdateInfo and UpdateChargeState later edit that
            // same list.
            this.signInfos = signInfos;
            this.restNextTime = restNextTime;
        }

        /// <summary>
        /// Replaces the record that has the same sign type, or appends the new one when none
        /// matches. The loop index equals count only when no match broke out early.
        /// </summary>
        public void UpdateInfo(SignInfoData signInfo)
        {
            int i, count = signInfos.Count;
            for (i = 0; i < count; i++)
            {
                SignInfoData info = signInfos[i];
                if (info.signType == signInfo.signType)
                {
                    signInfos[i] = signInfo;
                    break;
                }
            }
            if (i == count)
            {
                signInfos.Add(signInfo);
            }
        }

        /// <summary>
        /// Marks today's charge as done on the VIP record, so GetSignState can return state_sign
        /// instead of state_charge for today; normal-track records are not touched.
        /// </summary>
        public void UpdateChargeState()
        {
            {
                int i, count = signInfos.Count;
                for (i = 0; i < count; i++)
                {
                    SignInfoData info = signInfos[i];
                    if (info.signType == SignManager.vip_sign)
                    {
                        info.todayChargeCanSign = true;
                        break;
                    }
                }
            }
        }

        public bool GetLuxuryChargeState(int signType)
        {
            foreach (SignInfoData data in signInfos)
            {
                if (signType == data.signType)
                {
                    return data.todayChargeCanSign;
                }
            }
            return false;
        }

        /// <summary>
        /// Each record of the given type is checked. Example with pickedDayIndex 2 and todayIndex
        /// 3: days 1 and 2 are finished, and day 3 is signable (on the VIP track it needs a charge
        /// first if not yet charged today). Day 4 onward is not open. A day after the picked index
        /// but before today, such as day 2 with picked 1 and today 3, matches no branch and ends as
        /// state_noOpen, as does a type with no record.
        /// </summary>
        public int GetSignState(int signType,int day)
        {
            foreach (SignInfoData data in signInfos)
            {
                if (signType == data.signType)
                {
                    if (day <= data.pickedDayIndex)
                    {
                        return state_finish;
                    }
                    else if (day == data.todayIndex && data.todayIndex > data.pickedDayIndex)
                    {
                        if (signType == SignManager.vip_sign && !data.todayChargeCanSign)
                        {
                            return state_charge;
                        }
                        else
                        {
                            return state_sign;
                        }
                    }
                    else if (day > data.todayIndex)
                    {
                        return state_noOpen;
                    }
                }
            }
            return state_noOpen;
        }

        /// <summary>
        /// Returns 0 when no record has the given type.
        /// </summary>
        public int GetSignIndex(int signType)
        {
            foreach (SignInfoData data in signInfos)
            {
                if (signType == data.signType)
                {
                    return data.todayIndex;
                }
            }
            return 0;
        }
    }
}
