/*
 * Renders a wizard step where users are picked from a paged grid, under a heading showing either
 * caller-supplied text or a localized count of the current selection. The grid gets its rows
 * through DatasourceMethod, which receives one QueryObject built from the grid's filters, sorting,
 * offset and limit. If the parent supplies no such delegate, OnInitialized falls back to
 * ReadUsers, which queries the user service. Selection changes come back from the grid into
 * ChangeSelectedUsers, which stores the list, raises the two-way binding callback and then reports
 * whether anything is selected. SelectedUsers is shared by the heading's count and the grid's
 * selection.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.CommonWizzardStep
{
    public class SelectUsersStep : FendaRaComponentBase
    {
        [Inject]
        private PopupService popupService { get; set; }

        [Inject]
        private ILocalizationService localization { get; set; }        

        [Inject]
        private IUserService userService { get; set; }

        [Parameter]
        public string SummaryText { get; set; }

        /// <summary>
        /// Bound two-way together with SelectedUsersChanged; the same list instance is handed to
        /// the grid as its selection.
        /// </summary>
        [Parameter]
        public List<UserBaseData> SelectedUsers { get; set; }

        [Parameter]
        public EventCallback<List<UserBaseData>> SelectedUsersChanged { get; set; }

        /// <summary>
        /// Receives true when the selection holds at least one user and false otherwise, so a
        /// parent wizard can gate its next step.
        /// </summary>
        [Parameter]
        public EventCallback<bool> UsersSelected { get; set; }

        /// <summary>
        /// Optional row source. When it is unset at initialization, ReadUsers takes its place. If a
        /// parent explicitly passes null on a later render, the parameter is overwritten, and
        /// BuildRenderTree then shows nothing.
        /// </summary>
        [Parameter]
        public Func<QueryObject, Task<IEnumerable<UserBaseData>>> DatasourceMethod { get; set; }


        /// <summary>
        /// Runs once, before the first render, so the fallback is in place before BuildRenderTree
        /// checks DatasourceMethod.
        /// </summary>
        protected override void OnInitialized()
        {
            if (DatasourceMethod == null)
            {
                DatasourceMethod = ReadUsers;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Without a data source the grid could not load rows, so nothing at all is rendered,
            // not even the heading.
            if (DatasourceMethod == null)
            {
                return;
            }

            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Align", Align.Center);
            builder.AddAttribute(2, "Color", Color.Info);
            builder.AddAttribute(3, "Typo", Typo.h6);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(textBuilder =>
            {
                // SummaryText takes precedence. Otherwise the localized count is shown, with a
                // null SelectedUsers counted as 0. The cast to MarkupString makes Blazor insert
                // the localized text as HTML instead of escaping it.
                if (SummaryText == null)
                {
                    textBuilder.AddContent(5, (MarkupString)localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectedUserCount, SelectedUsers?.Count ?? 0));
                }
                else
                {
                    textBuilder.AddContent(6, SummaryText);
                }
            }));
            builder.CloseComponent();

            (Expression<Func<UserBaseData, object>>, SortDirection)? defaultSorting =
                ((Expression<Func<UserBaseData, object>>)(u => u.EntryId), SortDirection.Descending);

            builder.OpenComponent<DataGrid<UserBaseData, UserBaseData>>(7);
            // Adapts the grid's four-argument callback (filter dictionary, sort pair, offset,
            // limit) to the single-query delegate by packing the parts with
            // QueryObject.FromBasicParts.
            builder.AddAttribute(8, "DataSource", new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<UserBaseData>>>(
                (filters, sorting, offset, limit) => DatasourceMethod(QueryObject.FromBasicParts(filters, sorting, offset, limit))));
            builder.AddAttribute(9, "PageSizeOptions", new int[] { 10, 50, 70, 100 });
            builder.AddAttribute(10, "DefaultSorting", defaultSorting);
            builder.AddAttribute(11, "Class", "mt-3");
            builder.AddAttribute(12, "Striped", true);
            builder.AddAttribute(13, "MultiSelection", true);
            builder.AddAttribute(14, "Elevation", 0);
            builder.AddAttribute(15, "SelectedElements", SelectedUsers);
            // A fixed key, so every instance of this step shares one stored set of grid
            // preferences.
            builder.AddAttribute(16, "UserPreferenceStorageKey", "SelectUsersStepDataGrid");
            // Grid selection changes are routed through ChangeSelectedUsers; because the callback
            // is created with this as receiver, the component re-renders afterwards and the
            // heading count updates.
            builder.AddAttribute(17, "SelectedElementsChanged", EventCallback.Factory.Create<List<UserBaseData>>(this, ChangeSelectedUsers));
            builder.AddAttribute(18, "DataGridColumns", (RenderFragment)(columnsBuilder =>
            {
                // Only this EntryId column is explicitly made sortable and filterable; the other
                // columns keep DataGridColumn's defaults.
                columnsBuilder.OpenComponent<DataGridColumn<UserBaseData>>(19);
                columnsBuilder.AddAttribute(20, "Sortable", true);
                columnsBuilder.AddAttribute(21, "Filterable", true);
                columnsBuilder.AddAttribute(22, "ModelProperty", (Expression<Func<UserBaseData, object>>)(u => u.EntryId));
                columnsBuilder.AddAttribute(23, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectUserListData.UserId));
                columnsBuilder.AddAttribute(24, "DisplayTemplate", (RenderFragment<UserBaseData>)(user => cellBuilder => cellBuilder.AddContent(25, user.EntryId)));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<DataGridColumn<UserBaseData>>(27);
                columnsBuilder.AddAttribute(28, "ModelProperty", (Expression<Func<UserBaseData, object>>)(u => u.PersonName));
                columnsBuilder.AddAttribute(29, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectUserListData.UserName));
                columnsBuilder.AddAttribute(30, "DisplayTemplate", (RenderFragment<UserBaseData>)(user => cellBuilder => cellBuilder.AddContent(31, user.PersonName)));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<DataGridColumn<UserBaseData>>(33);
                columnsBuilder.AddAttribute(34, "ModelProperty", (Expression<Func<UserBaseData, object>>)(u => u.Contact));
                columnsBuilder.AddAttribute(35, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectUserListData.UserMailAddress));
                // A user without Contact shows an empty cell instead of failing on Email.
                columnsBuilder.AddAttribute(36, "DisplayTemplate", (RenderFragment<UserBaseData>)(user => cellBuilder => cellBuilder.AddContent(37, user.Contact?.Email)));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<DataGridColumn<UserBaseData>>(39);
                columnsBuilder.AddAttribute(40, "ModelProperty", (Expression<Func<UserBaseData, object>>)(u => u.DateOfBirth));
                columnsBuilder.AddAttribute(41, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectUserListData.UserBirthOfDate));
                columnsBuilder.AddAttribute(42, "DisplayTemplate", (RenderFragment<UserBaseData>)(user => cellBuilder => cellBuilder.AddContent(43, user.DateOfBirth)));
                columnsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Default data source used when the parent provides none; it forwards the grid's query
        /// unchanged to the user service.
        /// </summary>
        private async Task<IEnumerable<UserBaseData>> ReadUsers(QueryObject query)
        {
            var result = await userService.GetUserBaseData(query);

            return result;
        }

        /// <summary>
        /// Steps are ordered so the parent's bound list is already updated when UsersSelected
        /// fires. For example, an empty list reports false, and a list of 3 users reports true.
        /// </summary>
        private async Task ChangeSelectedUsers(List<UserBaseData> users)
        {
            SelectedUsers = users;

            await SelectedUsersChanged.InvokeAsync(SelectedUsers);

            await UsersSelected.InvokeAsync((SelectedUsers != null) && (SelectedUsers.Count > 0));
        }
    }
}
