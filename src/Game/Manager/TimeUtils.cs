using Assets.Scripts.Game.UI;
using System;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Server clock and time formatting. Timestamps are milliseconds since 1970 (UTC) and are
    /// shown in local time.
    /// </summary>
    public static class TimeUtils
    {
        private static long serverOffset;

        /// <summary>
        /// Server time now: the local clock plus the offset taken at login.
        /// </summary>
        public static long GetServerTimeStampNow
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + serverOffset; }
        }

        public static void SetServerTimeStamp(long serverTime)
        {
            serverOffset = serverTime - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static DateTime GET_DATETIME(long time)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime;
        }

        public static string GET_H_M_S(long time)
        {
            return GET_DATETIME(time).ToString("HH:mm:ss");
        }

        public static string GET_Y_M_D_H_M_S(long time)
        {
            return GET_DATETIME(time).ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string GET_Y_M_D_H_NEW(long time)
        {
            return GET_DATETIME(time).ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// Timestamp of today (server day) at "HH:mm".
        /// </summary>
        public static long GetServerTodayTime(string hourMinute)
        {
            string[] parts = hourMinute.Split(':');
            DateTime day = GET_DATETIME(GetServerTimeStampNow).Date;
            DateTime at = day.AddHours(int.Parse(parts[0])).AddMinutes(parts.Length > 1 ? int.Parse(parts[1]) : 0);
            return new DateTimeOffset(at).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// True when the given time was on an earlier day than the server's today.
        /// </summary>
        public static bool IsSecondDay(long time)
        {
            return GET_DATETIME(time).Date < GET_DATETIME(GetServerTimeStampNow).Date;
        }

        /// <summary>
        /// Time left until the refresh, as "HH:mm:ss".
        /// </summary>
        public static string GetShopRefreshTime(long refreshTime)
        {
            long left = Math.Max(0L, refreshTime - GetServerTimeStampNow);
            return TimeSpan.FromMilliseconds(left).ToString(@"hh\:mm\:ss");
        }

        /// <summary>
        /// Online when the last login is later than the last logout; otherwise how long ago.
        /// </summary>
        public static string GetOnLineState(long lastLoginTime, long lastLogoutTime)
        {
            return GetOnLineState(lastLoginTime > lastLogoutTime, lastLogoutTime);
        }

        public static string GetOnLineState(bool isOnline, long lastLogoutTime)
        {
            if (isOnline)
            {
                return Lang.GetValue(MoudleName.common, "online");
            }
            TimeSpan span = TimeSpan.FromMilliseconds(Math.Max(0L, GetServerTimeStampNow - lastLogoutTime));
            return InLargestUnit(span, "offlineDays", "offlineHours", "offlineMinutes");
        }

        /// <summary>
        /// The span in its largest whole unit (days, hours, else at least one minute), as the common
        /// text of that unit.
        /// </summary>
        public static string InLargestUnit(TimeSpan span, string daysKey, string hoursKey, string minutesKey)
        {
            if (span.TotalDays >= 1)
            {
                return Lang.GetValue(MoudleName.common, daysKey, (int)span.TotalDays);
            }
            if (span.TotalHours >= 1)
            {
                return Lang.GetValue(MoudleName.common, hoursKey, (int)span.TotalHours);
            }
            return Lang.GetValue(MoudleName.common, minutesKey, Math.Max(1, (int)span.TotalMinutes));
        }
    }
}
