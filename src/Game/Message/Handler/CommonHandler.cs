/*
 * Routes general system messages and cross-server score-war messages into the client.
 * CommonHandler turns alerts and system messages into alerts, chat lines or a disconnect notice.
 * System messages that arrive during a battle are queued in a static list, which PlayCacheMessage
 * later shows and empties. CrossHandler copies score-war values into the CrossScoreWarModelLocator
 * singleton before notifying, so a listener that reads the model when notified sees the new
 * values. None of these handlers read extraInfo.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Net;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Message.Handler
{
    public class CommonHandler : Property
    {
        /// <summary>
        /// Bubble texts held back by GC_SYSTEM_MESSAGE during battle, kept in arrival order. The
        /// list is static, so the queue outlives any screen and stays filled until PlayCacheMessage
        /// drains it.
        /// </summary>
        private static readonly List<string> battleRewardCacheList = new List<string>();

        /// <summary>
        /// 全局广播
        /// </summary>
        public static void GC_SYS_CONST(List<int> intConstants, List<string> strConstants, String extraInfo)
        {

        }

        /// <summary>
        /// 系统提示
        /// </summary>
        public static void GC_ALERT_BOX(int alertType, String alertContent, String parameter, String mainButtontText, String extraInfo)
        {
            Debug.Log("GC_ALERT_BOX:[" + alertType + "]->" + alertContent);
            // Only types 2 and 3 have an effect here; 1, 4 and any other value do nothing beyond
            // the log line above.
            switch (alertType)
            {
                case 1:
                    break;
                case 2:
                    // Type 2 shows the server text as an alert, using the server-given label for
                    // the main button.
                    ShowGCMsgManager.ShowAlert(-1, alertContent, null, true, mainButtontText, null);
                    break;
                case 3:
                    // Type 3 stores the text on LoginController before the disconnect notice goes
                    // out, so whatever handles _DISCONNECTED with KICK_OUT can read the reason.
                    LoginController.Instance.KickOutMsg = alertContent;
                    NotificationManager.Instance.Notify("_DISCONNECTED", DisconnectReason.KICK_OUT);
                    break;
                case 4:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows every queued battle message as a green tip bubble in arrival order, then empties
        /// the queue so a second call shows nothing. With an empty queue it does nothing.
        /// </summary>
        public static void PlayCacheMessage()
        {
            for (var i = 0; i < battleRewardCacheList.Count; i++)
            {
                ShowGCMsgManager.ShowBubble(battleRewardCacheList[i], null, string.Empty, Styles.STYLE_GREEN_TIP_Label);
            }
            // Clearing after the loop rather than inside it keeps the indices valid while
            // iterating.
            battleRewardCacheList.Clear();
        }

        /// <summary>
        /// 系统信息
        /// </summary>
        public static void GC_SYSTEM_MESSAGE(String content, int color, short showType, String extraInfo)
        {
            // Show types 6 and 7 go straight to chat as system and faction-system lines, and are
            // never cached, even during battle. Every other type continues to the battle check.
            if (showType == 6)
            {
                ChatManager.Singleton.AddSystem(content, ChatManager.CHAT_SCOPE_SYSTEM);
                return;
            }
            else if (showType == 7)
            {
                ChatManager.Singleton.AddSystem(content, ChatManager.CHAT_SCOPE_FACTIONSYSTEM);
                return;
            }
            // Any status other than NONE counts as being in battle, so the message is held for
            // PlayCacheMessage instead of popping up now.
            if (BattleResult.CurBattleStatus != BattleResult.BATTLESTATUS.NONE)
            {
                // For example, messages a and b arriving mid-fight are stored as [a, b], and
                // PlayCacheMessage later shows them as two bubbles in that order.
                battleRewardCacheList.Add(content);
                return;
            }
            // Outside battle the message appears at once. The color argument is not used, and the
            // style is always the green tip label.
            ShowGCMsgManager.ShowBubble(content, null, string.Empty, Styles.STYLE_GREEN_TIP_Label);
        }

        /// <summary>
        /// 系统通知
        /// </summary>
        public static void GC_SYSTEM_NOTICE(String content, int color, short speed, String extraInfo)
        {
            // Only the text is forwarded; color and speed are dropped.
            NotificationManager.Instance.Notify(NotificationType.GC_SYSTEM_NOTICE, content);
        }

        /// <summary>
        /// 消息框
        /// </summary>
        public static void GC_CONSUME_COST(int consumeType, List<int> consumeParameters, int cost, String extraInfo)
        {

        }

        /// <summary>
        /// 跑马灯
        /// </summary>
        public static void GC_POP_MESSAGE(List<GameNoticeData> notices, int isPop, String extraInfo)
        {
        }

        // 心跳测试结果
        public static void GC_PING(int clientTimestamp, int serverTimestamp, String extraInfo)
        {
        }

        /// <summary>
        /// URL广播
        /// </summary>
        public static void GC_WEBURL_RESPONSE(String url, String extraInfo)
        {
        }
    }

    /// <summary>
    /// Each handler writes its values to CrossScoreWarModelLocator first and then notifies, except
    /// GC_CROSS_SCORE_CHALLENGE_LIST, which only notifies, and GC_CROSS_ACTIVITY_OVER_TIME, which
    /// only stores.
    /// </summary>
    class CrossHandler
    {
        internal static void GC_CROSS_SCORE_INFO(int selfScore, int selfRank, List<CrossScoreCharMsgInfoData> challengeList, String extraInfo)
        {
            // Score and rank are stored before the notification, so listeners and later screens
            // read the same values from the model.
            ModelLocator.CrossScoreWarModelLocator.Instance.myScore = selfScore;
            ModelLocator.CrossScoreWarModelLocator.Instance.myRank = selfRank;
            NotificationManager.Instance.Notify("GC_CROSS_SCORE_INFO", selfScore, selfRank, challengeList);
        }

        internal static void GC_CROSS_SCORE_CHALLENGE_LIST(List<CrossScoreCharMsgInfoData> challengeList, String extraInfo)
        {
            // The challenge list is not stored in the model, so a listener that needs it later
            // must keep its own reference.
            NotificationManager.Instance.Notify("GC_CROSS_SCORE_CHALLENGE_LIST", challengeList);
        }

        internal static void GC_CROSS_SCORE_WIN_BONUS(int curWin, List<int> templateIds, String extraInfo)
        {
            ModelLocator.CrossScoreWarModelLocator.Instance.curWinCount = curWin;
            // The incoming list replaces the stored one by reference. Later Add calls in
            // GC_CROSS_SCORE_GAIN_BONUS_SUCC therefore modify this same list object.
            ModelLocator.CrossScoreWarModelLocator.Instance.getRewardIds = templateIds;
            NotificationManager.Instance.Notify("GC_CROSS_SCORE_WIN_BONUS");
        }

        internal static void GC_CROSS_SCORE_GAIN_BONUS_SUCC(int templateId, String extraInfo)
        {
            // Appends the claimed template id, or starts a one-item list if no bonus list has
            // arrived yet. For example, claiming 5 with a null list gives [5]. Duplicate ids are
            // not filtered.
            if (ModelLocator.CrossScoreWarModelLocator.Instance.getRewardIds != null)
            {
                ModelLocator.CrossScoreWarModelLocator.Instance.getRewardIds.Add(templateId);
            }
            else
            {
                ModelLocator.CrossScoreWarModelLocator.Instance.getRewardIds = new List<int>() { templateId };
            }
            NotificationManager.Instance.Notify("GC_CROSS_SCORE_GAIN_BONUS_SUCC", templateId);
        }

        internal static void GC_CROSS_SCORE_BATTLE_RESULT(bool winFlag, int crit, int score, int medal, int feat, int curWin, String extraInfo)
        {
            // Every result overwrites these fields and the win count. winFlag travels only in the
            // notification and is not stored.
            ModelLocator.CrossScoreWarModelLocator.Instance.resutCrit = crit;
            ModelLocator.CrossScoreWarModelLocator.Instance.resutScore = score;
            ModelLocator.CrossScoreWarModelLocator.Instance.resutMedal = medal;
            ModelLocator.CrossScoreWarModelLocator.Instance.resutFeat = feat;
            ModelLocator.CrossScoreWarModelLocator.Instance.curWinCount = curWin;
            NotificationManager.Instance.Notify("GC_CROSS_SCORE_BATTLE_RESULT", winFlag, crit, score, medal, feat, curWin);
        }

        internal static void GC_CROSS_REFRESH_CHALLENGE_TIMES(int challengeTimes, int totalBuyTimes, string extraInfo)
        {
            // Both counts are stored exactly as sent, with no range check, and then broadcast.
            ModelLocator.CrossScoreWarModelLocator.Instance.leftChallengeTimes = challengeTimes;
            ModelLocator.CrossScoreWarModelLocator.Instance.totalBuyChallengeTimes = totalBuyTimes;
            NotificationManager.Instance.Notify(NotificationType.GC_CROSS_REFRESH_CHALLENGE_TIMES, challengeTimes, totalBuyTimes);
        }

        internal static void GC_CROSS_UPDATE_REFRESH_TIMES(int restFreeTimes, int totalBuyTimes, String extraInfo)
        {
            ModelLocator.CrossScoreWarModelLocator.Instance.leftRefreshTimes = restFreeTimes;
            ModelLocator.CrossScoreWarModelLocator.Instance.totalBuyRefreshTimes = totalBuyTimes;
            NotificationManager.Instance.Notify(NotificationType.GC_CROSS_UPDATE_REFRESH_TIMES, restFreeTimes, totalBuyTimes);
        }

        internal static void GC_CROSS_ACTIVITY_OVER_TIME(long overTime, string extraInfo)
        {
            // Only stores the end time and sends no notification, so screens must read
            // activityEndTime themselves.
            ModelLocator.CrossScoreWarModelLocator.Instance.activityEndTime = overTime;
        }
    }
}
