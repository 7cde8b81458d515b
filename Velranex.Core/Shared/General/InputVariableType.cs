namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Value type of a dynamic input field; it decides which editor is shown.
    /// </summary>
    public enum InputVariableType
    {
        Text,
        StringWithMultiLine,
        Character,
        Integer,
        Float,
        Bool,
        Date,
        DateTime,
        Timespan
    }
}
