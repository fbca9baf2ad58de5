/*
 * Number of milliseconds in one day: 24 * 60 * 60 * 1000 = 86,400,000.
 */
namespace DraroTia
{
    public static class DateUtil
    {
        public const long DAY_MILLIONSECONDS = 24L * 60 * 60 * 1000;
    }
}
