/*
 * Shows rows of one selectable entity type in a paged data grid. OnInitializedAsync loads the type
 * list from baseService and selects the first type. After that, each time the grid needs rows it
 * calls the DataSource delegate, which goes through ReadFilteredData to baseService.GetBase with
 * selectedBaseType. The toolbar select calls LoadBase, which changes the type and reloads the grid
 * through the captured dataGrid reference; the refresh button reloads without changing the type.
 * When RenderInCurrentScope is false, nothing is rendered and the user is sent to ./index.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Models.General.BaseClasses;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using MudBlazor;


namespace Velranex.Core.Views.Pages
{
    [Route("/bases")]
    [Authorize]
    [Layout(typeof(Layouts.AuthorizedLayout))]
    public partial class Base : UiElement
    {
        #region Properties
        [Inject]
        private NavigationManager navigationManager { get; set; }

        [Inject]
        private IBaseService baseService { get; set; }
        [Inject]
        private ILocalizationService localization { get; set; }

        /// <summary>
        /// Set by the component reference capture when the grid renders. Refresh and LoadBase call
        /// RefreshData on it, so both need the grid to have rendered first.
        /// </summary>
        private Components.DataGrid.IDataGrid<EntityBase> dataGrid;
        /// <summary>
        /// Filled from baseService.BaseTypes in OnInitializedAsync. Each entry becomes one option
        /// in the toolbar select.
        /// </summary>
        private List<System.Type> baseTypeList = new List<System.Type>();
        /// <summary>
        /// The type whose rows ReadFilteredData asks baseService for. It starts as the first entry
        /// of baseTypeList and afterwards changes only through LoadBase.
        /// </summary>
        private System.Type selectedBaseType;


        #endregion


        #region Overrides

        /// <summary>
        /// Picks the Base entry of CoreUiSettingsModel as this page's settings. The
        /// null-conditional access returns null instead of throwing when no model is passed in.
        /// </summary>
        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<CoreUiSettingsModel>(x => x?.Base);

        #endregion
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (RenderInCurrentScope)
            {
                // The closed generic DataGrid<EntityBase, int> matches the int EntryId key
                // selector below and the cast in the reference capture at the end.
                builder.OpenComponent<Components.DataGrid.DataGrid<EntityBase, int>>(0);
                builder.AddAttribute(1, "Header", localization.GetString<CoreLanguageModel>(x => x.Pages.Bases.Title));
                builder.AddAttribute(2, "KeySelector", (Expression<Func<EntityBase, int>>)(x => x.EntryId));
                // Adapts the grid's four-argument callback: the arguments are packed into a
                // QueryObject by QueryObject.FromBasicParts and handed to ReadFilteredData, so
                // every page, sort or filter change ends up as one GetBase call.
                builder.AddAttribute(3, "DataSource", new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<EntityBase>>>(
                    (f, s, o, l) => ReadFilteredData(QueryObject.FromBasicParts(f, s, o, l))));
                builder.AddAttribute(4, "PageSizeOptions", new int[] { 10, 50, 70, 100 });
                builder.AddAttribute(5, "MultiSelection", false);
                builder.AddAttribute(6, "Class", "mt-3");
                builder.AddAttribute(7, "Striped", true);
                builder.AddAttribute(8, "UserPreferenceStorageKey", "BaseDataGrid");
                builder.AddAttribute(9, "DataGridToolBarContent", (RenderFragment)(toolBarBuilder =>
                {
                    toolBarBuilder.OpenComponent<MudGrid>(10);
                    toolBarBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(gridBuilder =>
                    {
                        gridBuilder.OpenComponent<MudItem>(12);
                        gridBuilder.AddAttribute(13, "Class", "mt-1");
                        gridBuilder.AddAttribute(14, "xs", 12);
                        gridBuilder.AddAttribute(15, "sm", 6);
                        gridBuilder.AddAttribute(16, "md", 9);
                        gridBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            itemBuilder.OpenComponent<MudIconButton>(18);
                            itemBuilder.AddAttribute(19, "Color", Color.Primary);
                            itemBuilder.AddAttribute(20, "Variant", Variant.Filled);
                            itemBuilder.AddAttribute(21, "DropShadow", false);
                            // Inline SVG path markup used as the icon of the refresh button.
                            itemBuilder.AddAttribute(22, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>");
                            // Reloads the grid through Refresh, keeping the current
                            // selectedBaseType and whatever query the grid builds.
                            itemBuilder.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { return Refresh(); }));
                            itemBuilder.CloseComponent();
                        }));
                        gridBuilder.CloseComponent();
                        gridBuilder.AddMarkupContent(24, "\r\n\r\n                ");
                        gridBuilder.OpenComponent<MudItem>(25);
                        gridBuilder.AddAttribute(26, "xs", 12);
                        gridBuilder.AddAttribute(27, "sm", 6);
                        gridBuilder.AddAttribute(28, "md", 3);
                        gridBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            itemBuilder.OpenComponent<MudSelect<System.Type>>(30);
                            itemBuilder.AddAttribute(31, "Margin", Margin.Dense);
                            itemBuilder.AddAttribute(32, "Value", selectedBaseType);
                            // Value is passed one way and changes are routed to LoadBase instead
                            // of a two-way binding, so choosing a type both stores it and reloads
                            // the grid.
                            itemBuilder.AddAttribute(33, "ValueChanged", EventCallback.Factory.Create<System.Type>(this, LoadBase));
                            itemBuilder.AddAttribute(34, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.Bases.SelectBase));
                            itemBuilder.AddAttribute(35, "Variant", Variant.Outlined);
                            itemBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(selectBuilder =>
                            {
                                // Sequence numbers 37 to 40 repeat on every pass of the loop,
                                // which is how Blazor's diffing expects content rendered in a loop
                                // to be numbered.
                                foreach (var baseType in baseTypeList)
                                {
                                    selectBuilder.OpenComponent<MudSelectItem<System.Type>>(37);
                                    selectBuilder.AddAttribute(38, "Value", baseType);
                                    selectBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(optionBuilder =>
                                    {
                                        // The label is looked up by the type's short Name, so the
                                        // language model needs an entry in Bases for each type
                                        // name, and two types with the same Name would get the
                                        // same label.
                                        optionBuilder.AddContent(40, localization.GetString<CoreLanguageModel>(x => x.Bases[baseType.Name]));
                                    }));
                                    selectBuilder.CloseComponent();
                                }
                            }));
                            itemBuilder.CloseComponent();
                        }));
                        gridBuilder.CloseComponent();
                    }));
                    toolBarBuilder.CloseComponent();
                }));
                builder.AddAttribute(41, "DataGridColumns", (RenderFragment)(columnBuilder =>
                {
                    // The id column can be sorted but not filtered. Its cells show EntryId in bold
                    // h6 text through the DisplayTemplate below.
                    columnBuilder.OpenComponent<Components.DataGrid.DataGridColumn<EntityBase>>(42);
                    columnBuilder.AddAttribute(43, "Sortable", true);
                    columnBuilder.AddAttribute(44, "Filterable", false);
                    columnBuilder.AddAttribute(45, "ModelProperty", (Expression<Func<EntityBase, object>>)(u => u.EntryId));
                    columnBuilder.AddAttribute(46, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.Pages.Bases.Id));
                    columnBuilder.AddAttribute(47, "DisplayTemplate", (RenderFragment<EntityBase>)(context => cellBuilder =>
                    {
                        cellBuilder.OpenComponent<MudText>(48);
                        cellBuilder.AddAttribute(49, "Typo", Typo.h6);
                        cellBuilder.AddAttribute(50, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.OpenElement(51, "b");
                            textBuilder.AddContent(52, context.EntryId);
                            textBuilder.CloseElement();
                        }));
                        cellBuilder.CloseComponent();
                    }));
                    columnBuilder.CloseComponent();
                    columnBuilder.AddMarkupContent(53, "\r\n\r\n            ");
                    columnBuilder.OpenComponent<Components.DataGrid.DataGridColumn<EntityBase>>(54);
                    columnBuilder.AddAttribute(55, "ModelProperty", (Expression<Func<EntityBase, object>>)(u => u.CreatedAt));
                    columnBuilder.AddAttribute(56, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.Pages.Bases.Created));
                    // The creation time column starts hidden and cannot be filtered. No
                    // DisplayTemplate is set for it.
                    columnBuilder.AddAttribute(57, "InitiallyVisible", false);
                    columnBuilder.AddAttribute(58, "Filterable", false);
                    columnBuilder.CloseComponent();
                }));
                builder.AddAttribute(59, "DataGridRowActions", (RenderFragment<EntityBase>)(context => rowBuilder =>
                {
                    rowBuilder.OpenComponent<MudStack>(60);
                    rowBuilder.AddAttribute(61, "Class", "my-1");
                    rowBuilder.AddAttribute(62, "Spacing", 1);
                    rowBuilder.AddAttribute(63, "Row", true);
                    rowBuilder.CloseComponent();
                }));
                // Keeps the rendered grid in dataGrid for Refresh and LoadBase. The explicit cast
                // has to name the same component type that was opened above, or it throws
                // InvalidCastException.
                builder.AddComponentReferenceCapture(64, value =>
                {
                    dataGrid = (Components.DataGrid.DataGrid<EntityBase, int>)value;
                });
                builder.CloseComponent();
            }
            else
            {
                navigationManager.NavigateTo("./index");
            }
        }

        private async Task<IEnumerable<EntityBase>> ReadFilteredData(QueryObject query)
        {
            // The query built from the grid's arguments is used as given. Only when none is given
            // does the call fetch at most 10 rows from the selected table.
            query = query ?? new QueryObject().AddLimit(10);

            // The selected type goes along with the query, so one grid serves every type in
            // baseTypeList.
            return await baseService.GetBase(selectedBaseType, query);
        }

        /// <summary>
        /// base.OnInitializedAsync completes before the type list is read. First throws
        /// InvalidOperationException when BaseTypes is empty, so the page needs at least one type.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            baseTypeList = baseService.BaseTypes;
            selectedBaseType = baseTypeList.First();
        }

        private async Task Refresh()
        {
            await dataGrid.RefreshData();
        }

        /// <summary>
        /// The type is stored before the refresh so that the reloaded rows come from the new type.
        /// Like Refresh, it depends on dataGrid having been captured.
        /// </summary>
        public async Task LoadBase(Type baseType)
        {
            selectedBaseType = baseType;
            await dataGrid.RefreshData();
        }
    }
}
