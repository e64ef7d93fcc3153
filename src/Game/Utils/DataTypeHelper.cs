/*
 * Static helpers that turn numbers into display strings and reshape string arrays. The number and
 * day formatters read the current language from the app settings. en_US uses letter suffixes, and
 * any other language takes its unit words from the common module through Lang. The time helpers
 * split milliseconds or seconds into zero-padded parts. The array helpers build new arrays by
 * joining, slicing, or left-padding to a fixed length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.UI;
using static Assets.Scripts.Game.Constant.AppConstant;
using Assets.Scripts.Game.Utils;



namespace Assets.Scripts.Game.Utils
{
    public static class DataTypeHelper
    {


        /// <summary>
        /// Integer division truncates: in en_US, 2000000000 gives "2b" and 3400000 gives "3m".
        /// Values below one million, including negative ones, come back as plain digits in every
        /// language.
        /// </summary>
        public static string formatRound(this int v)
        {
            LocaleInfo.Language language = AppManager.Instance.AppSetting.Language;
            int val = v;
            if (language == LocaleInfo.Language.en_US)
            {
                if (val >= 1000000000)
                {
                    return val / 1000000000+"b";
                }
                else if (val >= 1000000)
                    return (val / 1000000)+"m";
            }
            else
            {

                string[] list = new string[2];
                // The first word is used from one hundred million up and the second from one
                // million up. For example, 12345678 floors to 1234 and is followed by the second
                // word.
                list = new string[] { Lang.GetValue(MoudleName.common, "textYi"), Lang.GetValue(MoudleName.common, "textWan") };
                if (list != null)
                {
                    if (val >= 100000000)
                    {
                        return Math.Floor((double)val / 100000000) + list[0];
                    }
                    else if (val >= 1000000)
                        return Math.Floor((double)val / 10000) + list[1];
                }
            }

            return val.ToString();
        }

        /// <summary>
        /// Input is in milliseconds. For example, 3725042 splits into 42 ms and 3725 s, which is
        /// hour 1, minute 2 and second 5, so the result is "01:02:05", or "01:02:05:42" with
        /// milliseconds. Milliseconds are padded only to two digits, so 123 stays "123".
        /// </summary>
        public static string formatTime(int time, bool reserveSecond = true, bool reserveMS = false)
        {
            // Milliseconds are shown only when seconds are shown too.
            reserveMS = (reserveSecond && reserveMS);
            int ms = time % 1000;
            time = time / 1000;
            int hour = time / 3600;
            time -= hour * 3600;
            int minute = time / 60;
            int second = time % 60;
            // When the hour is zero its part is dropped entirely, giving mm:ss.
            string s_hour = hour > 0 ? hour < 10 ? "0" + hour : hour + "" : "";
            string s_minute = minute < 10 ? "0" + minute : minute.ToString();
            string s_second = second < 10 ? "0" + second : second.ToString();
            string s_time = (hour > 0 ? s_hour + ":" : "") + s_minute;
            if (reserveSecond) s_time += ":" + s_second;
            if (reserveMS) s_time += ":" + (ms < 10 ? "0" + ms : ms + "");
            return s_time;
        }

        /// <summary>
        /// Input is in milliseconds and the day count has no upper limit. For example, 90061000 is
        /// 90061 s, which is 1 day, 1 hour, 1 minute and 1 second, giving "01d01h01m01s" in en_US.
        /// </summary>
        public static string formatDay(long time, bool reserveSecond = true)
        {
            time = (long)(time / 1000);
            long day = time / (24 * 3600);
            time -= day * 3600 * 24;
            long hour = time / 3600;
            time -= hour * 3600;
            long minute = time / 60;
            long second = time % 60;
            string s_day = day < 10 ? "0" + day : day + "";
            string s_hour = hour < 10 ? "0" + hour : hour + "";
            string s_minute = minute < 10 ? "0" + minute : minute.ToString();
            string s_second = second < 10 ? "0" + second : second.ToString();
            LocaleInfo.Language language = AppManager.Instance.AppSetting.Language;
            string s_time = "";
            if (language == LocaleInfo.Language.en_US)
            {
                s_time = s_day + "d" + s_hour + "h" + s_minute + "m" ;
                if (reserveSecond) s_time += s_second + "s";
            }
            else
            {
                // In other languages each part is followed by its unit word from the common module
                // instead of a letter.
                s_time = s_day + Lang.GetValue(MoudleName.common, "textTian") + s_hour +
                    Lang.GetValue(MoudleName.common, "textXiaoShi") + s_minute + Lang.GetValue(MoudleName.common, "textFen");

                if (reserveSecond) s_time += s_second + Lang.GetValue(MoudleName.common, "textMiao");
            }

            return s_time;
        }

        
        /// <summary>
        /// 获取当前时间戳(毫秒)
        /// </summary>
        public static double GetCurrentTime()
        {
            // Both values are local wall-clock times, so the result counts milliseconds since the
            // epoch date parsed here as the device's clock sees it.
            TimeSpan ts = DateTime.Now - DateTime.Parse("1970-1-1");
            double ms = ts.TotalMilliseconds;
            return ms;
        }

        /// <summary>
        /// Input is in seconds. For example, 3725 gives second 5, minute 2 and hour 1, so
        /// "01:02:05"; under an hour the result is "mm:ss". Hours are not capped at 24.
        /// </summary>
        public static string getTimeString(int value)
        {
            int i = value;
            int second = i % 60;
            i = (i - second) / 60;
            int minute = i % 60;
            i = (i - minute) / 60;
            string s = i > 0 ? getFullTimeString(i) + ":" + getFullTimeString(minute) + ":" + getFullTimeString(second) : getFullTimeString(minute) + ":" + getFullTimeString(second);
            return s;
        }

        private static string getFullTimeString(int v)
        {
            string str = v.ToString();
            // One-character strings are padded to two characters, and longer strings are returned
            // unchanged.
            if (str.Length == 1)
            {
                str = "0" + str;
            }
            return str;
        }

        public static string DeleteFontColor(string content)
        {
            // Rewrites HTML-style font colour tags as bracket colour codes, so <font
            // color='#ff0000'>x</font> becomes [ff0000]x[-]. Every "'>" in the text is replaced,
            // not only the ones that close a font tag.
            string str = content.Replace("<font color='#", "[");
            str = str.Replace("'>", "]");
            str = str.Replace("</font>", "[-]");
            return str;
        }

        public static string DeleteTitle(string content)
        {
            // Removes the last character, so the input must not be empty or Remove throws.
            string str = content.Remove(content.Length - 1, 1);
            return str;
        }


        /// <summary>
        /// 合并两个字符串数组
        /// </summary>
        /// <param name="First">第一个</param>
        /// <param name="Second">第二个</param>
        /// <returns>合并后的数组</returns>
        public static string[] MergerArray(string[] First, string[] Second)
        {
            string[] Result =  new string[First.Length + Second.Length];
            First.CopyTo(Result, 0);
            Second.CopyTo(Result, First.Length);
            return Result;
        } 

        public static string[] MergerArray(string[] Source, string str)
        {
            string[] Result = new string[Source.Length + 1];
            Source.CopyTo(Result, 0);
            Result[Source.Length] = str;
            return Result;  
        }

        public static string[] SplitArray(string[] Source, int StartIndex, int EndIndex)
        {
            try
            {
                // EndIndex is inclusive, so StartIndex 1 and EndIndex 3 copy three items.
                // Out-of-range indexes or a reversed range are caught and give an empty array.
                string[] Result = new string[EndIndex - StartIndex + 1];
                for (int n = 0; n <= EndIndex - StartIndex; n++)
                {
                    Result[n] = Source[n + StartIndex];
                }
                return Result;
            }
            catch
            {
                return new string[0];
            }
        }

        /// <summary>
        /// 合并为定长数组
        /// </summary>
        /// <param name="First">原数组</param>
        /// <param name="byteLen">定长</param>
        /// <returns>等长数组</returns>
        public static string[] MergerArray(string[] First, int byteLen)
        {
            string[] Result;
            // Longer input keeps only its last byteLen items. For example, {a,b,c,d} with length 2
            // gives {c,d}.
            if (First.Length > byteLen)
            {
                Result = new string[byteLen];
                for (int n = 0; n < byteLen; n++)
                {
                    Result[n] = First[n + First.Length - byteLen];
                }
                return Result;
            }
            // Shorter input is right-aligned and padded on the left with single spaces. For
            // example, {a,b} with length 4 gives {" "," ",a,b}.
            Result = new string[byteLen];
            for (int n = 0; n < byteLen; n++)
            {
                Result[n] = " ";
            }
            First.CopyTo(Result, byteLen - First.Length);
            return Result;
        }
    }

}
