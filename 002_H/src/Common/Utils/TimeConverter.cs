using System;

namespace H.Common.Utils
{
    public static class TimeConverter
    {
        public static DateTime GetDate(long timestamp)
        {
            // Takes the timestamp in seconds since the 1970 epoch.
            return new DateTime(1970, 1, 1).AddSeconds(timestamp);
        }
    }
}
