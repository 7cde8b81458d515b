/*
 * Component that renders nothing and copies its text parameters into the static
 * DataGridLocalizationSettings each time its parameters are set. The filter components and the
 * dialog read those settings when they render. Every default is the property's own name, so a text
 * that is never supplied shows up as its key. Because the settings are static, the last values
 * assigned are seen by every reader in the process, not only by the grids placed under this
 * component.
 */
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Components.DataGrid
{
    public class GridLocalizationTextProvider : ComponentBase
    {
        [Parameter]
        public string FilterText { get; set; } = "FilterText";

        [Parameter]
        public string AddFilterText { get; set; } = "AddFilterText";

        [Parameter]
        public string RemoveFilterText { get; set; } = "RemoveFilterText";

        [Parameter]
        public string RequiredText { get; set; } = "RequiredText";

        [Parameter]
        public string OkText { get; set; } = "OkText";

        [Parameter]
        public string CancelText { get; set; } = "CancelText";

        [Parameter]
        public string InvalidValueText { get; set; } = "InvalidValueText";

        [Parameter]
        public string FilterAlreadyUsedText { get; set; } = "FilterAlreadyUsedText";

        [Parameter]
        public string SortFieldText { get; set; } = "SortFieldText";

        [Parameter]
        public string FilterOperatorText { get; set; } = "FilterOperatorText";

        [Parameter]
        public string ValueText { get; set; } = "ValueText";

        [Parameter]
        public string NotFoundText { get; set; } = "NotFoundText";

        [Parameter]
        public string ActionText { get; set; } = "ActionText";

        [Parameter]
        public string RowsPerPageText { get; set; } = "RowsPerPageText";

        [Parameter]
        public string UnHideColumnsText { get; set; } = "UnHideColumnsText";

        [Parameter]
        public string HideColumnText { get; set; } = "HideColumnText";


        /// <summary>
        /// Empty by default, so the operator select has no label for any filter type unless texts
        /// are supplied.
        /// </summary>
        [Parameter]
        public Dictionary<string, string> FilterTypeTexts { get; set; } = new();

        /// <summary>
        /// Runs on first render and again whenever the parent re-renders it, overwriting every
        /// setting each time. Readers that render before this provider see the values assigned
        /// earlier, or the static defaults.
        /// </summary>
        protected override void OnParametersSet()
        {
            DataGridLocalizationSettings.AddFilterText = AddFilterText;
            DataGridLocalizationSettings.FilterText = FilterText;
            DataGridLocalizationSettings.RequiredText = RequiredText;
            DataGridLocalizationSettings.OkText = OkText;
            DataGridLocalizationSettings.CancelText = CancelText;
            DataGridLocalizationSettings.InvalidValueText = InvalidValueText;
            DataGridLocalizationSettings.FilterAlreadyUsedText = FilterAlreadyUsedText;
            DataGridLocalizationSettings.SortFieldText = SortFieldText;
            DataGridLocalizationSettings.RemoveFilterText = RemoveFilterText;
            DataGridLocalizationSettings.FilterOperatorText = FilterOperatorText;
            DataGridLocalizationSettings.ValueText = ValueText;
            DataGridLocalizationSettings.NotFoundText = NotFoundText;
            // ToDictionary makes a copy, so later changes to the passed dictionary do not reach
            // the settings. A null parameter makes ToDictionary throw ArgumentNullException.
            DataGridLocalizationSettings.FilterTypeTexts = FilterTypeTexts.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            DataGridLocalizationSettings.ActionText = ActionText;
            DataGridLocalizationSettings.RowsPerPageText = RowsPerPageText;
            DataGridLocalizationSettings.UnHideColumnsText = UnHideColumnsText;
            DataGridLocalizationSettings.HideColumnText = HideColumnText;
            base.OnParametersSet();
        }
    }
}
