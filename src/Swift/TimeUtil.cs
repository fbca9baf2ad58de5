/*
 * Times are milliseconds since 1970-01-01 UTC. Without a zone offset, DateTimes are the machine's
 * local time; with one (milliseconds east of UTC, the server's zone), they are that zone's wall
 * clock.
 */
using System;
using System.Globalization;

namespace Swift
{
    public static class TimeUtil
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

        public static long GetTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static long GetTime(DateTime date)
        {
            return new DateTimeOffset(date).ToUnixTimeMilliseconds();
        }

        public static long GetTime(DateTime date, long timeZoneOffset)
        {
            return (long)(DateTime.SpecifyKind(date, DateTimeKind.Unspecified) - epoch).TotalMilliseconds - timeZoneOffset;
        }

        public static long GetTime(string timeDesc, long timeZoneOffset, string format)
        {
            return GetTime(DateTime.ParseExact(timeDesc, format, CultureInfo.InvariantCulture), timeZoneOffset);
        }

        public static DateTime GetDateTime(long time)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime;
        }

        public static DateTime GetDateTime(long time, long timeZoneOffset)
        {
            return epoch.AddMilliseconds(time + timeZoneOffset);
        }

        public static DateTime GetTodayDate()
        {
            return DateTime.Today;
        }

        /// <summary>
        /// Milliseconds since the machine started.
        /// </summary>
        public static int GetTickCount()
        {
            return Environment.TickCount;
        }

        /// <summary>
        /// Local midnight of the day of time.
        /// </summary>
        public static long GetZeroTime(long time)
        {
            return GetTime(GetDateTime(time).Date);
        }

        public static int GetHourOfDay(long time)
        {
            return GetDateTime(time).Hour;
        }

        /// <summary>
        /// Calendar days from a to b; a day begins at beginHour.
        /// </summary>
        public static int DaysBetweenTwoDateTime(DateTime a, DateTime b, int beginHour = 0)
        {
            return (b.AddHours(-beginHour).Date - a.AddHours(-beginHour).Date).Days;
        }

        public static bool IsSameDay(long t1, long t2, long timeZoneOffset)
        {
            return GetDateTime(t1, timeZoneOffset).Date == GetDateTime(t2, timeZoneOffset).Date;
        }

        /// <summary>
        /// Midnight (in the given zone) of weekday week (0 Sunday .. 6 Saturday) of the current week.
        /// </summary>
        public static long GetTimeByWeek(int week, long timeZoneOffset)
        {
            DateTime today = GetDateTime(GetTime(), timeZoneOffset).Date;
            return GetTime(today.AddDays(week - (int)today.DayOfWeek), timeZoneOffset);
        }
    }
}
