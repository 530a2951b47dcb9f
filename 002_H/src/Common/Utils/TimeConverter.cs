using System;

namespace H.Common.Utils
{
    public static class TimeConverter
    {
        public static DateTime GetDate(long timestamp)
        {
            // Takes the timestamp in ticks, subtracts the 1970 epoch in ticks, and divides by
            // 10,000,000 ticks per second.
            return new DateTime((timestamp - new DateTime(1970, 1, 1).Ticks) / 10000000);
        }
    }
}
