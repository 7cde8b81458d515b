namespace Velranex.Core.Implementations.Helpers
{
    /// <summary>
    /// The input masks of the date and time pickers.
    /// </summary>
    public static class DateTimeHelpers
    {
        public const string DateInputMask = "yyyy.MM.dd";

        public const string TimeInputMask = "HH:mm";
    }
}
