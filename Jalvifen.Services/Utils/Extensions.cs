/*
 * Small conversion helpers, plus bulk adding to an observable collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Jalvifen.Services.Utils
{
    /// <summary>
    /// Conversions and collection helpers used across the app.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Needs an IConvertible value; null fails for a value type T.
        /// </summary>
        public static T Get<T>(this object value) => (T)Convert.ChangeType(value, typeof(T));

        /// <summary>
        /// Null or empty text gives null; other text is parsed in the invariant culture, so "1.5"
        /// reads the same on any device.
        /// </summary>
        public static T? GetNullable<T>(this string value) where T : struct =>
            string.IsNullOrEmpty(value) ? (T?)null : (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);

        /// <summary>
        /// Bytes of a base64 text.
        /// </summary>
        public static byte[] GetBytes(this string base64) => Convert.FromBase64String(base64);

        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Each Add raises its own change notification.
            foreach (var item in items)
                collection.Add(item);
        }
    }
}
