/*
 * Modal dialog that edits the list of filters for one column. Its state is Filters, keyed 1..n and
 * cascaded to one filter row component per key, with the row type chosen dynamically. Each row
 * writes its own entry back into that shared dictionary. OnInitialized seeds the dictionary from
 * ConfiguredFilter or adds one default row. The plus and minus buttons append a row or drop the
 * highest key. Ok closes with the (type, value) pairs only when every entry is valid, and Cancel
 * closes the dialog as cancelled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.DataGrid.DataGridColumnFilter
{
    public class DataGridColumnFilterDialog : ComponentBase
    {
        [Parameter]
        public string ColumnName { get; set; } = string.Empty;

        [Parameter]
        public string Title { get; set; } = string.Empty;

        [Parameter]
        public Type ColumnType { get; set; }

        [Parameter]
        public Type EnumLanguageType { get; set; }

        [Parameter]
        public IEnumerable<(string Type, string Value)> ConfiguredFilter { get; set; }

        /// <summary>
        /// Keys stay contiguous from 1 to Count because AddFilter uses Count + 1 and RemoveFilter
        /// removes key Count. Example: with keys {1,2,3}, remove drops 3 and a later add creates 3
        /// again.
        /// </summary>
        private Dictionary<int, (bool ValueValid, string FilterType, string FilterValue)> Filters { get; set; } = new Dictionary<int, (bool ValueValid, string FilterType, string FilterValue)>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<MudPaper>(2);
                titleBuilder.AddAttribute(3, "Class", "mud-theme-primary py-2 px-5");
                titleBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(paperBuilder =>
                {
                    paperBuilder.OpenComponent<MudText>(5);
                    paperBuilder.AddAttribute(6, "Typo", Typo.h5);
                    paperBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(8, Title)));
                    paperBuilder.CloseComponent();
                }));
                titleBuilder.CloseComponent();
            }));
            builder.AddAttribute(9, "DialogContent", (RenderFragment)(contentBuilder =>
            {
                // IsFixed means the rows receive this dictionary instance once and get no change
                // notifications from the cascade. They mutate the same instance, so the dialog
                // still sees what they write.
                contentBuilder.OpenComponent<CascadingValue<Dictionary<int, (bool ValueValid, string FilterType, string FilterValue)>>>(10);
                contentBuilder.AddAttribute(11, "Value", Filters);
                contentBuilder.AddAttribute(12, "IsFixed", true);
                contentBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(filtersBuilder =>
                {
                    foreach (var columnFilterIndex in Filters.Keys)
                    {
                        filtersBuilder.OpenComponent<MudFocusTrap>(14);
                        filtersBuilder.AddAttribute(15, "DefaultFocus", DefaultFocus.LastChild);
                        filtersBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(trapBuilder =>
                        {
                            trapBuilder.OpenComponent<DynamicComponent>(17);
                            // The row component type comes from the helper, based on the column
                            // type and EnumLanguageType. DynamicComponent sets parameters by name,
                            // so the chosen type must declare every name listed here.
                            trapBuilder.AddAttribute(18, "Type", DataGridHelper.GetColumnFilterTypeForOperandType(ColumnType, EnumLanguageType));
                            trapBuilder.AddAttribute(19, "Parameters", new Dictionary<string, object>
                            {
                                ["OperandDataType"] = ColumnType,
                                ["OperandName"] = ColumnName,
                                ["FilterIndex"] = columnFilterIndex,
                                ["FilterType"] = Filters[columnFilterIndex].FilterType,
                                ["FilterValue"] = Filters[columnFilterIndex].FilterValue
                            });
                            trapBuilder.CloseComponent();
                        }));
                        filtersBuilder.CloseComponent();
                    }
                }));
                contentBuilder.CloseComponent();

                // The add button appears only when there is at least one row and fewer rows than
                // GetSupportedFilterCount allows. Example: with a limit of 3, it shows at 2 rows
                // and is hidden at 3.
                if (Filters.Count > 0 && Filters.Count < DataGridHelper.GetSupportedFilterCount(ColumnType))
                {
                    contentBuilder.OpenComponent<MudIconButton>(20);
                    contentBuilder.AddAttribute(21, "Variant", Variant.Outlined);
                    contentBuilder.AddAttribute(22, "Icon", Icons.Material.Filled.Add);
                    contentBuilder.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddFilter));
                    contentBuilder.CloseComponent();
                }

                // The remove button appears only with two or more rows, which matches the guard in
                // RemoveFilter and keeps at least one row.
                if (Filters.Count > 1)
                {
                    contentBuilder.OpenComponent<MudIconButton>(24);
                    contentBuilder.AddAttribute(25, "Class", "ml-2");
                    contentBuilder.AddAttribute(26, "Variant", Variant.Outlined);
                    contentBuilder.AddAttribute(27, "Icon", Icons.Material.Filled.Remove);
                    contentBuilder.AddAttribute(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveFilter));
                    contentBuilder.CloseComponent();
                }
            }));
            builder.AddAttribute(29, "DialogActions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<MudButton>(30);
                actionsBuilder.AddAttribute(31, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actionsBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(34, DataGridLocalizationSettings.CancelText)));
                actionsBuilder.CloseComponent();

                actionsBuilder.OpenComponent<MudButton>(36);
                actionsBuilder.AddAttribute(37, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(38, "Color", Color.Primary);
                actionsBuilder.AddAttribute(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Ok));
                actionsBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(41, DataGridLocalizationSettings.OkText)));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // Configured pairs get keys 1, 2, ... in the order given and start as valid.
            // ConfiguredFilter is cleared after it is copied.
            if (ConfiguredFilter is not null && ConfiguredFilter.Any())
            {
                Filters.Clear();
                int index = 1;
                foreach (var filterTuple in ConfiguredFilter)
                {
                    Filters.Add(index++, (true, filterTuple.Type, filterTuple.Value));
                }

                ConfiguredFilter = null;
            }
            else
            {
                // Without a configuration, the dialog opens with a single row using the first free
                // filter type.
                AddFilter();
            }

            base.OnInitialized();
        }


        /// <summary>
        /// The dialog instance, cascaded by MudBlazor, that Ok and Cancel close.
        /// </summary>
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        private void AddFilter()
        {
            // The value starts as null until the row component stores its own value during its
            // initialization.
            Filters.Add(Filters.Count + 1, (true, GetFirstNotSelectedFilterType(), null)!);
        }

        private string GetFirstNotSelectedFilterType()
        {
            // Picks the first filter type, in the helper's order, that no entry uses yet. First
            // throws InvalidOperationException if all types are taken.
            return DataGridHelper.GetAvaliableFiltersForDataType(ColumnType).First(ft => !Filters.Select(kvp => kvp.Value.Item2).Contains(ft));
        }

        private void RemoveFilter()
        {
            if (Filters.Count > 1)
            {
                // Removes key Count, which is always the most recently added row because the keys
                // are contiguous.
                Filters.Remove(Filters.Count);
            }
        }

        private void Ok()
        {
            // Any invalid entry turns Ok into a no-op and leaves the dialog open. Rows mark
            // themselves invalid only through UpdateFilter.
            if (Filters.Any(f => !f.Value.ValueValid))
            {
                return;
            }

            // The result is a snapshot array of (type, value) pairs taken in the dictionary's
            // enumeration order. The validity flag is dropped.
            MudDialog.Close(DialogResult.Ok<IEnumerable<(string, string)>>(Filters.Select(f => (f.Value.FilterType, f.Value.FilterValue)).ToArray()));
        }

        private void Cancel()
        {
            MudDialog.Cancel();
        }
    }
}
