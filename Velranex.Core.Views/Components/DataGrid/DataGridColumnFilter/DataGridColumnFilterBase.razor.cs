/*
 * Shared base for one filter row of a column. It holds the row's parameters, reports the row into
 * a cascaded dictionary keyed by FilterIndex, and provides the operator select fragment. Each
 * dictionary entry is (valid, filter type, filter value). UpdateFilter overwrites this row's entry
 * and takes its validity from the two Invalid flags. The select's validation calls
 * ValidateSelectedFilterType, which sets InvalidSelectedFilter when another row already uses the
 * chosen type. The next UpdateFilter call then records the row as invalid.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Core.Views.Components.DataGrid.DataGridColumnFilter
{
    public class DataGridColumnFilterBase : ComponentBase
    {
        /// <summary>
        /// Defaults to the name of GridFilterType.ExactMatch, stored as a string because the
        /// dictionary and the select both work with type names.
        /// </summary>
        [Parameter]
        public string FilterType { get; set; } = GridFilterType.ExactMatch.ToString();

        [Parameter]
        public string FilterValue { get; set; } = string.Empty;

        [Parameter]
        public System.Type OperandDataType { get; set; }

        [Parameter]
        public string OperandName { get; set; } = string.Empty;

        [Parameter]
        public int FilterIndex { get; set; }

        public bool InvalidFilterValue { get; set; }

        public bool InvalidSelectedFilter { get; set; }

        /// <summary>
        /// UpdateFilter indexes this dictionary without a null check, so an ancestor must cascade
        /// it before any row updates.
        /// </summary>
        [CascadingParameter] internal IDictionary<int, (bool, string, string)> Filters { get; set; }

        /// <summary>
        /// Matches every entry except this row's own, so this row's stored type does not count as
        /// already used.
        /// </summary>
        protected bool FilterTypeIsSelected(string filterType)
        {
            // Example: rows 1 and 2 hold "A" and "B". Row 2 asking about "A" gets true, and asking
            // about "B" gets false.
            return Filters != null && Filters.Count > 0 &&
                   Filters.Any(f => f.Key != FilterIndex && f.Value.Item2 == filterType);
        }

        protected virtual void UpdateFilter()
        {
            // The row is valid only when both flags are false. An entry such as (false, type,
            // value) makes the dialog's Ok do nothing.
            Filters[FilterIndex] = (!InvalidSelectedFilter && !InvalidFilterValue, FilterType, FilterValue);
        }

        /// <summary>
        /// Returns the "already used" message or null, and MudSelect treats null as valid. It also
        /// sets InvalidSelectedFilter as a side effect, which the next UpdateFilter reads.
        /// </summary>
        private string? ValidateSelectedFilterType(string filterType)
        {
            if (FilterTypeIsSelected(filterType))
            {
                InvalidSelectedFilter = true;
                return DataGridLocalizationSettings.FilterAlreadyUsedText;
            }

            InvalidSelectedFilter = false;
            return null;
        }
        protected RenderFragment FilterSelect => builder =>
        {
            builder.OpenComponent<MudSelect<string>>(0);
            builder.AddAttribute(1, "Validation", new Func<string, string?>(ValidateSelectedFilterType));
            builder.AddAttribute(2, "Label", DataGridLocalizationSettings.FilterOperatorText);
            builder.AddAttribute(3, "Variant", Variant.Outlined);
            builder.AddAttribute(4, "Margin", Margin.Dense);
            builder.AddAttribute(5, "AnchorOrigin", Origin.BottomCenter);
            // ValueChanged below sets FilterType, and this callback calls UpdateFilter so that the
            // stored tuple follows the selection.
            builder.AddAttribute(6, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, UpdateFilter));
            builder.AddAttribute(7, "Value", FilterType);
            builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { FilterType = value; }));
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                // The options come from DataGridHelper for the operand type, and each label is
                // looked up in FilterTypeTexts by the type string.
                foreach (var filterType in DataGridHelper.GetAvaliableFiltersForDataType(OperandDataType))
                {
                    itemsBuilder.OpenComponent<MudSelectItem<string>>(10);
                    itemsBuilder.AddAttribute(11, "Value", filterType);
                    itemsBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(13, DataGridLocalizationSettings.FilterTypeTexts[filterType])));
                    itemsBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        };
    }
}
