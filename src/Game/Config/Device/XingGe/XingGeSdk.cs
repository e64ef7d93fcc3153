/*
 * Bridges the game to a push-notification SDK reached through
 * PlatformManager.Instance.XgSdkResponse. It picks an access id and key by the build's bundle id,
 * parses colon-separated status strings sent by the SDK, and forwards notification and tag
 * requests as static Java calls by method name. When the SDK reports a successful init, GetMessage
 * saves the device token, clears local notifications, then schedules reminders at hour 12 two,
 * three and six days ahead. Every forwarding method returns without calling anything while
 * XgSdkResponse is null.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Device.XingGe
{
    public class XingGeSdk
    {
        private static Dictionary<string, int> accountChatState;
        private static Dictionary<string, int> accountVoiceState;
        private static Dictionary<string, int> ipState;

        /// <summary>
        /// Maps the bundle id to an access id; any bundle id not listed falls back to the same
        /// value as the first case.
        /// </summary>
        public static string GetAccessId()
        {
            switch (PlatformConfig.BundleId)
            {
                case "com.tencent.tmgp.zgjd":      //主公爵到
                    return ("<XG_ACCESS_ID_1>");
                case "com.tencent.tmgp.kaixinsanguo":      //主公爵到
                    return ("<XG_ACCESS_ID_2>");
                case "com.callator.zgjd.mi":      //小米
                    return ("<XG_ACCESS_ID_3>");
                default:    //主公爵到
                    return ("<XG_ACCESS_ID_1>");
            }
        }

        /// <summary>
        /// Switches on the same bundle id with the same cases and fallback as GetAccessId, so an id
        /// and a key read for one build always come from matching cases.
        /// </summary>
        public static string GetAccessKey()
        {
            switch (PlatformConfig.BundleId)
            {
                case "com.tencent.tmgp.zgjd":      //主公爵到
                    return ("<XG_ACCESS_KEY_1>");
                case "com.tencent.tmgp.kaixinsanguo":      //主公爵到
                    return ("<XG_ACCESS_KEY_2>");
                case "com.callator.zgjd.mi":      //小米
                    return ("<XG_ACCESS_KEY_3>");
                default:    //主公爵到
                    return ("<XG_ACCESS_KEY_1>");
            }
        }

        /// <summary>
        /// Expects "kind:status:detail", so "init:success:&lt;token&gt;" splits into three parts
        /// with the token in the third. It does nothing in the Windows editor.
        /// </summary>
        public static void GetMessage(string msg)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor) return;
            // Show the xg connect state for debugging
            Debug.Log(@"xinge:" + msg);
            var result = msg.Split(':');
            if (result == null || result.Length <= 0) return;
            switch (result[0])
            {
                case "init":      //初始化
                    if (result[1] == @"success")
                    {
                        // An empty token part leaves the device token already held by AppManager
                        // untouched.
                        if (result[2] != string.Empty) AppManager.Instance.DeviceToken = result[2];
                        // Clearing runs before the three OffLine calls so it cannot cancel the
                        // reminders they add.
                        ClearLocalNotification();
                        OffLine(2);
                        OffLine(3);
                        OffLine(6);
                    }
                    else
                    {
                        Debug.Log(@"xinge init fail:" + result[2]);
                    }
                    break;
                case "unregister":
                    Debug.Log(@"xinge:" + msg);
                    break;
                default:      //长/短连接注册失败
                    Debug.Log(@"xinge:" + msg);
                    break;
            }
        }

        /// <summary>
        /// Adds offLineDay days to the local clock and keeps only the date part, formatted as year,
        /// month and day by GetTimeStr. The notification is titled with the game name and always
        /// asks for hour "12", minute "0"; the computed hour and minute only reach the debug log.
        /// </summary>
        private static void OffLine(int offLineDay)
        {            
            DateTime now = DateTime.Now;
            DateTime date = now.AddDays(offLineDay);
            Debug.Log(string.Empty + date.Year + "-" + date.Month + "-" + date.Day + " " + date.Hour + ":" + date.Minute + ":" + date.Second);
            // Example: month 3 and day 9 give "03" and "09", so the string is the year followed by
            // "0309".
            string dateS = GetTimeStr(date.Year) + GetTimeStr(date.Month) + GetTimeStr(date.Day);
            AddLocalNotification((AppManager.Instance.AppSetting.GameName), Lang.GetValue(MoudleName.system, "nextDay"), dateS, "12", "0");
        }

        /// <summary>
        /// Pads values below 10 with one zero: 7 gives "07", 12 gives "12"; four-digit years pass
        /// through unchanged.
        /// </summary>
        public static string GetTimeStr(int v)
        {
            if (v < 10)
            {
                return "0" + v;
            }
            else
            {
                return v.ToString();
            }

        }

        #region 暂时不需要用到的接口

        /// <summary>
        /// Each of these forwards its arguments to the Java static method named in the call.
        /// </summary>
        public static void UnregisterPush()
        {

            if (PlatformManager.Instance.XgSdkResponse == null) return;
            PlatformManager.Instance.XgSdkResponse.CallStatic("unregisterPush");
        }

        public static void SetTag(string tagname)
        {
            if (PlatformManager.Instance.XgSdkResponse == null) return;
            PlatformManager.Instance.XgSdkResponse.CallStatic("setTag", tagname);
        }

        public static void DeleteTag(string tagname)
        {
            if (PlatformManager.Instance.XgSdkResponse == null) return;
            PlatformManager.Instance.XgSdkResponse.CallStatic("deleteTag", tagname);
        }

        public static void SetKeyValueTag(string tagname, string tagvalue)
        {
            if (PlatformManager.Instance.XgSdkResponse == null) return;
            PlatformManager.Instance.XgSdkResponse.CallStatic("setKeyValueTag", tagname, tagvalue);
        }

        public static void DeleteKeyValueTag(string tagname, string tagvalue)
        {
            if (PlatformManager.Instance.XgSdkResponse == null) return;
            PlatformManager.Instance.XgSdkResponse.CallStatic("deleteKeyValueTag", tagname, tagvalue);
        }

        #endregion
        /// <summary>
        /// 增加指定时间的推送提示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="date"></param>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        public static void AddLocalNotification(string title, string content, string date, string hour, string minute)
        {
            // Logging happens before the null check, so the request is traced even when no SDK
            // object exists.
            Logger.Log(string.Format("{0}-{1}-{2}-{3}-{4}", title, content, date, hour, minute));
            // Without the SDK object the request is dropped after a debug line; nothing is queued
            // for later.
            if (PlatformManager.Instance.XgSdkResponse == null)
            {
                Debug.Log("--------XgSdkResponse----- is null");
                return;
            }
            PlatformManager.Instance.XgSdkResponse.CallStatic("addLocalNotification", title, content, date, hour, minute);
        }

        /// <summary>
        /// 取消所有的推送
        /// </summary>
        public static void ClearLocalNotification()
        {
            if (PlatformManager.Instance.XgSdkResponse == null) return;
            PlatformManager.Instance.XgSdkResponse.CallStatic("clearLocalNotification");
        }
    }
}
