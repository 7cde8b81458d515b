namespace Velranex.Core.Implementations.Attributes
{
    /// <summary>
    /// Describes a model property shown as a data grid column; EnumLanguageType is the language
    /// model that holds the texts of an enum property's values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataGridColumnAttribute : Attribute
    {
        public Type? EnumLanguageType { get; set; }
    }
}
