/*
 * Decodes cross-server score arena packets: the player's score and history, the challenge list,
 * win-streak bonuses, bonus claims, battle results, challenge and refresh counts, and the
 * activity's end time. RegisterActions binds eight CrossMessageType codes to these readers. The
 * readers consume data.Body in order and forward the values to static CrossHandler methods. The
 * info and challenge-list packets share one CrossScoreCharMsgInfoData record layout, so a change
 * to that record must be made in both loops.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using UnityEngine;

namespace Assets.Scripts.Game.Message.Message
{
    using System.Collections.Generic;

    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Handler;

    public class CrossGCMessage : GameMessage
    {
        public CrossGCMessage()
        {

        }
        public override void RegisterActions()
        {
            Register((int)CrossMessageType.GC_CROSS_SCORE_INFO, GC_CROSS_SCORE_INFO);
            Register((int)CrossMessageType.GC_CROSS_SCORE_CHALLENGE_LIST, GC_CROSS_SCORE_CHALLENGE_LIST);
            Register((int)CrossMessageType.GC_CROSS_SCORE_WIN_BONUS, GC_CROSS_SCORE_WIN_BONUS);
            Register((int)CrossMessageType.GC_CROSS_SCORE_GAIN_BONUS_SUCC, GC_CROSS_SCORE_GAIN_BONUS_SUCC);
            Register((int)CrossMessageType.GC_CROSS_SCORE_BATTLE_RESULT, GC_CROSS_SCORE_BATTLE_RESULT);
            Register((int)CrossMessageType.GC_CROSS_REFRESH_CHALLENGE_TIMES, GC_CROSS_REFRESH_CHALLENGE_TIMES);
            Register((int)CrossMessageType.GC_CROSS_UPDATE_REFRESH_TIMES, GC_CROSS_UPDATE_REFRESH_TIMES);
            Register((int)CrossMessageType.GC_CROSS_ACTIVITY_OVER_TIME, GC_CROSS_ACTIVITY_OVER_TIME);
        }

        /// <summary>
        /// Layout is selfScore and selfRank, then a short-counted history list, then a trailing
        /// extraInfo.
        /// </summary>
        public void GC_CROSS_SCORE_INFO(MsgBuffer data)
        {
            int i = 0;
            int selfScore = data.Body.ReadInt();
            int selfRank = data.Body.ReadInt();
            var historyCount = 0;
            List<CrossScoreCharMsgInfoData> history = new List<CrossScoreCharMsgInfoData>();
            historyCount = data.Body.ReadShort();
            while (i < historyCount)
            {
                // Each history record is nine fields in fixed order: charId as a long, serverId as
                // an int, and two strings for the server and character names. Three ints follow
                // (power, leaderTempateId, bonusScore), then a boolean challenged flag and the
                // record's own extraInfo.
                history.Add(new CrossScoreCharMsgInfoData());
                history[i].charId = data.Body.ReadLong();
                history[i].serverId = data.Body.ReadInt();
                history[i].serverName = data.Body.ReadUTF();
                history[i].charName = data.Body.ReadUTF();
                history[i].power = data.Body.ReadInt();
                history[i].leaderTempateId = data.Body.ReadInt();
                history[i].bonusScore = data.Body.ReadInt();
                history[i].challenged = data.Body.ReadBoolean();
                history[i].extraInfo = data.Body.ReadUTF();
                i++;
            }
            // The packet-level extraInfo comes after the last record and is separate from each
            // record's own.
            string extraInfo = data.Body.ReadUTF();

            CrossHandler.GC_CROSS_SCORE_INFO(selfScore, selfRank, history, extraInfo);
        }
        /// <summary>
        /// Reads the opponents offered for challenge. It uses the same record layout as
        /// GC_CROSS_SCORE_INFO's history but has no selfScore and selfRank header. A count of zero
        /// gives an empty list and goes straight to extraInfo.
        /// </summary>
        public void GC_CROSS_SCORE_CHALLENGE_LIST(MsgBuffer data)
        {
            int i = 0;
            var matchesCount = 0;
            List<CrossScoreCharMsgInfoData> matches = new List<CrossScoreCharMsgInfoData>();
            matchesCount = data.Body.ReadShort();
            while (i < matchesCount)
            {
                matches.Add(new CrossScoreCharMsgInfoData());
                matches[i].charId = data.Body.ReadLong();
                matches[i].serverId = data.Body.ReadInt();
                matches[i].serverName = data.Body.ReadUTF();
                matches[i].charName = data.Body.ReadUTF();
                matches[i].power = data.Body.ReadInt();
                matches[i].leaderTempateId = data.Body.ReadInt();
                matches[i].bonusScore = data.Body.ReadInt();
                matches[i].challenged = data.Body.ReadBoolean();
                matches[i].extraInfo = data.Body.ReadUTF();
                i++;
            }
            string extraInfo = data.Body.ReadUTF();

            CrossHandler.GC_CROSS_SCORE_CHALLENGE_LIST(matches, extraInfo);
        }
        public void GC_CROSS_SCORE_WIN_BONUS(MsgBuffer data)
        {
            int i = 0;
            int curWin = data.Body.ReadInt();
            var bonusListCount = 0;
            List<int> bonusList = new List<int>();
            // curWin is read before the bonus list, so the list's short count comes second in the
            // packet.
            bonusListCount = data.Body.ReadShort();
            // For example, curWin 3 followed by count 2 and ints 101 and 102 yields bonusList
            // [101, 102].
            while (i < bonusListCount)
            {
                bonusList.Add(data.Body.ReadInt());
                i++;
            }
            string extraInfo = data.Body.ReadUTF();

            CrossHandler.GC_CROSS_SCORE_WIN_BONUS(curWin, bonusList, extraInfo);
        }
        public void GC_CROSS_SCORE_GAIN_BONUS_SUCC(MsgBuffer data)
        {
            int templateId = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            CrossHandler.GC_CROSS_SCORE_GAIN_BONUS_SUCC(templateId, extraInfo);
        }
        /// <summary>
        /// The boolean winFlag leads, then five ints in the order crit, score, medal, feat, curWin.
        /// Since all five have the same width, swapping any two reads would exchange values without
        /// any error.
        /// </summary>
        public void GC_CROSS_SCORE_BATTLE_RESULT(MsgBuffer data)
        {
            bool winFlag = data.Body.ReadBoolean();
            int crit = data.Body.ReadInt();
            int score = data.Body.ReadInt();
            int medal = data.Body.ReadInt();
            int feat = data.Body.ReadInt();
            int curWin = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            CrossHandler.GC_CROSS_SCORE_BATTLE_RESULT(winFlag, crit, score, medal, feat, curWin, extraInfo);
        }

        /// <summary>
        /// Reads two ints, challengeTimes then totalBuyTimes, and hands them to the handler in that
        /// order.
        /// </summary>
        public void GC_CROSS_REFRESH_CHALLENGE_TIMES(MsgBuffer data)
        {
            int challengeTimes = data.Body.ReadInt();
            int totalBuyTimes = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            CrossHandler.GC_CROSS_REFRESH_CHALLENGE_TIMES(challengeTimes, totalBuyTimes, extraInfo);
        }
        /// <summary>
        /// Same two-int shape as GC_CROSS_REFRESH_CHALLENGE_TIMES, with the first int holding the
        /// remaining free refreshes.
        /// </summary>
        public void GC_CROSS_UPDATE_REFRESH_TIMES(MsgBuffer data)
        {
            int restFreeTimes = data.Body.ReadInt();
            int totalBuyTimes = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            CrossHandler.GC_CROSS_UPDATE_REFRESH_TIMES(restFreeTimes, totalBuyTimes, extraInfo);
        }
        /// <summary>
        /// The end time arrives as a long and is passed on without conversion.
        /// </summary>
        public void GC_CROSS_ACTIVITY_OVER_TIME(MsgBuffer data)
        {
            long overTime = data.Body.ReadLong();
            string extraInfo = data.Body.ReadUTF();

            CrossHandler.GC_CROSS_ACTIVITY_OVER_TIME(overTime, extraInfo);
        }
    }
}
