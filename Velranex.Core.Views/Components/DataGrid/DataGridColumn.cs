/*
 * Declares one grid column as a Blazor component that renders nothing where it is declared. During
 * initialization it registers itself with the cascading parent grid, and it supplies its header
 * markup through HeaderTemplate. The header shows the title and, when sorting is enabled, a sort
 * label wired to the grid's SortChanged. An optional menu lets the user add or remove a filter and
 * hide the column. Filter and sort requests reach the grid under a key that is the alias when set,
 * otherwise the member name read from ModelProperty. Filters are edited in a MudBlazor dialog
 * whose result is handed to the grid, after which the column re-renders so the header reflects the
 * new filter state.
 */
using Velranex.Core.Views.Components.DataGrid.DataGridColumnFilter;
using Velranex.Core.Views.Components.Helper;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Linq.Expressions;

namespace Velranex.Core.Views.Components.DataGrid
{
    public class DataGridColumn<TRow> : ComponentBase, IDataGridColumn<TRow>
    {
        /// <summary>
        /// Left empty so the column emits no markup of its own; its header is produced through
        /// HeaderTemplate instead.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        }

        [Inject]
        private IDialogService DialogService { get; set; } = null!;

        /// <summary>
        /// Current visibility, seeded once from InitiallyVisible in OnInitialized; later changes to
        /// that parameter are not read again.
        /// </summary>
        public bool Visible { get; set; } = true;

        /// <summary>
        /// Name of the member selected by ModelProperty, filled in OnInitialized and empty before
        /// that. It is the fallback for the title and for the filter and sort keys.
        /// </summary>
        public string BindProperty { get; private set; } = string.Empty;

        [Parameter, EditorRequired]
        public Expression<Func<TRow, object>> ModelProperty { get; set; } = null!;

        /// <summary>
        /// Alias for the column, which is used for filtering
        /// </summary>
        [Parameter]
        public string? FilterAlias { get; set; } = null;

        /// <summary>
        /// Alias for the column, which is used for sorting
        /// </summary>
        [Parameter]
        public string? SortingAlias { get; set; } = null;

        /// <summary>
        /// Set in OnInitialized only when the grid's DefaultSorting targets the same member name as
        /// this column; when null, the header takes the sort-label branch without an initial
        /// direction.
        /// </summary>
        internal SortDirection? DefaultSortingDirection { get; set; } = null;

        [Parameter]
        public string? ColumnTitle { get; set; }

        [Parameter]
        public RenderFragment<TRow>? DisplayTemplate { get; set; }

        [Parameter]
        public bool Sortable { get; set; } = false;

        [Parameter]
        public bool Filterable { get; set; } = false;

        [Parameter]
        public bool DisableColumnMenu { get; set; } = false;

        /// <summary>
        /// Whether the menu offers hiding the column.
        /// </summary>
        [Parameter]
        public bool Hideable { get; set; } = true;

        /// <summary>
        /// False makes the column start hidden; the user can show it from the grid.
        /// </summary>
        [Parameter]
        public bool InitiallyVisible { get; set; } = true;

        private DialogOptions filterDialogOptions = new()
        {
            FullWidth = false,
            Position = DialogPosition.Center,
            CloseOnEscapeKey = true,
            BackdropClick = false
        };

        [Parameter]
        public Type? EnumLanguageType { get; set; }

        /// <summary>
        /// Must be cascaded by an enclosing grid. Every use below dereferences it with the
        /// null-forgiving operator, so a column placed outside a grid throws a
        /// NullReferenceException in OnInitialized.
        /// </summary>
        [CascadingParameter]
        public IDataGrid<TRow>? ParentGrid { get; set; } = null;

        /// <summary>
        /// Builds a new fragment on each read, so sort, filter and menu state are evaluated when
        /// the header renders, not when the column is created. The structure is a MudTh holding
        /// either a sort label or a plain bold title, followed by a row stack with the filter
        /// controls.
        /// </summary>
        public RenderFragment HeaderTemplate => new(parentBuilder =>
        {
            parentBuilder.OpenComponent<MudTh>(0);
            parentBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(builder =>
            {
                if (Sortable)
                {
                    // The two sortable branches differ only in passing InitialDirection. Each
                    // branch keeps its own sequence numbers, because the render-tree diff matches
                    // frames by sequence number and needs the branches to stay distinguishable.
                    if (DefaultSortingDirection != null)
                    {
                        builder.OpenComponent<MudTableSortLabel<TRow>>(2);
                        builder.AddAttribute(3, "InitialDirection", DefaultSortingDirection.Value);
                        builder.AddAttribute(4, nameof(MudTableSortLabel<TRow>.SortDirectionChanged), EventCallback.Factory.Create<SortDirection>(this, sd =>
                        {
                            // Sort changes go to the grid under SortingAlias when set, else under
                            // the bound member name. For a column bound to x => x.Name with
                            // SortingAlias "LastName", the grid receives ("LastName", direction).
                            return ParentGrid!.SortChanged((SortingAlias ?? BindProperty, sd));
                        }));
                        builder.AddAttribute(5, nameof(MudTableSortLabel<TRow>.SortLabel), (SortingAlias ?? BindProperty));
                        builder.AddAttribute(6, "ChildContent", (RenderFragment)(builder2 =>
                        {
                            builder2.OpenComponent<MudText>(7);
                            builder2.AddAttribute(8, nameof(MudText.Typo), Typo.body2);
                            builder2.AddAttribute(9, "ChildContent", (RenderFragment)(builder3 =>
                            {
                                builder3.OpenElement(10, "b");
                                builder3.AddContent(11, ColumnTitle ?? BindProperty);
                                builder3.CloseElement();
                            }));
                            builder2.CloseComponent();
                        }));
                        builder.CloseComponent();

                    }
                    else
                    {
                        builder.OpenComponent<MudTableSortLabel<TRow>>(12);
                        builder.AddAttribute(13, nameof(MudTableSortLabel<TRow>.SortDirectionChanged), EventCallback.Factory.Create<SortDirection>(this, sd =>
                        {
                            return ParentGrid!.SortChanged((SortingAlias ?? BindProperty, sd));
                        }));
                        builder.AddAttribute(14, nameof(MudTableSortLabel<TRow>.SortLabel), (SortingAlias ?? BindProperty));
                        builder.AddAttribute(15, "ChildContent", (RenderFragment)(builder2 =>
                        {
                            builder2.OpenComponent<MudText>(16);
                            builder2.AddAttribute(17, nameof(MudText.Typo), Typo.body2);
                            builder2.AddAttribute(18, "ChildContent", (RenderFragment)(builder3 =>
                            {
                                builder3.OpenElement(19, "b");
                                builder3.AddContent(20, ColumnTitle ?? BindProperty);
                                builder3.CloseElement();
                            }));
                            builder2.CloseComponent();
                        }));
                        builder.CloseComponent();
                    }
                }
                else
                {
                    builder.OpenComponent<MudText>(21);
                    builder.AddAttribute(22, nameof(MudText.Typo), Typo.body2);
                    builder.AddAttribute(23, "ChildContent", (RenderFragment)(builder2 =>
                    {
                        builder2.OpenElement(24, "b");
                        builder2.AddContent(25, ColumnTitle ?? BindProperty);
                        builder2.CloseElement();
                    }));
                    builder.CloseComponent();

                }

                builder.OpenComponent<MudStack>(26);
                builder.AddAttribute(27, nameof(MudStack.AlignItems), (AlignItems?)AlignItems.Start);
                builder.AddAttribute(28, nameof(MudStack.Justify), (Justify?)Justify.FlexStart);
                builder.AddAttribute(29, nameof(MudStack.Row), true);
                builder.AddAttribute(30, nameof(MudStack.Spacing), 2);
                builder.AddAttribute(31, "ChildContent", (RenderFragment)(builder2 =>
                {
                    // A filter counts as active when the grid returns a non-null filter for this
                    // column's key. The quick remove button is shown only in that case.
                    if (ParentGrid!.GetFilterForColumn(FilterAlias ?? BindProperty) != null)
                    {
                        builder2.OpenComponent<MudIconButton>(32);
                        builder2.AddAttribute(33, "Class", "mt-1");
                        builder2.AddAttribute(34, "Color", global::MudBlazor.Color.Primary);
                        builder2.AddAttribute(35, "Icon", @"<g><rect fill=""none"" height=""24"" width=""24""/></g><g><g><path d=""M16.95,6l-3.57,4.55l1.43,1.43c1.03-1.31,4.98-6.37,4.98-6.37C20.3,4.95,19.83,4,19,4H6.83l2,2H16.95z""/><path d=""M2.81,2.81L1.39,4.22L10,13v6c0,0.55,0.45,1,1,1h2c0.55,0,1-0.45,1-1v-2.17l5.78,5.78l1.41-1.41L2.81,2.81z""/></g></g>");
                        builder2.AddAttribute(36, "Size", global::MudBlazor.Size.Small);
                        builder2.AddAttribute(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveFilter));
                        builder2.AddAttribute(38, "Title", DataGridLocalizationSettings.RemoveFilterText);
                        builder2.CloseComponent();
                    }

                    // Each menu item has its own condition: add filter when Filterable, remove
                    // filter when a filter exists, and hide when Hideable. With all three off, the
                    // menu still renders, just empty.
                    if (!DisableColumnMenu)
                    {
                        builder2.OpenComponent<MudMenu>(39);
                        builder2.AddAttribute(40, nameof(MudMenu.Dense), true);
                        builder2.AddAttribute(41, nameof(MudMenu.IconColor), Color.Primary);
                        builder2.AddAttribute(42, nameof(MudMenu.Size), Size.Small);
                        builder2.AddAttribute(43, nameof(MudMenu.Icon), @"<path d=""M0 0h24v24H0V0z"" fill=""none""/><path d=""M12 8c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm0 2c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0 6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z""/>");
                        builder2.AddAttribute(44, "ChildContent", (RenderFragment)(builder3 =>
                        {
                            if (Filterable)
                            {
                                builder3.OpenComponent<MudMenuItem>(45);
                                builder3.AddAttribute(46, nameof(MudMenuItem.IconSize), Size.Small);
                                builder3.AddAttribute(47, nameof(MudMenuItem.Icon), @"<g><path d=""M0,0h24 M24,24H0"" fill=""none""/><path d=""M4.25,5.61C6.27,8.2,10,13,10,13v6c0,0.55,0.45,1,1,1h2c0.55,0,1-0.45,1-1v-6c0,0,3.72-4.8,5.74-7.39 C20.25,4.95,19.78,4,18.95,4H5.04C4.21,4,3.74,4.95,4.25,5.61z""/><path d=""M0,0h24v24H0V0z"" fill=""none""/></g>");
                                builder3.AddAttribute(48, nameof(MudMenuItem.IconColor), Color.Primary);
                                builder3.AddAttribute(49, nameof(MudMenuItem.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, OpenSimpleFilterDialog));
                                builder3.AddAttribute(50, "ChildContent", (RenderFragment)(builder4 =>
                                {
                                    builder4.AddContent(51, DataGridLocalizationSettings.AddFilterText);
                                }));
                                builder3.CloseComponent();
                            }

                            if (ParentGrid!.GetFilterForColumn(FilterAlias ?? BindProperty) != null)
                            {
                                builder3.OpenComponent<MudMenuItem>(52);
                                builder3.AddAttribute(53, nameof(MudMenuItem.IconSize), Size.Small);
                                builder3.AddAttribute(54, nameof(MudMenuItem.IconColor), Color.Primary);
                                builder3.AddAttribute(55, nameof(MudMenuItem.Icon), @"<g><rect fill=""none"" height=""24"" width=""24""/></g><g><g><path d=""M16.95,6l-3.57,4.55l1.43,1.43c1.03-1.31,4.98-6.37,4.98-6.37C20.3,4.95,19.83,4,19,4H6.83l2,2H16.95z""/><path d=""M2.81,2.81L1.39,4.22L10,13v6c0,0.55,0.45,1,1,1h2c0.55,0,1-0.45,1-1v-2.17l5.78,5.78l1.41-1.41L2.81,2.81z""/></g></g>");
                                builder3.AddAttribute(56, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveFilter));
                                builder3.AddAttribute(57, "ChildContent", (RenderFragment)(builder4 =>
                                {
                                    builder4.AddContent(58, DataGridLocalizationSettings.RemoveFilterText);
                                }));
                                builder3.CloseComponent();
                            }

                            if (Hideable)
                            {
                            builder3.OpenComponent<MudMenuItem>(59);
                            builder3.AddAttribute(60, nameof(MudMenuItem.IconSize), Size.Small);
                            builder3.AddAttribute(61, nameof(MudMenuItem.IconColor), Color.Primary);
                            builder3.AddAttribute(62, nameof(MudMenuItem.Icon), @"<g><path d=""M0,0h24v24H0V0z"" fill=""none""/></g><g><path d=""M2.81,2.81L1.39,4.22l2.27,2.27C2.61,8.07,2,9.96,2,12c0,5.52,4.48,10,10,10c2.04,0,3.930-0.61,5.51-1.66l2.27,2.27 l1.41-1.41L2.81,2.81z M12,20c-4.41,0-8-3.59-8-8c0-1.48,0.41-2.86,1.12-4.06l10.94,10.94C14.86,19.59,13.48,20,12,20z M7.94,5.12 L6.49,3.66C8.07,2.61,9.96,2,12,2c5.52,0,10,4.48,10,10c0,2.04-0.61,3.93-1.66,5.51l-1.46-1.46C19.59,14.86,20,13.48,20,12 c0-4.41-3.59-8-8-8C10.52,4,9.14,4.41,7.94,5.12z""/></g>".Replace("3.930-", "3.93-"));
                            builder3.AddAttribute(63, nameof(MudMenuItem.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                            {
                                // The grid flips visibility for this column instance; the column
                                // does not change Visible itself here.
                                return ParentGrid!.ToogleColumnVisible(this);
                            }));
                            builder3.AddAttribute(64, "ChildContent", (RenderFragment)(builder4 =>
                            {
                                builder4.AddContent(65, DataGridLocalizationSettings.HideColumnText);
                            }));
                            builder3.CloseComponent();
                            }

                        }));
                        builder2.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }));
            parentBuilder.CloseComponent();
        });

        /// <summary>
        /// Runs once per component instance, so the key, the initial visibility and the default
        /// sort direction are fixed at that point.
        /// </summary>
        protected override void OnInitialized()
        {
            // The member name and Visible are resolved before the column registers, so the grid
            // receives a column that already carries its final key.
            BindProperty = ExpressionHelper.GetPropertyName(ModelProperty);
            Visible = InitiallyVisible;

            ParentGrid!.AddColumn(this);

            if (ParentGrid.DefaultSorting != null)
            {
                var sortCol = ExpressionHelper.GetPropertyName(ParentGrid.DefaultSorting.Value.ModelProperty);
                // Uses ordinal, case-sensitive string equality. A default sort on x => x.Name
                // matches only a column whose BindProperty is exactly "Name"; SortingAlias plays
                // no part in this match.
                if (BindProperty.Equals(sortCol))
                {
                    DefaultSortingDirection = ParentGrid.DefaultSorting.Value.SortDirection;
                }
            }
        }

        /// <summary>
        /// Opens the filter dialog prefilled with any existing filter for this column and, unless
        /// the dialog is cancelled, hands the chosen filters to the grid. Because it returns void,
        /// the menu's callback completes at the first await, and the dialog outcome is processed
        /// afterwards.
        /// </summary>
        private async void OpenSimpleFilterDialog()
        {
            var title = DataGridLocalizationSettings.AddFilterText + " '" + (ColumnTitle ?? BindProperty) + "'";

            // ColumnType unwraps the Convert node that C# inserts when a value-type member is
            // returned as object. For x => x.Age with Age an int, the body is Convert(x.Age) of
            // type object, so the operand's type int is passed instead. Reference-type members
            // have no such node, and the body's own type is used.
            DialogParameters parameters = new()
            {
                [nameof(DataGridColumnFilterDialog.ColumnName)] = ColumnTitle ?? BindProperty,
                [nameof(DataGridColumnFilterDialog.Title)] = title,
                [nameof(DataGridColumnFilterDialog.ColumnType)] = (ModelProperty.Body is UnaryExpression { NodeType: ExpressionType.Convert } boxed ? boxed.Operand : ModelProperty.Body).Type,
                [nameof(DataGridColumnFilterDialog.ConfiguredFilter)] = ParentGrid!.GetFilterForColumn(FilterAlias ?? BindProperty),
                [nameof(DataGridColumnFilterDialog.EnumLanguageType)] = EnumLanguageType
            };

            DialogOptions options = new()
            {
                CloseOnEscapeKey = true,
                BackdropClick = false
            };

            var dialogRef = DialogService.Show<DataGridColumnFilterDialog>(title, parameters, options);
            // Suspends until the dialog closes.
            var result = await dialogRef.Result;

            // A result that was not cancelled must carry a sequence of (FilterType, FilterValue)
            // pairs; any other data makes the cast throw. StateHasChanged then re-renders the
            // header so the remove-filter controls reflect the new filter.
            if (!result.Canceled)
            {
                await ParentGrid.AddColumnFilter(FilterAlias ?? BindProperty, (IEnumerable<(string FilterType, string FilterValue)>)result.Data);
                StateHasChanged();
            }
        }

        /// <summary>
        /// Clears the filter under the same key that was used to add it. The header is then
        /// re-rendered, and it queries the grid again for a filter.
        /// </summary>
        private async Task RemoveFilter()
        {
            await ParentGrid!.RemoveColumnFilter(FilterAlias ?? BindProperty);
            StateHasChanged();
        }
    }
}
