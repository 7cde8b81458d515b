/*
 * Renders a Blazor data grid of video call rooms, with a toolbar, a filter panel, per-row action
 * buttons and a row details panel, all built in code with RenderTreeBuilder. When the grid needs
 * rows or a count, it calls delegates that turn its raw filter, sort and paging values into a
 * QueryObject. SetQueryFilterParams then adds the filter fields chosen in the panel, and the query
 * goes to IVideoCallRoomService. Each filter handler stores its value and asks the captured grid
 * reference to reload. Create, edit, view and delete open popups through PopupService. Which
 * buttons and panels appear depends on the operations allowed in the VideoCall UI settings and on
 * each room's time window.
 */
using System.Linq.Expressions;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Communication.Models.VideoCall;
using Velranex.Communication.Shared.VideoCall;
using Velranex.Communication.Validators.Ui;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.General.EnumSelect;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Communication.Views.Components.VideoCall;

public class VideoCallRoomList : UiElement
{
    [Inject]
    private IVideoCallRoomService RoomService { get; set; }

    [Inject]
    private PopupService PopupService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private ILocalizationService localization { get; set; }

    /// <summary>
    /// Picks the VideoCall section out of the communication UI settings. The null-conditional
    /// yields null when that model or its VideoCall section is absent.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.VideoCall);

    #region Parameters

    /// <summary>
    /// Display properties for the participant filter's user search, read once in OnInitialized. The
    /// selector lambda yields null when the VideoCall settings section is null, and that null is
    /// then passed straight to the user selector.
    /// </summary>
    private List<UserDisplayProperty> participantDisplayProps;

    #endregion

    #region Lifecycle

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Swaps the placeholder delegates for the real service-backed queries. The grid delegates
        // built in BuildRenderTree read these fields each time they are called, so they pick up
        // the assignment made here.
        queryMethod = GetData;
        queryCountMethod = GetDataCount;
        
        participantDisplayProps =
            GetUiParameter<CommunicationUiSettingsModel, List<UserDisplayProperty>>(x => x.VideoCall
                ?.ParticipantProperties);
    }

    #endregion

    #region Filter

    /// <summary>
    /// Filter state from the toolbar panel. A null or empty value means "no condition", and
    /// SetQueryFilterParams reads these fields fresh on every grid query.
    /// </summary>
    private string filterName;
    private VideoCallRoomStatus? filterStatus;
    private int? filterParticipantId;
    private DateTime? filterStartFrom;
    private DateTime? filterStartTo;

    #endregion

    #region Data Grid

    /// <summary>
    /// Set by the component reference capture in BuildRenderTree. Every action handler calls
    /// RefreshData or RefreshPageData on it, so they rely on the grid having been rendered at least
    /// once.
    /// </summary>
    private IDataGrid<VideoCallRoomHeader> dataGrid;

    /// <summary>
    /// Placeholder that returns no rows until OnInitialized assigns GetData. Any query made before
    /// that gets an empty list instead of a null delegate.
    /// </summary>
    private Func<QueryObject, Task<IEnumerable<VideoCallRoomHeader>>> queryMethod =
        _ => Task.FromResult(new List<VideoCallRoomHeader>().AsEnumerable());

    /// <summary>
    /// Placeholder count of 0, replaced by GetDataCount in OnInitialized.
    /// </summary>
    private Func<QueryObject, Task<int>> queryCountMethod = _ => Task.FromResult(0);

    private async Task<IEnumerable<VideoCallRoomHeader>> GetData(QueryObject query)
    {
        // The same query object from the grid, now carrying the filter conditions, is sent to the
        // service for the current page of room headers.
        return await RoomService.GetHeader(SetQueryFilterParams(query));
    }

    private async Task<int> GetDataCount(QueryObject query)
    {
        // The service count is cast to int because the grid's FilteredItemsCount delegate returns
        // Task<int>.
        return (int)await RoomService.GetCount(SetQueryFilterParams(query));
    }

    /// <summary>
    /// Adds one condition to the grid's query for each active filter and returns that same
    /// instance, so the grid's own filters, sorting and paging are kept. With nothing set, the
    /// query passes through unchanged.
    /// </summary>
    private QueryObject SetQueryFilterParams(QueryObject query)
    {
        // An empty string left by clearing the text field counts as unset. Otherwise rooms whose
        // Name contains the text match.
        if (!string.IsNullOrEmpty(filterName))
            query.AddFilter(nameof(VideoCallRoom.Name), filterName, FilterType.Contains);

        if (filterStatus != null)
            query.AddFilter(nameof(VideoCallRoom.Status), filterStatus);

        // The From date is used exactly as picked, with no adjustment to the day.
        if (filterStartFrom != null)
            query.AddFilter(nameof(VideoCallRoom.StartTimestamp), filterStartFrom, FilterType.GreaterThanOrEqualTo);

        // Stretches the To date to the last tick of its day so that rooms starting at any time
        // that day are included. A pick of day D at 10:00 becomes D 00:00, then D+1 00:00, then D
        // 23:59:59.9999999.
        if (filterStartTo != null)
            query.AddFilter(nameof(VideoCallRoom.StartTimestamp), filterStartTo.Value.Date.AddDays(1).AddTicks(-1), FilterType.LessThanOrEqualTo);

        // Filters by a single participant id, but uses the FILTER_PARTICIPANTIDS key with
        // FilterType.In rather than a property name.
        if (filterParticipantId != null)
            query.AddFilter(VideoCallRoom.FILTER_PARTICIPANTIDS, filterParticipantId, FilterType.In);

        return query;
    }

    #endregion

    #region Action Methods

    /// <summary>
    /// Each filter handler stores the new value first and then reloads the grid. The reload calls
    /// back into SetQueryFilterParams, which must already see the new value.
    /// </summary>
    private async Task ChangeFiterName(string value)
    {
        filterName = value;
        await dataGrid.RefreshData();
    }

    private async Task ChangeFilterParticipantId(int? value)
    {
        filterParticipantId = value;
        await dataGrid.RefreshData();
    }

    private async Task ChangeFilterStartFrom(DateTime? value)
    {
        filterStartFrom = value;
        await dataGrid.RefreshData();
    }

    private async Task ChangeFilterStartTo(DateTime? value)
    {
        filterStartTo = value;
        await dataGrid.RefreshData();
    }

    private async Task ChangeFilterStatus(VideoCallRoomStatus? value)
    {
        filterStatus = value;
        await dataGrid.RefreshData();
    }

    /// <summary>
    /// Waits for the create dialog to close and then reloads the grid whatever the dialog's result
    /// was, so a saved room shows up.
    /// </summary>
    private async Task CreateVideoCall()
    {
        await PopupService.ShowDialog<VideoCallRoomForm>();
        await dataGrid.RefreshData();
    }

    /// <summary>
    /// Loads the full room by id, because the grid row holds only a header. If no room comes back,
    /// it stops without opening a dialog. The form opens editable, and the grid reloads once the
    /// dialog closes.
    /// </summary>
    private async Task EditVideoCallRoom(VideoCallRoomHeader roomHeader)
    {
        var roomObject = await RoomService.GetById(roomHeader.EntryId, false);
        if (roomObject is null) return;
        
        await PopupService.ShowDialog<VideoCallRoomForm>(null, new Dictionary<string, object>
        {
            { nameof(VideoCallRoomForm.Value), roomObject },
            { nameof(VideoCallRoomForm.IsReadOnly), false }
        });
        await dataGrid.RefreshData();
    }

    /// <summary>
    /// Same loading path as edit, but the form opens read-only and no reload follows.
    /// </summary>
    private async Task ViewVideoCallRoom(VideoCallRoomHeader roomHeader)
    {
        var roomObject = await RoomService.GetById(roomHeader.EntryId, false);
        if (roomObject is null) return;
        
        await PopupService.ShowDialog<VideoCallRoomForm>(null, new Dictionary<string, object>
        {
            { nameof(VideoCallRoomForm.Value), roomObject },
            { nameof(VideoCallRoomForm.IsReadOnly), true }
        });
    }

    private async Task DeleteVideoCallRoom(VideoCallRoomHeader roomHeader)
    {
        // Only an explicit Ok from the confirm dialog goes on to the delete. Any other result
        // leaves the room untouched.
        var confirmDialogResult = await PopupService.ShowMessageDialog<CoreLanguageModel>(DialogType.Confirm, x => x.Popups.ConfirmDeleteMessage);
        if (confirmDialogResult != PopupDialogResult.Ok)
        {
            return;
        }

        var deleteResult = await RoomService.Delete(roomHeader.EntryId);
        // The current page is reloaded only when the service reports a successful delete.
        if (deleteResult)
        {
            await dataGrid.RefreshPageData();
        }
    }

    /// <summary>
    /// Handler for the toolbar refresh button.
    /// </summary>
    private async Task RefreshPage()
    {
        await dataGrid.RefreshPageData();
    }

    #endregion

    #region Methods

    private void JoinToCall(VideoCallRoomHeader roomHeader)
    {
        // Sends the user to the call page with the room id in the query string. For example,
        // EntryId 42 gives "/video-call?RoomId=42".
        NavigationManager.NavigateTo("/video-call" + $"?{nameof(VideoCallConfiguration.RoomId)}={roomHeader.EntryId}");
    }

    /// <summary>
    /// A room is joinable only if its header allows connecting and the local clock falls within its
    /// start and end timestamps. BuildRowActions uses this to pick which buttons to render.
    /// </summary>
    private static bool IsJoinable(VideoCallRoomHeader roomHeader)
    {
        return roomHeader.CanConnect && DateTime.Now.IsBetween(roomHeader.StartTimestamp, roomHeader.EndTimestamp);
    }

    /// <summary>
    /// Editing is offered only before the room's start time, so the Edit button disappears once the
    /// call window opens.
    /// </summary>
    private static bool CallRoomIsEditable(VideoCallRoomHeader roomHeader)
    {
        return DateTime.Now.IsBefore(roomHeader.StartTimestamp);
    }

    #endregion

    #region Rendering

    /// <summary>
    /// Rows are sorted newest start first by default. The sequence numbers used across the Build
    /// methods are fixed constants, and each one stays tied to the same frame on every render.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        (Expression<Func<VideoCallRoomHeader, object>>, SortDirection)? defaultSorting =
            (x => x.StartTimestamp, SortDirection.Descending);

        builder.OpenComponent<DataGrid<VideoCallRoomHeader, VideoCallRoomHeader>>(0);
        // Adapts the grid's raw filters, sorting, offset and limit into a QueryObject and routes
        // it through queryMethod.
        builder.AddAttribute(1, "DataSource",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<VideoCallRoomHeader>>>(
                (filters, sorting, offset, limit) => queryMethod(QueryObject.FromBasicParts(filters, sorting, offset, limit))));
        builder.AddAttribute(2, "DefaultSorting", defaultSorting);
        // The count query is built from filters only, with null sorting and paging, so it counts
        // every matching room rather than one page.
        builder.AddAttribute(3, "FilteredItemsCount",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, Task<int>>(
                filters => queryCountMethod(QueryObject.FromBasicParts(filters, null, null, null))));
        builder.AddAttribute(4, "PageSizeOptions", new[] { 10, 25, 50, 75, 100 });
        // The row details panel is hidden unless the View operation is allowed in the settings.
        builder.AddAttribute(5, "HideRowDetails",
            !IsOperationAvailable<CommunicationUiSettingsModel>(x => x.VideoCall?.Operations, UiOperation.View));
        builder.AddAttribute(6, "DataGridToolBarContent", (RenderFragment)BuildToolBar);
        builder.AddAttribute(84, "DataGridColumns", (RenderFragment)BuildColumns);
        // Each expanded row renders a VideoCallRoomDetails component for that row's room id.
        builder.AddAttribute(135, "RowDetailsTemplate", (RenderFragment<VideoCallRoomHeader>)(context => detailsBuilder =>
        {
            detailsBuilder.OpenComponent<VideoCallRoomDetails>(136);
            detailsBuilder.AddAttribute(137, "RoomId", context.EntryId);
            detailsBuilder.CloseComponent();
        }));
        builder.AddAttribute(138, "DataGridRowActions", (RenderFragment<VideoCallRoomHeader>)(context => actionsBuilder => BuildRowActions(actionsBuilder, context)));
        // Captures the grid instance into dataGrid, which the filter and action handlers use to
        // reload data.
        builder.AddComponentReferenceCapture(167, value => dataGrid = (DataGrid<VideoCallRoomHeader, VideoCallRoomHeader>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds a row of buttons and a filter panel. The refresh button always appears, and the add
    /// button appears only when the Create operation is allowed.
    /// </summary>
    private void BuildToolBar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(7);
        builder.AddAttribute(8, "Row", true);
        builder.AddAttribute(9, "Spacing", 2);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(stackBuilder =>
        {
            stackBuilder.OpenComponent<MudIconButton>(11);
            stackBuilder.AddAttribute(12, "Icon", Icons.Material.Filled.Refresh);
            stackBuilder.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshPage));
            stackBuilder.AddAttribute(14, "Variant", Variant.Filled);
            stackBuilder.AddAttribute(15, "Color", Color.Primary);
            stackBuilder.CloseComponent();

            if (IsOperationAvailable<CommunicationUiSettingsModel>(x => x.VideoCall?.Operations, UiOperation.Create))
            {
                stackBuilder.OpenComponent<MudIconButton>(16);
                stackBuilder.AddAttribute(17, "Icon", Icons.Material.Filled.Add);
                stackBuilder.AddAttribute(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateVideoCall));
                stackBuilder.AddAttribute(19, "Variant", Variant.Filled);
                stackBuilder.AddAttribute(20, "Color", Color.Tertiary);
                stackBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();

        // A collapsible panel that holds the filter grid built by BuildFilters.
        builder.OpenComponent<MudExpansionPanel>(22);
        builder.AddAttribute(23, "Class", "mt-2");
        builder.AddAttribute(24, "Text", localization.GetString<CoreLanguageModel>(x => x.Filtering.Filter));
        builder.AddAttribute(25, "Icon", Icons.Material.Filled.Games);
        builder.AddAttribute(26, "ChildContent", (RenderFragment)(panelBuilder =>
        {
            panelBuilder.OpenComponent<MudGrid>(27);
            panelBuilder.AddAttribute(28, "Class", "pa-2");
            panelBuilder.AddAttribute(29, "ChildContent", (RenderFragment)BuildFilters);
            panelBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds five filter cells: name, start from, start to, status and participant. Each cell
    /// spans 12 of MudBlazor's 12 grid columns on extra-small screens and 4 from medium up, so
    /// larger screens show three per row.
    /// </summary>
    private void BuildFilters(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(30);
        builder.AddAttribute(31, "xs", 12);
        builder.AddAttribute(32, "md", 4);
        builder.AddAttribute(33, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudTextField<string>>(34);
            itemBuilder.AddAttribute(35, "Label", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoom.Name));
            itemBuilder.AddAttribute(36, "Value", filterName);
            itemBuilder.AddAttribute(37, "Clearable", true);
            itemBuilder.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<string>(this, ChangeFiterName));
            itemBuilder.AddAttribute(39, "Variant", Variant.Outlined);
            itemBuilder.AddAttribute(40, "Margin", Margin.Dense);
            // ValueChanged fires only after typing has paused for 1000 ms, so the grid is not
            // re-queried on every keystroke.
            itemBuilder.AddAttribute(41, "DebounceInterval", 1000d);
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(43);
        builder.AddAttribute(44, "xs", 12);
        builder.AddAttribute(45, "md", 4);
        builder.AddAttribute(46, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<VelranexDateTimePicker>(47);
            itemBuilder.AddAttribute(48, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
            itemBuilder.AddAttribute(49, "LabelText", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.StartDateFrom));
            itemBuilder.AddAttribute(50, "DateValue", filterStartFrom);
            itemBuilder.AddAttribute(51, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, ChangeFilterStartFrom));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(53);
        builder.AddAttribute(54, "xs", 12);
        builder.AddAttribute(55, "md", 4);
        builder.AddAttribute(56, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<VelranexDateTimePicker>(57);
            itemBuilder.AddAttribute(58, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
            itemBuilder.AddAttribute(59, "LabelText", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.StartDateTo));
            itemBuilder.AddAttribute(60, "DateValue", filterStartTo);
            itemBuilder.AddAttribute(61, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, ChangeFilterStartTo));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(63);
        builder.AddAttribute(64, "xs", 12);
        builder.AddAttribute(65, "md", 4);
        builder.AddAttribute(66, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            // The nullable enum select lets the user pick no status, which SetQueryFilterParams
            // treats as no status condition.
            itemBuilder.OpenComponent<NullableEnumSelect<VideoCallRoomStatus, VideoCallLanguageModel>>(67);
            itemBuilder.AddAttribute(68, "Label", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.Status));
            itemBuilder.AddAttribute(69, "SelectedValue", filterStatus);
            itemBuilder.AddAttribute(70, "SelectedValueChanged", EventCallback.Factory.Create<VideoCallRoomStatus?>(this, ChangeFilterStatus));
            itemBuilder.AddAttribute(71, "Variant", Variant.Outlined);
            itemBuilder.AddAttribute(72, "Margin", Margin.Dense);
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(74);
        builder.AddAttribute(75, "xs", 12);
        builder.AddAttribute(76, "md", 4);
        builder.AddAttribute(77, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            // Clearing the selector sends null through SelectedUserIdChanged, which removes the
            // participant condition.
            itemBuilder.OpenComponent<VelranexUserSelector>(78);
            itemBuilder.AddAttribute(79, "Label", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallParticipant.Participant));
            itemBuilder.AddAttribute(80, "SelectedUserId", filterParticipantId);
            itemBuilder.AddAttribute(81, "SelectedUserIdChanged", EventCallback.Factory.Create<int?>(this, ChangeFilterParticipantId));
            itemBuilder.AddAttribute(82, "UserSearchDisplayProperties", participantDisplayProps);
            itemBuilder.AddAttribute(83, "Clearable", true);
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the columns: name with description, start and end times, status, current in-call
    /// count, and users against maximum. Only the timestamp column is marked sortable, which
    /// matches the default sort.
    /// </summary>
    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGridColumn<VideoCallRoomHeader>>(85);
        builder.AddAttribute(86, "ModelProperty", (Expression<Func<VideoCallRoomHeader, object>>)(x => x.Name));
        builder.AddAttribute(87, "ColumnTitle", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.RoomNameDescription));
        builder.AddAttribute(88, "DisplayTemplate", (RenderFragment<VideoCallRoomHeader>)(context => cellBuilder =>
        {
            cellBuilder.OpenComponent<MudText>(89);
            cellBuilder.AddAttribute(90, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.OpenElement(91, "b");
                // The room name is passed through the localization service before display. The
                // description below goes through the same call.
                textBuilder.AddContent(92, localization.GetString(context.Name));
                textBuilder.CloseElement();
            }));
            cellBuilder.CloseComponent();

            cellBuilder.OpenComponent<MudText>(94);
            cellBuilder.AddAttribute(95, "Typo", Typo.button);
            cellBuilder.AddAttribute(96, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.AddContent(97, localization.GetString(context.Description));
            }));
            cellBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DataGridColumn<VideoCallRoomHeader>>(99);
        builder.AddAttribute(100, "ModelProperty", (Expression<Func<VideoCallRoomHeader, object>>)(x => x.StartTimestamp));
        builder.AddAttribute(101, "Sortable", true);
        builder.AddAttribute(102, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.General.Timestamp));
        builder.AddAttribute(103, "DisplayTemplate", (RenderFragment<VideoCallRoomHeader>)(context => cellBuilder =>
        {
            cellBuilder.OpenComponent<VelranexIconText>(104);
            cellBuilder.AddAttribute(105, "Icon", Icons.Material.Filled.Start);
            cellBuilder.AddAttribute(106, "Title", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoom.StartTimestamp));
            // The timestamps are formatted with the default DateTime.ToString, so their format
            // follows the current culture.
            cellBuilder.AddAttribute(107, "Value", context.StartTimestamp.ToString());
            cellBuilder.CloseComponent();

            cellBuilder.OpenComponent<VelranexIconText>(109);
            cellBuilder.AddAttribute(110, "Icon", Icons.Material.Filled.KeyboardTab);
            cellBuilder.AddAttribute(111, "Title", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoom.EndTimestamp));
            cellBuilder.AddAttribute(112, "Value", context.EndTimestamp.ToString());
            cellBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DataGridColumn<VideoCallRoomHeader>>(114);
        builder.AddAttribute(115, "ModelProperty", (Expression<Func<VideoCallRoomHeader, object>>)(x => x.Status));
        builder.AddAttribute(116, "ColumnTitle", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.Status));
        builder.AddAttribute(117, "DisplayTemplate", (RenderFragment<VideoCallRoomHeader>)(context => cellBuilder =>
        {
            // Shows the status as the localized text for its enum value, not the raw enum name.
            cellBuilder.AddContent(118, localization.GetEnumAsString<VideoCallLanguageModel, VideoCallRoomStatus>(context.Status));
        }));
        builder.CloseComponent();

        builder.OpenComponent<DataGridColumn<VideoCallRoomHeader>>(120);
        builder.AddAttribute(121, "ModelProperty", (Expression<Func<VideoCallRoomHeader, object>>)(x => x.CurrentyInCallCount));
        builder.AddAttribute(122, "ColumnTitle", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.CurrentParticipantCount));
        builder.AddAttribute(123, "DisplayTemplate", (RenderFragment<VideoCallRoomHeader>)(context => cellBuilder =>
        {
            cellBuilder.OpenComponent<VelranexIconText>(124);
            cellBuilder.AddAttribute(125, "Icon", Icons.Material.Filled.People);
            // The live participant count is passed as the argument of the PeopleWithCount text.
            cellBuilder.AddAttribute(126, "Value", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.PeopleWithCount, context.CurrentyInCallCount));
            cellBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DataGridColumn<VideoCallRoomHeader>>(128);
        builder.AddAttribute(129, "ModelProperty", (Expression<Func<VideoCallRoomHeader, object>>)(x => x.UserCount));
        builder.AddAttribute(130, "ColumnTitle", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.ParticipantCount));
        builder.AddAttribute(131, "DisplayTemplate", (RenderFragment<VideoCallRoomHeader>)(context => cellBuilder =>
        {
            cellBuilder.OpenComponent<VelranexIconText>(132);
            cellBuilder.AddAttribute(133, "Icon", Icons.Material.Filled.People);
            // Passes a "users/max" string into the same PeopleWithCount text. For example,
            // UserCount 3 and MaxParticipantCount 10 give "3/10".
            cellBuilder.AddAttribute(134, "Value", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.PeopleWithCount, $"{context.UserCount}/{context.MaxParticipantCount}"));
            cellBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildRowActions(RenderTreeBuilder builder, VideoCallRoomHeader context)
    {
        // A joinable row shows only the Connect button and returns early, so View, Edit and Delete
        // are not offered while the call window is open.
        if (IsJoinable(context))
        {
            builder.OpenComponent<MudButton>(139);
            builder.AddAttribute(140, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => JoinToCall(context)));
            builder.AddAttribute(141, "Variant", Variant.Filled);
            builder.AddAttribute(142, "Color", Color.Primary);
            builder.AddAttribute(143, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(144, localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomList.Connect));
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudStack>(145);
        builder.AddAttribute(146, "Row", true);
        builder.AddAttribute(147, "Spacing", 2);
        builder.AddAttribute(148, "ChildContent", (RenderFragment)(stackBuilder =>
        {
            // Outside the join window, each action button is rendered only when the settings allow
            // its operation.
            if (IsOperationAvailable<CommunicationUiSettingsModel>(x => x.VideoCall?.Operations, UiOperation.View))
            {
                stackBuilder.OpenComponent<MudIconButton>(149);
                stackBuilder.AddAttribute(150, "Icon", Icons.Material.Filled.Visibility);
                stackBuilder.AddAttribute(151, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewVideoCallRoom(context)));
                stackBuilder.AddAttribute(152, "Variant", Variant.Outlined);
                stackBuilder.AddAttribute(153, "Size", Size.Small);
                stackBuilder.AddAttribute(154, "Color", Color.Success);
                stackBuilder.CloseComponent();
            }

            // Edit also requires that the room has not started yet, as checked by
            // CallRoomIsEditable.
            if (IsOperationAvailable<CommunicationUiSettingsModel>(x => x.VideoCall?.Operations, UiOperation.Edit) && CallRoomIsEditable(context))
            {
                stackBuilder.OpenComponent<MudIconButton>(155);
                stackBuilder.AddAttribute(156, "Icon", Icons.Material.Filled.Edit);
                stackBuilder.AddAttribute(157, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditVideoCallRoom(context)));
                stackBuilder.AddAttribute(158, "Variant", Variant.Outlined);
                stackBuilder.AddAttribute(159, "Size", Size.Small);
                stackBuilder.AddAttribute(160, "Color", Color.Info);
                stackBuilder.CloseComponent();
            }

            // Delete needs only the Delete operation. DeleteVideoCallRoom still asks for
            // confirmation before calling the service.
            if (IsOperationAvailable<CommunicationUiSettingsModel>(x => x.VideoCall?.Operations, UiOperation.Delete))
            {
                stackBuilder.OpenComponent<MudIconButton>(161);
                stackBuilder.AddAttribute(162, "Icon", Icons.Material.Filled.Delete);
                stackBuilder.AddAttribute(163, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteVideoCallRoom(context)));
                stackBuilder.AddAttribute(164, "Variant", Variant.Outlined);
                stackBuilder.AddAttribute(165, "Size", Size.Small);
                stackBuilder.AddAttribute(166, "Color", Color.Error);
                stackBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    #endregion
}
