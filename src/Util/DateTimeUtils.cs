using System;

namespace Ers.Util
{
    /// <summary>
    /// Date helpers for records whose dates may be missing.
    /// </summary>
    public static class DateTimeUtils
    {
        /// <summary>
        /// The earliest date that lets every record through. It is handed to adapters' queries,
        /// so it is the earliest date an SQL Server datetime column accepts.
        /// </summary>
        public static readonly DateTime MIN_DATE = new DateTime(1753, 1, 1);

        /// <summary>
        /// False for MIN_DATE and anything before it, DateTime.MinValue included.
        /// </summary>
        public static bool IsDefined(DateTime date)
        {
            return date > MIN_DATE;
        }
    }
}
