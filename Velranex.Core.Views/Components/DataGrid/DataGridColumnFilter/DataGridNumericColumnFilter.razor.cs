/*
 * Numeric filter input for one grid column, generic over a value type. It takes field, column
 * name, value, settings and validation parameters. It maps each comparison FilterOperator to a
 * BinaryOperation and has per-character checks for integer and real input. Its operator starts at
 * Equal.
 */
using Velranex.Core.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Components.General.DynamicInput;
using Velranex.Core.Views.Components.General.EnumSelect;
using Velranex.Core.Views.Components.General.EnumSelect.Internal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using SmartFormat;
using SmartFormat.Core.Extensions;
using System;
using System.Collections.Generic;
using static SmartFormat.Smart;

namespace Velranex.Core.Views.Components.DataGrid.DataGridColumnFilter
{
    public partial class DataGridNumericColumnFilter<TNumeric> : UiElement
        where TNumeric : struct
    {
        [Parameter] public string? FieldValue { get; set; }
        [Parameter] public string? ColumnName { get; set; }
        /// <summary>
        /// The struct constraint lets this be a nullable TNumeric, so it can be left without a
        /// value.
        /// </summary>
        [Parameter] public TNumeric? FilterValue { get; set; }
        [Parameter] public ColumnFilterSettings? Settings { get; set; }
        [Parameter] public bool Required { get; set; } = false;
        [Parameter] public string? RequiredError { get; set; } = null;
        [Parameter] public string? ErrorText { get; set; } = null;
        [Parameter] public bool ReadOnly { get; set; } = false;
        [Parameter] public string? HelperText { get; set; } = null;
        [Parameter] public EventCallback<bool> ErrorChanged { get; set; }

        /// <summary>
        /// Only Equal and the four ordering comparisons have entries; looking up any other operator
        /// finds nothing.
        /// </summary>
        private readonly static Dictionary<FilterOperator, BinaryOperation> _OperatorForFilter = new Dictionary<FilterOperator, BinaryOperation>()
        {
            { FilterOperator.Equal, BinaryOperation.EqualOperation  },
            { FilterOperator.GreaterThan, BinaryOperation.GreaterThanOperation },
            { FilterOperator.GreaterThanOrEqual, BinaryOperation.GreaterThanOrEqualOperation },
            { FilterOperator.LessThan, BinaryOperation.LessThanOperation  },
            { FilterOperator.LessThanOrEqual, BinaryOperation.LessThanOrEqualOperation }
        };

        /// <summary>
        /// Tests one character at a time: "7" passes, while "-" or "." fail because a lone sign or
        /// separator does not parse as an int.
        /// </summary>
        Func<char, bool> OnlyInteger = (c) =>
        {
            return int.TryParse(c.ToString(), out int i);
        };

        /// <summary>
        /// Also parses a single character, so a lone decimal separator fails here, unlike the check
        /// in DynamicInput, which accepts the culture's separator.
        /// </summary>
        Func<char, bool> OnlyReal = (c) =>
        {
            return decimal.TryParse(c.ToString(), out decimal d);
        };

        private FilterOperator Operator { get; set; } = FilterOperator.Equal;
        private Action ClearAction { get; set; }
    }
}
