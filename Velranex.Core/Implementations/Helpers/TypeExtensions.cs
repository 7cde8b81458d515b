namespace Velranex.Core.Implementations.Helpers
{
    /// <summary>
    /// Type helpers for code that treats a nullable value type like its underlying type.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// The underlying type of a Nullable&lt;T&gt; (int? gives int); any other type is returned
        /// as it is.
        /// </summary>
        public static Type GetUnderlayingTypeOrSame(this Type type) => Nullable.GetUnderlyingType(type) ?? type;
    }
}
