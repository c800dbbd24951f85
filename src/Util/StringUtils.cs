using System;
using System.Collections.Generic;

namespace Ers.Util
{
    /// <summary>
    /// Null-safe string helpers shared by the Gpx records and readers.
    /// </summary>
    public static class StringUtils
    {
        #region Trim and Blank Tests

        /// <summary>
        /// Trims surrounding white space; null stays null.
        /// </summary>
        public static string Trim(string value)
        {
            return (value == null) ? null : value.Trim();
        }

        /// <summary>
        /// Null, empty or white space only is blank.
        /// </summary>
        public static bool IsBlank(string value)
        {
            return String.IsNullOrWhiteSpace(value);
        }

        public static bool IsNotBlank(string value)
        {
            return !IsBlank(value);
        }

        #endregion Trim and Blank Tests


        #region To String

        /// <summary>
        /// Gives an empty string for null, otherwise the object's own text.
        /// </summary>
        public static string NullSafeToString(object value)
        {
            return (value == null) ? String.Empty : value.ToString();
        }

        public static string ToString<T>(List<T> list)
        {
            return ToString(list, ", ");
        }

        /// <summary>
        /// Joins the items' own text with the separator, for log lines.
        /// </summary>
        public static string ToString<T>(List<T> list, string separator)
        {
            return String.Join(separator, list);
        }

        #endregion To String
    }
}
