/*
 * Backs a generic autocomplete that shows a popover list of TData items and reports the chosen
 * TValue (single mode) or a list of TValues (multiple mode) through the parameter callbacks. The
 * list comes either from a fresh copy of Items or from SearchFunc, with ItemsCount giving an
 * optional total. Opening the popover calls Search with an empty string. SelectElement turns a
 * picked item into values with ValuePropertySelector or a type conversion. Private state (list,
 * selectedElement, selectedElements) keeps the current selection visible in the list, the markup
 * and the summary text.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.General
{
    public partial class Autocomplete<TValue, TData> : ComponentBase
    {
        const int LOAD_LIMIT = 50;

        #region Dependencies

        [Inject] private ILocalizationService localization { get; set; }

        #endregion
        #region Parameters

        [Parameter] public string Class { get; set; }
        [Parameter] public string PopoverClass { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public Margin Margin { get; set; } = Margin.Normal;
        [Parameter] public Variant Variant { get; set; }
        [Parameter] public bool Clearable { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public bool Required { get; set; }
        [Parameter] public string RequiredError { get; set; }
        [Parameter] public bool Error { get; set; }
        [Parameter] public string ErrorText { get; set; }
        [Parameter] public string HelperText { get; set; }
        [Parameter] public TValue SelectedValue { get; set; }
        [Parameter] public EventCallback<TValue> SelectedValueChanged { get; set; }
        [Parameter] public IEnumerable<TValue> SelectedValues { get; set; }
        [Parameter] public EventCallback<List<TValue>> SelectedValuesChanged { get; set; }
        [Parameter] public IEnumerable<TData> Items { get; set; }
        [Parameter] public Func<IEnumerable<TValue>, Task<IEnumerable<TData>>> LoadListById { get; set; }
        [Parameter] public Func<string, Task<IEnumerable<TData>>> SearchFunc { get; set; }
        [Parameter] public Func<string, Task<int>> ItemsCount { get; set; }
        [Parameter] public VelranexSelectionMode SelectionMode { get; set; }
        [Parameter] public RenderFragment<TData> ListElementRender { get; set; }
        /// <summary>
        /// By default each item is shown through its own ToString, with an empty string if that
        /// returns null.
        /// </summary>
        [Parameter] public Func<TData, string> ToStringFunc { get; set; } = x => x.ToString() ?? string.Empty;
        [Parameter] public Func<TData, TValue> ValuePropertySelector { get; set; }
        [Parameter] public Func<TData, bool> ItemDisabledSelector { get; set; }
        [Parameter] public Func<TData, bool> ItemVisibleSelector { get; set; }

        [Parameter] public Func<TData, TData, bool> EqualityComparer { get; set; }

        #endregion
        #region Variables

        private bool isFocus;
        private List<TData> list = new();
        private List<TData> selectedElements = new();
        private string searchedValue;
        /// <summary>
        /// Total count reported by ItemsCount plus any selected elements inserted by Search. It
        /// stays null until ItemsCount has been called.
        /// </summary>
        private int? listMaxCount;
        private TData selectedElement;
        /// <summary>
        /// Last SelectedValue taken from the parent in single mode, so OnParametersSet only reacts
        /// when the bound value really changes.
        /// </summary>
        private TValue boundValue;
        /// <summary>
        /// Reference of the last Items collection copied into list. A parent re-render that passes
        /// the same instance does not reset the list.
        /// </summary>
        private IEnumerable<TData> boundItems;

        #endregion
        #region Load

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // boundItems is not set here, so when SearchFunc is null the first OnParametersSet
            // copies Items a second time.
            if (Items != null)
            {
                list = Items.ToList();
            }
            else
            {
                list = new List<TData>();
            }
        }

        /// <summary>
        /// A value bound from outside (a form opened with its data) shows as the selection in
        /// single mode when the items are the values themselves; a later outside change replaces it.
        /// Items given later (loaded after the first render) replace the list.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            // With a SearchFunc, list belongs to the search results, so new Items never replace it
            // here.
            if (SearchFunc == null && Items != null && !ReferenceEquals(Items, boundItems))
            {
                boundItems = Items;
                list = Items.ToList();
            }

            if (SelectionMode == VelranexSelectionMode.Single && !EqualityComparer<TValue>.Default.Equals(SelectedValue, boundValue))
            {
                boundValue = SelectedValue;
                // A bound value becomes the shown element only when it is itself a TData. A
                // non-null value of another type leaves selectedElement as it was.
                if (SelectedValue is TData data)
                    selectedElement = data;
                else if (SelectedValue == null)
                    selectedElement = default;
            }
        }

        #endregion
        #region Functions

        /// <summary>
        /// Rebuilds list for the search text and then puts selected items that the results lack at
        /// the front. The selection then stays visible and can be toggled off.
        /// </summary>
        private async Task Search(string value)
        {
            searchedValue = value;

            // A disabled component skips SearchFunc and falls back to Items or an empty list.
            if (SearchFunc != null && !Disabled)
            {
                list = (await SearchFunc(value)).ToList();
            }
            else if (Items != null)
            {
                list = Items.ToList();
            }
            else
            {
                list = new List<TData>();
            }

            if (ItemsCount != null)
            {
                int count = await ItemsCount(value);
                listMaxCount = count;
            }

            // Example: SearchFunc returns 50 items, ItemsCount returns 120, and the single
            // selected element is not among them. It is inserted at index 0 and listMaxCount
            // becomes 121.
            if (this.SelectionMode == VelranexSelectionMode.Single)
            {
                if (selectedElement != null && !list.Any(x => x.Equals(selectedElement)))
                {
                    list.Insert(0, selectedElement);

                    // If listMaxCount is null, the lifted addition leaves it null.
                    listMaxCount = listMaxCount + 1;
                }
            }

            else if (this.SelectionMode == VelranexSelectionMode.Multiple)
            {
                // Example: in multiple mode with 3 selected elements, 1 of them already in the
                // results, the other 2 are put at the front and the count grows by 2. Matching
                // uses TData.Equals.
                IEnumerable<TData> elements = selectedElements.Where(x => !list.Any(t => t.Equals(x))).ToList();
                this.list.InsertRange(0, elements);

                listMaxCount = listMaxCount + elements.Count();
            }
        }

        /// <summary>
        /// Each call toggles the popover. Only the transition to open reloads the list. In multiple
        /// mode, a disabled component still toggles.
        /// </summary>
        private async Task FocusComponent()
        {
            if (Disabled && this.SelectionMode == VelranexSelectionMode.Single)
            {
                return;
            }

            isFocus = !isFocus;

            // The list is reloaded with an empty search only when the popover opens. Without
            // SearchFunc it is copied again from Items.
            if (isFocus)
            {
                await Search(string.Empty);
            }
        }

        private async Task SelectElement(TData value)
        {
            if (Disabled)
            {
                return;
            }

            // Without a selector, the item is converted to TValue with Convert.ChangeType.
            if (ValuePropertySelector != null)
            {
                SelectedValue = ValuePropertySelector(value);
            }
            else
            {
                SelectedValue = (TValue)Convert.ChangeType(value, typeof(TValue));
            }

            // SelectedValueChanged fires in both modes, before the multiple-mode list is updated.
            await SelectedValueChanged.InvokeAsync(SelectedValue);
            selectedElement = value;

            if (this.SelectionMode == VelranexSelectionMode.Single)
            {
                isFocus = false;
            }

            // Clicking an already selected element removes it and clicking any other adds it, so
            // the list acts as a toggle set.
            if (this.SelectionMode == VelranexSelectionMode.Multiple)
            {
                TData alreadySelected = this.selectedElements.SingleOrDefault(x => x.Equals(value));

                if (this.selectedElements.Any(x => x.Equals(value)))
                {
                    this.selectedElements.RemoveAt(this.selectedElements.IndexOf(alreadySelected));
                }
                else
                {
                    this.selectedElements.Add(value);
                }

                if (ValuePropertySelector != null)
                {
                    this.SelectedValues = this.selectedElements.Select(x => ValuePropertySelector(x));
                }
                else
                {
                    this.SelectedValues = this.selectedElements.Cast<TValue>();
                }

                // An empty selection is sent as null only when Clearable is set. Otherwise an
                // empty list is sent.
                await this.SelectedValuesChanged.InvokeAsync((this.Clearable && this.SelectedValues.Count() == 0) ? null : this.SelectedValues.ToList());
            }
        }

        /// <summary>
        /// Example: single mode, value equals selectedElement, not disabled. The result is
        /// "selected-autocomplete-list-element  autocomplete-list-element", with a double space
        /// from the two trailing/leading spaces.
        /// </summary>
        private string GetListElementClass(TData value)
        {
            string classes = string.Empty;

            if (this.SelectionMode == VelranexSelectionMode.Single && this.selectedElement != null)
            {
                classes += this.selectedElement.Equals(value) ? "selected-autocomplete-list-element " : "";
            }
            
            return classes += (Disabled ? "" : " autocomplete-list-element");
        }

        /// <summary>
        /// Single mode gets no icon (null). Multiple mode gets one SVG path markup for unselected
        /// elements and another for selected ones.
        /// </summary>
        private string GetListElementIcon(TData value)
        {
            if (this.SelectionMode == VelranexSelectionMode.Single)
            {
                return null;
            }

            if (!this.selectedElements.Any(e => e.Equals(value)))
            {
                return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2z\"/>";
            }
            else
            {
                return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.11 0 2-.9 2-2V5c0-1.1-.89-2-2-2zm-9 14l-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";
            }
        }

        /// <summary>
        /// Always resets the single value and notifies the parent. The multiple selection is also
        /// emptied, and null is sent, only in multiple mode.
        /// </summary>
        private async Task ClearAutocompleteSelect()
        {
            selectedElement = default(TData);
            this.SelectedValue = default(TValue);
            await SelectedValueChanged.InvokeAsync(default(TValue));

            if (this.SelectionMode == VelranexSelectionMode.Multiple)
            {
                this.selectedElements = new List<TData>();
                this.SelectedValues = null;                
                await SelectedValuesChanged.InvokeAsync(null);
            }
        }

        /// <summary>
        /// Text shown in the field. In single mode it is the selected item through ToStringFunc. In
        /// multiple mode it is a localized message that takes the selected count as its argument.
        /// Any other mode gives an empty string.
        /// </summary>
        private string GetSummaryText()
        {
            if (this.SelectionMode == VelranexSelectionMode.Single)
            {
                if (ToStringFunc == null || selectedElement == null)
                {
                    return string.Empty;
                }

                return ToStringFunc(selectedElement);
            }
            else if (this.SelectionMode == VelranexSelectionMode.Multiple)
            {
                if (this.selectedElements.Count == 0)
                {
                    return string.Empty;
                }

                return localization.GetString<Models.Language.CoreLanguageModel>(x => x.General.SelectedElementsCount, this.selectedElements.Count.ToString());
            }

            return string.Empty;
        }

        #endregion
    }
}
