namespace Velranex.Core.Views.Helpers.Converters
{
    /// <summary>
    /// Shared converter instances for the input fields.
    /// </summary>
    public static class InputConverters
    {
        public static StringToStingNullableConverter StringToStingNullableConverter { get; } = new();
    }
}
