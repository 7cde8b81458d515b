/*
 * Code-behind for a Blazor grid of user tasks that filters, pages and edits tasks through
 * IUserTaskService. OnInitialized loads the column, action and model plugins, and reads display
 * and filter settings from the OwnTask or UserTask settings branch, chosen by IsOwnTask. Filter
 * choices are kept in fields, and AddFilter copies them into each QueryObject before CountEntities
 * and ReadFilteredData query the service. Row actions call the service or open a dialog through
 * PopupService, then reload the grid.
 */
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.General.EnumSelect;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.Plugin;
using Velranex.Core.Views.Plugin.DataGrid;
using Velranex.Core.Views.ViewLogic;
using Velranex.UserTask.Interfaces;
using Velranex.UserTask.Models;
using Velranex.UserTask.Models.Language;
using Velranex.UserTask.Models.UI;
using Velranex.UserTask.Shared;
using Velranex.UserTask.Views.Components.Middleware.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.UserTask.Views.Components;

public partial class UserTaskDataGrid : UiElement
{
    /// <summary>
    /// Grid instance that the refresh calls target. It is null until assigned, which
    /// OnParametersSetAsync and SetChangedFilter check before refreshing.
    /// </summary>
    private Core.Views.Components.DataGrid.IDataGrid<Models.UserTask>? dataGrid;
    private IReadOnlyList<IModelPlugin<Models.UserTask>>? modelPlugins;
    /// <summary>
    /// Filter selections from status down to assignee. AddFilter skips any that are null, so null
    /// means that field is not filtered.
    /// </summary>
    private UserTaskStatus? userTaskStatus;
    private UserTaskType? userTaskType;
    private UserTaskPriority? userTaskPriority;
    private int? subjectUserId;
    private int? assigneeUserId;
    /// <summary>
    /// Set to true while a complete, uncomplete or delete request is awaited, and cleared
    /// afterwards.
    /// </summary>
    private bool isLoading;
    /// <summary>
    /// Display and filter-field settings filled once in OnInitialized from the settings branch that
    /// matches IsOwnTask.
    /// </summary>
    private List<UserDisplayProperty>? subjectUserDisplayProperties;
    private List<UserDisplayProperty>? userDisplayProperties;
    private List<TaskFilterFields>? showTaskFilterFields;

    /// <summary>
    /// Start as empty lists so the plugin collections are never null, even before OnInitialized
    /// replaces them.
    /// </summary>
    private IReadOnlyList<UIDataGridColumnPluginBase<Models.UserTask>> columnPlugins = new List<UIDataGridColumnPluginBase<Models.UserTask>>();
    private IReadOnlyList<UIDataGridActionPluginBase<Models.UserTask>> actionPlugins = new List<UIDataGridActionPluginBase<Models.UserTask>>();

    [Inject] private Core.Views.ViewLogic.PopupService PopupService { get; set; } = null!;
    [Inject] private IUserTaskService UsertaskService { get; set; } = null!;
    [Inject] private IModelPluginContainer ModelPluginContainer { get; set; } = null!;
    [Inject] private NavigationManager navigationManager { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;

    [Parameter] public string Header { get; set; } = string.Empty;
    /// <summary>
    /// True selects own-task mode: settings come from the OwnTask branch and the UserId parameter
    /// becomes the user filter. False uses the UserTask branch and the assignee picker.
    /// </summary>
    [Parameter] public bool IsOwnTask { get; set; } = true;
    [Parameter] public bool ShowAssignee { get; set; } = false;
    [Parameter] public int? UserId { get; set; }


    public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object?> UiSettingsSelector
    {
        // Picks the OwnTask or UserTask sub-model of UserTaskUiSettingsModel by the same IsOwnTask
        // switch that OnInitialized uses.
        get { return IsOwnTask ? CreateUiSettingsSelector<UserTaskUiSettingsModel>(x => x?.OwnTask) : CreateUiSettingsSelector<UserTaskUiSettingsModel>(x => x?.UserTask); }
    }


    protected override async Task OnParametersSetAsync()
    {
        // Reloads the grid when parameters are set with a non-null UserId and the grid already
        // exists. On the first pass dataGrid is still null, so nothing runs.
        if (UserId != null && dataGrid != null)
            await dataGrid.RefreshData();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Falls back to an empty list when the container returns null for this model's action
        // plugins.
        actionPlugins = UIPluginContainer.QueryUIPlugin<Models.UserTask, UIDataGridActionPluginBase<Models.UserTask>>() ?? new List<UIDataGridActionPluginBase<Models.UserTask>>();

        modelPlugins = ModelPluginContainer.QueryModelPlugin<Models.UserTask>();

        columnPlugins = UIPluginContainer.QueryUIPlugin<Models.UserTask, UIDataGridColumnPluginBase<Models.UserTask>>() ?? new List<UIDataGridColumnPluginBase<Models.UserTask>>();

        // Settings are read only here, so a later change to IsOwnTask does not switch these lists
        // to the other branch.
        subjectUserDisplayProperties = IsOwnTask ?
            GetUiParameter<UserTaskUiSettingsModel, List<UserDisplayProperty>>(x => x.OwnTask?.SubjectUserProperties) :
            GetUiParameter<UserTaskUiSettingsModel, List<UserDisplayProperty>>(x => x.UserTask?.SubjectUserProperties);

        userDisplayProperties = IsOwnTask ?
            GetUiParameter<UserTaskUiSettingsModel, List<UserDisplayProperty>>(x => x.OwnTask?.UserProperties) :
            GetUiParameter<UserTaskUiSettingsModel, List<UserDisplayProperty>>(x => x.UserTask?.UserProperties);
        showTaskFilterFields = IsOwnTask ?
            GetUiParameter<UserTaskUiSettingsModel, List<TaskFilterFields>>(x => x.OwnTask?.ShowTaskFilterFields) :
            GetUiParameter<UserTaskUiSettingsModel, List<TaskFilterFields>>(x => x.UserTask?.ShowTaskFilterFields);
    }

    private async Task<int> CountEntities(QueryObject query)
    {
        // Mirrors the guard in ReadFilteredData, so the grid shows a count of zero next to the
        // empty page.
        if (IsOwnTask && UserId == null)
            return 0;

        // AddFilter adds to the same query object that is then sent to GetCount.
        AddFilter(ref query);
        
        return (int)(await UsertaskService.GetCount(query))!;
    }

    public async Task<IEnumerable<Models.UserTask>> ReadFilteredData(QueryObject query)
    {
        // Own-task mode has no one to show tasks for until UserId is set, so it returns an empty
        // page without querying. CountEntities applies the same guard and returns zero.
        if (IsOwnTask)
            if (UserId == null)
                return new List<Models.UserTask>();

        AddFilter(ref query);

        // The returned list is passed to every model plugin below before it reaches the grid.
        var tasks = await UsertaskService.Get(true, query);
        if (modelPlugins != null)
        {
            // Plugins run one after another, each awaited, and each adds its data to the same task
            // list.
            foreach (var modelPlugin in modelPlugins)
            {
                await modelPlugin.AddPluginDataToModel(tasks);
                Console.WriteLine("workflow add plugin to model");
            }
        }

        return tasks;
    }

    /// <summary>
    /// Adds one equality filter per non-null field. The UserId filter comes from a different source
    /// in each mode. For example, with IsOwnTask true and UserId 7, the query filters UserId = 7
    /// and assigneeUserId is ignored. With IsOwnTask false and no assignee chosen, no UserId filter
    /// is added.
    /// </summary>
    private void AddFilter(ref QueryObject query)
    {
        if (userTaskStatus != null) query.AddFilter(nameof(Models.UserTask.Status), userTaskStatus);
        if (userTaskPriority != null) query.AddFilter(nameof(Models.UserTask.Priority), userTaskPriority);
        if (userTaskType != null) query.AddFilter(nameof(Models.UserTask.Type), userTaskType);
        if (subjectUserId != null) query.AddFilter(nameof(Models.UserTask.SubjectId), subjectUserId);
        if (IsOwnTask == false)
        {
            if (assigneeUserId != null)
                query.AddFilter(nameof(Models.UserTask.UserId), assigneeUserId);
        }
        else
        {
            if (UserId != null)
                query.AddFilter(nameof(Models.UserTask.UserId), UserId);
        }
    }

    /// <summary>
    /// Stores the new value and starts a full RefreshData without awaiting it, so the method
    /// returns before the reload completes.
    /// </summary>
    private void SetChangedFilter<T>(ref T filterProperty, T value)
    {
        filterProperty = value;
        dataGrid?.RefreshData();
    }

    private async Task CompleteManualUserTask(Models.UserTask userTask)
    {
        // Only tasks of type ManualUserTask are completed here; any other type returns without a
        // service call.
        if (userTask.Type != UserTaskType.ManualUserTask)
            return;

        isLoading = true;
        await UsertaskService.ManualUserTaskComplete(userTask.EntryId, response => response.ShowDefaultSuccessMessage(PopupService));
        isLoading = false;

        // Reloads just the current page, whereas CreateUserTask and SetChangedFilter call
        // RefreshData.
        await dataGrid!.RefreshPageData();
    }

    private async Task UncompleteUserTask(Models.UserTask userTask)
    {
        // Asks for confirmation using the task title. Any result other than AcceptOption cancels
        // without calling the service.
        if (await PopupService.ShowMessageDialog<UserTaskLanguageModel>(DialogType.Question, x => x.Pages.UncompleteUserTaskEntryConfirm, userTask.Title)
            != PopupDialogResult.AcceptOption)
            return;

        isLoading = true;
        await UsertaskService.UserTaskUncomplete(userTask.EntryId, response => response.ShowDefaultSuccessMessage(PopupService));
        isLoading = false;

        await dataGrid!.RefreshPageData();
    }

    private async Task DeleteUserTask(Models.UserTask userTask)
    {
        // Same confirmation pattern as uncomplete, but the success callback shows the delete
        // message.
        if (await PopupService.ShowMessageDialog<UserTaskLanguageModel>(DialogType.Question, x => x.Pages.DeleteUserTaskEntryConfirm, userTask.Title)
            != PopupDialogResult.AcceptOption)
            return;

        isLoading = true;
        await UsertaskService.Delete(userTask.EntryId, response => response.ShowDefaultDeleteSuccessMessage(PopupService));
        isLoading = false;

        await dataGrid!.RefreshPageData();
    }

    private async Task EditUserTask(Models.UserTask userTask)
    {
        // The dialog receives the existing row under the "Model" key. CreateUserTask instead
        // passes only a "UserId" key.
        var parameters = new Dictionary<string, object?>
        {
            ["Model"] = userTask
        };
        await PopupService.ShowDialog<UserTaskDialog>(null, parameters);

        await dataGrid!.RefreshPageData();
    }

    private async Task EditRemark(Models.UserTask userTask)
    {
        var parameters = new Dictionary<string, object?>
        {
            ["Model"] = userTask
        };
        await PopupService.ShowDialog<RemarkDialog>(null, parameters);

        await dataGrid!.RefreshPageData();
    }

    private async Task CreateUserTask()
    {
        // Needs a UserId to pass to the dialog, so it does nothing when the parameter is null.
        if (UserId == null)
            return;

        var parameters = new Dictionary<string, object?>
        {
            ["UserId"] = UserId.Value
        };
        await PopupService.ShowDialog<UserTaskDialog>(null, parameters);

        // A full RefreshData is used here rather than RefreshPageData, as the new task may belong
        // on another page.
        await dataGrid!.RefreshData();
    }

    private async Task DataGridRefresh()
    {
        await dataGrid!.RefreshPageData();
    }

    private async Task SelectedSubjectUserChanged(int? userId)
    {
        subjectUserId = userId;
        await DataGridRefresh();
    }

    /// <summary>
    /// The assignee value only reaches the query when IsOwnTask is false, as AddFilter shows.
    /// </summary>
    private async Task SelectedAssigneeUserChanged(int? userId)
    {
        assigneeUserId = userId;
        await DataGridRefresh();
    }

}
