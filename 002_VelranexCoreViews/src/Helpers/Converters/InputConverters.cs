namespace Velranex.Core.Views.Helpers.Converters
{
    /// <summary>
    /// Shared instances that components bind to. Neither converter keeps any state besides its
    /// functions.
    /// </summary>
    public static class InputConverters
    {
        public static StringToStingNullableConverter StringToStingNullableConverter = new();
        public static DateTimeOffsetToDateTimeConverter DateTimeOffsetToDateTimeConverter = new();
    }
}
