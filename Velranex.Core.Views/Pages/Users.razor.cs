/*
 * Shows users in a data grid whose pages and counts come from the user service, both narrowed by
 * the Search query parameter through Filtered. Each page that is read goes through every
 * UserBaseData model plugin, which adds its data before the grid shows the page. Column and action
 * plugins are looked up from UIPluginContainer in OnInitialized, and each action plugin's AfterRun
 * is pointed at RefreshPage. shownSearch remembers the search the grid last reflected, so
 * OnParametersSetAsync reloads only on a real change. Creating a user and editing a profile each
 * run through a dialog and refresh the current page on confirmation.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Components.Profile.Dialogs;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.Plugin;
using Velranex.Core.Views.Plugin.DataGrid;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Core.Views.Pages
{
    /// <summary>
    /// The list of users (their base data), searched by user name (?search= from the user cards),
    /// with the UserBaseData plugins' columns and actions. As the others' profile operations of
    /// the current scope allow, it creates users (UserRegistrationDialog), edits a user's profile
    /// (ProfileFormDialog) and gives a user a new generated password (NewPasswordDialog).
    /// </summary>
    public partial class Users : UiElement
    {
        [Inject] private ILocalizationService localization { get; set; } = null!;
        [Inject] private IUserService userService { get; set; } = null!;
        [Inject] private IModelPluginContainer modelPluginContainer { get; set; } = null!;
        [Inject] private PopupService popupService { get; set; } = null!;
        [Inject] private NavigationManager navigationManager { get; set; } = null!;

        /// <summary>
        /// Part of a user name; the list shows the users whose user name contains it.
        /// </summary>
        [SupplyParameterFromQuery(Name = "search")]
        public string? Search { get; set; }

        /// <summary>
        /// The grid's initial sort: by EntryId, ascending.
        /// </summary>
        private readonly (Expression<Func<UserBaseData, object>>, SortDirection)? defaultSorting = (x => x.EntryId, SortDirection.Ascending);
        /// <summary>
        /// Null until the grid has rendered, so every use is null-checked.
        /// </summary>
        private DataGrid<UserBaseData, int>? dataGrid;
        /// <summary>
        /// Both start as empty lists, so they can be iterated even when OnInitialized leaves early.
        /// </summary>
        private IReadOnlyList<UIDataGridColumnPluginBase<UserBaseData>> columnPlugins = new List<UIDataGridColumnPluginBase<UserBaseData>>();
        private IReadOnlyList<UIDataGridActionPluginBase<UserBaseData>> actionPlugins = new List<UIDataGridActionPluginBase<UserBaseData>>();
        /// <summary>
        /// The Search value the grid was last loaded for; OnParametersSetAsync compares against it.
        /// </summary>
        private string? shownSearch;

        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<CoreUiSettingsModel>(x => x?.Users?.UserList);

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Outside its scope the page sends the user to the index and skips the plugin lookup.
            if (!RenderInCurrentScope)
            {
                navigationManager.NavigateTo("./index");
                return;
            }

            // The nullable result of QueryUIPlugin falls back to an empty list.
            columnPlugins = UIPluginContainer.QueryUIPlugin<UserBaseData, UIDataGridColumnPluginBase<UserBaseData>>() ?? new List<UIDataGridColumnPluginBase<UserBaseData>>();
            actionPlugins = UIPluginContainer.QueryUIPlugin<UserBaseData, UIDataGridActionPluginBase<UserBaseData>>() ?? new List<UIDataGridActionPluginBase<UserBaseData>>();
            // After an action plugin runs, the current page reloads, keeping its position and
            // paging.
            foreach (var plugin in actionPlugins)
                plugin.AfterRun = EventCallback.Factory.Create(this, RefreshPage);
            // Records the initial search; OnInitialized runs before the first
            // OnParametersSetAsync, so that call does not reload for nothing.
            shownSearch = Search;
        }

        /// <summary>
        /// A new ?search= (a user card clicked while the list is open) reloads the list.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            // The comparison is against shownSearch rather than the previous parameter value, so a
            // search that SearchChanged has already applied is not reloaded again.
            if (Search != shownSearch)
                await SearchChanged(Search);
        }

        private bool IsAvailable(UiOperation operation) =>
            IsOperationAvailable<CoreUiSettingsModel>(x => x.Users?.OthersProfile?.Operations, operation);

        /// <summary>
        /// A null or empty search adds no filter; otherwise a StringContains filter on Username is
        /// added to the grid's own filters.
        /// </summary>
        private QueryObject Filtered(QueryObject query) =>
            string.IsNullOrEmpty(Search) ? query : query.AddFilter(nameof(UserBaseData.Username), Search, FilterType.StringContains, false);

        private async Task<IEnumerable<UserBaseData>> ReadUsers(Dictionary<string, IEnumerable<(string, string)>> filters, (string, string) sorting, int offset, int limit)
        {
            var users = await userService.GetUserBaseData(Filtered(QueryObject.FromBasicParts(filters, sorting, offset, limit)));
            // The plugins run in turn over the whole page of users, each awaited before the next,
            // so a later plugin sees the data that earlier ones added.
            foreach (var plugin in modelPluginContainer.QueryModelPlugin<UserBaseData>())
                await plugin.AddPluginDataToModel(users);
            return users;
        }

        private async Task<int> CountUsers(Dictionary<string, IEnumerable<(string, string)>> filters) =>
            (int)await userService.GetUserBaseDataCount(Filtered(QueryObject.FromBasicParts(filters, null, null, null)));

        private async Task SearchChanged(string? search)
        {
            // Sets both values so shownSearch stays equal to Search, then calls RefreshData rather
            // than RefreshPageData because the searched set has changed.
            Search = shownSearch = search;
            if (dataGrid != null)
                await dataGrid.RefreshData();
        }

        /// <summary>
        /// Reloads the current page, and does nothing before the grid exists.
        /// </summary>
        private Task RefreshPage() => dataGrid?.RefreshPageData() ?? Task.CompletedTask;

        private async Task CreateUser()
        {
            // Only a confirmed dialog reloads the page.
            if (await popupService.ShowDialog<UserRegistrationDialog>() == PopupDialogResult.Confirm)
                await RefreshPage();
        }

        private async Task EditProfile(UserBaseData user)
        {
            var profile = await userService.GetUserProfile(user.EntryId);
            // A user without a profile gets no dialog.
            if (profile == null)
                return;
            var preferences = await userService.GetUserPreferences(user.EntryId);

            var result = await popupService.ShowDialog<ProfileFormDialog>(parameters: new Dictionary<string, object>
            {
                { nameof(ProfileFormDialog.UserProfile), profile },
                { nameof(ProfileFormDialog.NotificationPreferences), preferences?.NotificationPreferences ?? new Shared.User.NotificationSettings() }
            });
            if (result == PopupDialogResult.Confirm)
                await RefreshPage();
        }

        /// <summary>
        /// Asks first, as the user's current password stops working.
        /// </summary>
        private async Task ResetPassword(UserBaseData user)
        {
            // Only an explicit Yes goes on; any other result stops here.
            if (await popupService.ShowMessageDialog<CoreLanguageModel>(DialogType.YesNo, x => x.General.PasswordReset) != PopupDialogResult.Yes)
                return;

            var password = await userService.ResetPassword(user.EntryId);
            // The service returns the generated password, which the dialog shows; a null result
            // shows nothing.
            if (password != null)
                await popupService.ShowDialog<NewPasswordDialog>(parameters: new Dictionary<string, object> { { nameof(NewPasswordDialog.NewPassword), password } });
        }
    }
}
