/*
 * Classifies a Type as one of eleven built-in numeric types, or more narrowly as float, double or
 * decimal.
 */
namespace Velranex.Core.Views.Components.Helper;

internal static class DataTypeHelper
{
    internal static Type[] NumericDataTypes { get; } = { typeof(byte), typeof(sbyte), typeof(short), typeof(ushort),
        typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) };

    /// <summary>
    /// Exact match only: int? or an enum type returns false.
    /// </summary>
    internal static bool IsNumeric(this Type dataTpye) => NumericDataTypes.Contains(dataTpye);

    internal static bool IsFloatingPointNumeric(this Type type) => type == typeof(decimal) || type == typeof(double) || type == typeof(float);
}
