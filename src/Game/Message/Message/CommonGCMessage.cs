/*
 * Decodes general server packets: system messages and notices, ping replies, consumption cost, the
 * notice list, a web address, alert boxes and system constants. RegisterActions ties eight
 * CommonMessageType codes to these readers. Each reader consumes data.Body strictly in order and
 * hands the values to the matching static CommonHandler method. Lists carry a short count prefix
 * followed by that many items, and every packet closes with an extraInfo string, so a miscounted
 * read misaligns everything after it.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
    public class CommonGCMessage : GameMessage
    {
            public CommonGCMessage()
             {

             }
            public override void RegisterActions()
            {
                Register((int)CommonMessageType.GC_SYSTEM_MESSAGE,GC_SYSTEM_MESSAGE);
                Register((int)CommonMessageType.GC_SYSTEM_NOTICE, GC_SYSTEM_NOTICE);
                Register((int)CommonMessageType.GC_PING, GC_PING);
                Register((int)CommonMessageType.GC_CONSUME_COST, GC_CONSUME_COST);
                Register((int)CommonMessageType.GC_POP_MESSAGE, GC_POP_MESSAGE);
                Register((int)CommonMessageType.GC_WEBURL_RESPONSE, GC_WEBURL_RESPONSE);
                Register((int)CommonMessageType.GC_ALERT_BOX, GC_ALERT_BOX);
                Register((int)CommonMessageType.GC_SYS_CONST, GC_SYS_CONST);
                
            }
            /// <summary>
            /// showType is read as a short, narrower than color, and must stay a short read to keep
            /// extraInfo aligned.
            /// </summary>
            public void GC_SYSTEM_MESSAGE(MsgBuffer data)
            {
                string content = data.Body.ReadUTF();
                int color  = data.Body.ReadInt();
                short showType = data.Body.ReadShort();
                string extraInfo = data.Body.ReadUTF();
                CommonHandler.GC_SYSTEM_MESSAGE(content, color, showType, extraInfo); 
            }

            /// <summary>
            /// Same shape as GC_SYSTEM_MESSAGE, except the short holds speed instead of showType.
            /// </summary>
            public void GC_SYSTEM_NOTICE(MsgBuffer data)
            {
                string content = data.Body.ReadUTF();
                int color = data.Body.ReadInt();
                short speed = data.Body.ReadShort();
                string extraInfo = data.Body.ReadUTF();
                CommonHandler.GC_SYSTEM_NOTICE(content, color, speed, extraInfo);
            }
            /// <summary>
            /// Reads the echoed client timestamp, then the server's, both as ints; comparing them
            /// is left to CommonHandler.GC_PING.
            /// </summary>
            public void GC_PING(MsgBuffer data)
            {
	            int clientTimestamp = data.Body.ReadInt();
                int serverTimestamp = data.Body.ReadInt();
                string extraInfo = data.Body.ReadUTF();

	            CommonHandler.GC_PING(clientTimestamp, serverTimestamp, extraInfo);
            }
            public void GC_CONSUME_COST(MsgBuffer data)
            {
                int i = 0;
                // consumeType precedes the list count. For example, type 1, count 2, results 5 and
                // 7, then cost 30 decode as consumeType 1, resultList [5, 7] and cost 30.
                int consumeType = data.Body.ReadInt();
                var resultListCount = 0;
                List<int> resultList = new List<int>();
                // A short count is followed by int results, then cost and extraInfo come
                // after the list.
                resultListCount = data.Body.ReadShort();
                while (i < resultListCount)
                {
                    resultList.Add(data.Body.ReadInt());
                    i++;
                }
                int cost = data.Body.ReadInt();
                string extraInfo = data.Body.ReadUTF();

                CommonHandler.GC_CONSUME_COST(consumeType, resultList, cost, extraInfo);
            }
            /// <summary>
            /// Reads a short notice count and builds one GameNoticeData per notice. startTime and
            /// endTime arrive as strings and are passed on unparsed.
            /// </summary>
            public void GC_POP_MESSAGE(MsgBuffer data)
            {
                int i = 0;
                int noticeNum = 0;
                List<GameNoticeData> noticeList = new List<GameNoticeData>();
                noticeNum = data.Body.ReadShort();
                while (i < noticeNum)
                {
                    // Adding the empty record first lets noticeList[i] address it while its nine
                    // fields are filled in read order.
                    noticeList.Add(new GameNoticeData());
                    noticeList[i].briefTitle = data.Body.ReadUTF();
                    noticeList[i].title = data.Body.ReadUTF();
                    noticeList[i].startTime = data.Body.ReadUTF();
                    noticeList[i].endTime = data.Body.ReadUTF();
                    noticeList[i].content = data.Body.ReadUTF();
                    noticeList[i].interfaceId = data.Body.ReadInt();
                    noticeList[i].tag = data.Body.ReadInt();
                    noticeList[i].orderNum = data.Body.ReadInt();
                    noticeList[i].extraInfo = data.Body.ReadUTF();
                    i++;
                }
                // isPop and extraInfo follow the whole notice list and are read only after
                // every notice.
                int isPop = data.Body.ReadInt();
                string extraInfo = data.Body.ReadUTF();

                CommonHandler.GC_POP_MESSAGE(noticeList, isPop, extraInfo);
            }
            public void GC_WEBURL_RESPONSE(MsgBuffer data)
            {
                string url = data.Body.ReadUTF();
                string extraInfo = data.Body.ReadUTF();

                CommonHandler.GC_WEBURL_RESPONSE(url, extraInfo);
            }
            /// <summary>
            /// Four strings follow the int alertType, in this order: content, a parameter, the main
            /// button's text and extraInfo.
            /// </summary>
            public void GC_ALERT_BOX(MsgBuffer data)
            {
                int alertType = data.Body.ReadInt();
                string alertContent = data.Body.ReadUTF();
                string parameter = data.Body.ReadUTF();
                string mainButtontText = data.Body.ReadUTF();
                string extraInfo = data.Body.ReadUTF();

                CommonHandler.GC_ALERT_BOX(alertType, alertContent, parameter, mainButtontText, extraInfo);
            }
            /// <summary>
            /// Reads two lists back to back: a short-counted list of ints, then a short-counted
            /// list of strings, then extraInfo.
            /// </summary>
            public void GC_SYS_CONST(MsgBuffer data)
            {
                int i = 0;
                var constListCount = 0;
                List<int> constList = new List<int>();
                constListCount = data.Body.ReadShort();
                while (i < constListCount)
                {
                    constList.Add(data.Body.ReadInt());
                    i++;
                }
                var strListCount = 0;
                List<string> strList = new List<string>();
                strListCount = data.Body.ReadShort();
                // The counter i is shared by both loops, so it must return to zero here. Otherwise
                // the second loop would start at the first list's count and read too few strings,
                // leaving the rest to be taken as extraInfo.
                i = 0;
                while (i < strListCount)
                {
                    strList.Add(data.Body.ReadUTF());
                    i++;
                }
                string extraInfo = data.Body.ReadUTF();

                CommonHandler.GC_SYS_CONST(constList, strList, extraInfo);
            }
            


    }
}
