/*
 * Works out which filter kinds a grid column supports and which filter component edits it, based
 * on the column's data type. A column type first goes through GetUnderlayingTypeOrSame. Filter
 * kinds are chosen by an exclusion table. The component is chosen by checking the type in a fixed
 * order.
 */
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Views.Components.Helper;
using System.Collections.Concurrent;
using System.Reflection;

namespace Velranex.Core.Views.Components.DataGrid;

internal static class DataGridHelper
{
    /// <summary>
    /// Exclusion table: a filter kind is offered unless a listed type is assignable from the column
    /// type. ExactMatch's empty list means it is always offered. Any enum matches typeof(Enum), so
    /// enums only get ExactMatch.
    /// </summary>
    private static readonly IReadOnlyDictionary<GridFilterType, IEnumerable<Type>> filterTypes = new Dictionary<GridFilterType, IEnumerable<Type>>()
    {
        [GridFilterType.ExactMatch] = Array.Empty<Type>(),
        [GridFilterType.From] = new[] { typeof(string), typeof(bool), typeof(Enum) },
        [GridFilterType.To] = new[] { typeof(string), typeof(bool), typeof(Enum) },
        [GridFilterType.Not] = new[] { typeof(Enum) },
        [GridFilterType.Contains] = new[]
        {
            typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong),
            typeof(float), typeof(double), typeof(decimal), typeof(bool), typeof(DateTime), typeof(DateTimeOffset), typeof(Enum)
        }
    };

    internal static IEnumerable<string> GetAvaliableFiltersForDataType(this Type dataType)
    {
        // Example for string: From and To are excluded, while Not and Contains remain. Result:
        // ExactMatch, Not, Contains.
        return filterTypes.Where(kvp => !kvp.Value.Any(x => x.IsAssignableFrom(dataType.GetUnderlayingTypeOrSame()))).Select(kvp => kvp.Key.ToString()).ToArray();
    }

    internal static int GetSupportedFilterCount(this Type dataType)
    {
        // The table would give bool two filters (ExactMatch and Not), but this returns 1. It
        // compares the type as passed, without the unwrapping done in the lookup.
        if (dataType == typeof(bool))
            return 1;

        return dataType.GetAvaliableFiltersForDataType().Count();
    }

    internal static Type GetColumnFilterTypeForOperandType(this Type operandDataType, Type? enumLanguageModelType)
    {
        Type dataType = operandDataType.GetUnderlayingTypeOrSame();

        // The checks run in order, and any type that none of them matches falls back to the string
        // filter.
        if (dataType.IsNumeric())
            return typeof(DataGridColumnFilter.DataGridNumericColumnFilter);

        if (dataType == typeof(DateTime) || dataType == typeof(DateTimeOffset))
            return typeof(DataGridColumnFilter.DataGridDateColumnFilter);

        if (dataType == typeof(bool))
            return typeof(DataGridColumnFilter.DataGridBoolColumnFilter);

        if (dataType.IsAssignableTo(typeof(Enum)))
        {
            // An enum column needs a language model type derived from LanguageModelBase. That type
            // closes the two-parameter filter together with the enum. A null or unrelated type
            // throws, naming the enum and EnumLanguageType.
            if (enumLanguageModelType?.IsAssignableTo(typeof(Models.Language.LanguageModelBase)) == true)

                return typeof(DataGridColumnFilter.DataGridEnumColumnFilter<,>).MakeGenericType(dataType, enumLanguageModelType);
            else
                throw new Implementations.Helpers.GridColumnParameterMissingException(dataType.Name, nameof(Implementations.Attributes.DataGridColumnAttribute.EnumLanguageType));
        }

        return typeof(DataGridColumnFilter.DataGridStringColumnFilter);
    }
}
