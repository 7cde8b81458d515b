namespace Velranex.Core.Implementations.Helpers
{
    /// <summary>
    /// Comparisons of a point in time with others, such as "now is before the start".
    /// </summary>
    public static class DateTimeExtensions
    {
        public static bool IsBefore(this DateTime value, DateTime other) => value < other;

        /// <summary>
        /// Whether the value lies in [start, end], both ends included.
        /// </summary>
        public static bool IsBetween(this DateTime value, DateTime start, DateTime end) => value >= start && value <= end;

        /// <summary>
        /// The round-trip ISO 8601 form sent to the backend, e.g. 2025-03-01T00:00:00.0000000 (with
        /// the offset when the value is UTC or local).
        /// </summary>
        public static string ToIso8601String(this DateTime value) => value.ToString("o", System.Globalization.CultureInfo.InvariantCulture);
    }
}
