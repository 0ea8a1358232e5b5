using System;
using System.Globalization;

namespace Bralerio.Shared
{
    public static class DateLibrary
    {
        /// <summary>
        /// The date as yyyy-MM-dd text, the form the SQL casts to a timestamp.
        /// </summary>
        public static string ConvertDateToInternational(DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }

    public static class DBLibrary
    {
        /// <summary>
        /// The value, or the type's default when it is DBNull or null.
        /// </summary>
        public static object IsNull(object value, Type type)
        {
            return IsNull(value, type, type.IsValueType ? Activator.CreateInstance(type) : null);
        }

        /// <summary>
        /// The value, or the given default when it is DBNull or null.
        /// </summary>
        public static object IsNull(object value, Type type, object defaultValue)
        {
            return value == null || value == DBNull.Value ? defaultValue : value;
        }
    }

    /// <summary>
    /// Lets a caller follow a posting run: rows done out of rows in all.
    /// </summary>
    public class ProgressTask
    {
        public int Total { get; set; }

        public int Done { get; set; }
    }
}
