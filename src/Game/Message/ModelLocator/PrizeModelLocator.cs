/*
 * Keeps the list of prize messages and, in dPrizeMsgInfoData, the one most recently removed,
 * behind a static instance that Reset discards. Adding either replaces a message with the same id
 * in place or puts a new message at the front. Removing takes a message out by id and remembers
 * it. PrizesCompare orders messages by sendTime, newest first, in the form List.Sort expects.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    public class PrizeModelLocator : Model
    {
        /// <summary>
        /// 奖励信息
        /// </summary>
        public List<PrizeMsgInfoData> PrizeMsgInfoDatas = new List<PrizeMsgInfoData>();
        /// <summary>
        /// 用于记录单个奖励信息
        /// </summary>
        public PrizeMsgInfoData dPrizeMsgInfoData = new PrizeMsgInfoData();
        private static PrizeModelLocator instance = null;

        public PrizeModelLocator()
        {
        }

        public static PrizeModelLocator Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new PrizeModelLocator();
                }

                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }
        public void AddSinglePrizeMsgInfoData(PrizeMsgInfoData prizeMsgInfoData)
        {
            // This new list is used only when no id matches. The new prize goes first and the old
            // items follow, so [B, C] plus A gives [A, B, C]. The field is then pointed at the new
            // list, so code still holding the old list no longer sees changes.
            List<PrizeMsgInfoData> prizeMsgInfoDatas = new List<PrizeMsgInfoData>();

            int i = 0;
            int count = PrizeMsgInfoDatas.Count;
            for (; i < count; i++)
            {
                PrizeMsgInfoData prizeMsg = PrizeMsgInfoDatas[i];
                if (prizeMsg.id == prizeMsgInfoData.id)
                {
                    PrizeMsgInfoDatas[i] = prizeMsgInfoData;
                    break;
                }
            }
            if (i == count)
            {
                prizeMsgInfoDatas.Add(prizeMsgInfoData);
                prizeMsgInfoDatas.AddRange(PrizeMsgInfoDatas);
                PrizeMsgInfoDatas = prizeMsgInfoDatas;
            }
        }
        public void RemovePrizeMsgInfoData(long prizeId)
        {
            int count = PrizeMsgInfoDatas.Count;
            for (int i = 0; i < count; i++)
            {
                PrizeMsgInfoData prizeMsg = PrizeMsgInfoDatas[i];
                if (prizeMsg.id == prizeId)
                {
                    // Stores the removed message before taking it out, so callers can read which
                    // prize went. If no id matches, dPrizeMsgInfoData keeps its previous value.
                    dPrizeMsgInfoData = prizeMsg;
                    PrizeMsgInfoDatas.RemoveAt(i);
                    break;
                }
            }
        }
        /// <summary>
        /// Returns -1 when left was sent later, so a sort puts newer prizes first. For example,
        /// sendTime 200 against 100 gives -1, placing 200 ahead. A null on either side is logged
        /// and counted as equal.
        /// </summary>
        public static int PrizesCompare(PrizeMsgInfoData left, PrizeMsgInfoData right)
        {
            if (left == null)
            {
                Debug.Log("not founded leftGuildMemberData");
                return 0;
            }
            if (right == null)
            {
                Debug.Log("not founded rightGuildMemberData");
                return 0;
            }
            if (left.sendTime > right.sendTime)
            {
                return -1;
            }
            else if (left.sendTime < right.sendTime)
            {
                return 1;
            }
            return 0;
        }
    }

}
