/*
 * Shows a server-paged data grid of notification parts, with every query filtered by the current
 * user's id, which OnInitializedAsync loads once. The grid calls ReadParts and CountParts with its
 * filters, sort and page. While the id is unknown, both return empty and nothing is rendered.
 * BuildColumns lays out seven columns through AddColumn; their cell templates take localized texts
 * from Text and channel icons from Channel. The toolbar button calls the service's MarkAllAsRead
 * for the web open type and this user, then reloads the current page through the captured grid
 * reference.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Communication.Shared;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;

namespace Velranex.Communication.Views.Components.IncomingNotification;

/// <summary>
/// The signed-in user's own notification parts, newest first: read state, the channels it came
/// on, arrival time and subject. Opening a row shows the message (IncomingNotificationView marks
/// it seen); the toolbar button marks all of them read.
/// </summary>
public class IncomingNotificationList : UiElement
{
    /// <summary>
    /// The filter key is the model's property name, so renaming UserId on SentNotificationPart
    /// changes the key the service receives.
    /// </summary>
    private const string QUERY_USER_ID = nameof(SentNotificationPart.UserId);

    [Inject] private INotificationService notificationService { get; set; } = null!;
    [Inject] private IUserService userService { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;

    private IDataGrid<SentNotificationPart>? dataGrid;
    /// <summary>
    /// Null until OnInitializedAsync finishes. It stays null if GetOwnUser gives no user, and in
    /// that case the grid is never rendered.
    /// </summary>
    private int? ownUserId;

    /// <summary>
    /// Picks this list's settings from the Communication settings model. A missing model yields
    /// null through the null-conditional access.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.IncomingNotifications);

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Blazor can render once before this await completes and renders again after
        // OnInitializedAsync. Only that later render gets past the null check in BuildRenderTree.
        ownUserId = (await userService.GetOwnUser())?.EntryId;
    }

    /// <summary>
    /// The grid's query, limited to the user's own parts; nothing is asked before the user is known.
    /// </summary>
    private async Task<IEnumerable<SentNotificationPart>> ReadParts(QueryObject query)
        => ownUserId == null ? Array.Empty<SentNotificationPart>() : await notificationService.GetSentNotificationParts(query.AddFilter(QUERY_USER_ID, ownUserId));

    /// <summary>
    /// Uses the same user filter as ReadParts. The service's count is cast to int because the
    /// grid's FilteredItemsCount delegate returns an int.
    /// </summary>
    private async Task<int> CountParts(QueryObject query)
        => ownUserId == null ? 0 : (int)await notificationService.GetNotificationPartsCount(query.AddFilter(QUERY_USER_ID, ownUserId));

    private async Task MarkAllAsRead()
    {
        // The grid is reloaded only when the service reports success and the grid reference has
        // been captured. RefreshPageData keeps the user on the current page.
        if (await notificationService.MarkAllAsRead(OpenType.Web, ownUserId) && dataGrid != null)
            await dataGrid.RefreshPageData();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing renders until the user id is known, so the grid never asks for data before the
        // user filter can be added.
        if (ownUserId == null)
            return;

        (Expression<Func<SentNotificationPart, object>>, SortDirection)? defaultSorting = (x => x.CreatedAt, SortDirection.Descending);

        builder.OpenComponent<DataGrid<SentNotificationPart, SentNotificationPart>>(0);
        builder.AddAttribute(1, "Header",
            localization.GetString<NotificationManagerLanguageModel>(x => x.Menu.NotificationTemplateManager) + " - " +
            localization.GetString<NotificationManagerLanguageModel>(x => x.Pages.NotificationManager.IncomingNotifications));
        // The grid supplies its filters, a (field, direction) sort pair, an offset and a limit.
        // These are packed into one QueryObject, and ReadParts adds the user filter to it.
        builder.AddAttribute(2, "DataSource",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<SentNotificationPart>>>(
                (filters, sorting, offset, limit) => ReadParts(QueryObject.FromBasicParts(filters, sorting, offset, limit))));
        // The count receives the same filters but no sort or paging, so it covers every matching
        // part rather than one page.
        builder.AddAttribute(3, "FilteredItemsCount",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, Task<int>>(filters => CountParts(QueryObject.FromBasicParts(filters, null, null, null))));
        builder.AddAttribute(4, "PageSizeOptions", new[] { 10, 50, 100 });
        builder.AddAttribute(5, "DefaultSorting", defaultSorting);
        builder.AddAttribute(6, "Class", "mt-3");
        builder.AddAttribute(7, "Striped", true);
        // The grid keeps this user's grid preferences under this key, which differs from the key
        // TemplateList uses.
        builder.AddAttribute(8, "UserPreferenceStorageKey", "IncomingNotificationListDataGrid");
        builder.AddAttribute(9, "DataGridToolBarContent", (RenderFragment)(toolbar =>
        {
            toolbar.OpenComponent<MudButton>(0);
            toolbar.AddAttribute(1, "Variant", Variant.Filled);
            toolbar.AddAttribute(2, "Color", Color.Primary);
            toolbar.AddAttribute(3, "DropShadow", false);
            toolbar.AddAttribute(4, "StartIcon", Icons.Material.Filled.DoneAll);
            // Creating the callback with this component as receiver makes Blazor re-render this
            // component after MarkAllAsRead completes.
            toolbar.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, MarkAllAsRead));
            toolbar.AddAttribute(6, "ChildContent", (RenderFragment)(text =>
                text.AddContent(7, localization.GetString<IncomingNotificationLanguageModel>(x => x.Components.MarkAllAsRead))));
            toolbar.CloseComponent();
        }));
        builder.AddAttribute(10, "DataGridColumns", (RenderFragment)BuildColumns);
        // The row's part is passed down as a cascading value, so IncomingNotificationView receives
        // it without a parameter being set.
        builder.AddAttribute(11, "RowDetailsTemplate", (RenderFragment<SentNotificationPart>)(part => details =>
        {
            details.OpenComponent<CascadingValue<SentNotificationPart>>(0);
            details.AddAttribute(1, "Value", part);
            details.AddAttribute(2, "ChildContent", (RenderFragment)(view =>
            {
                view.OpenComponent<IncomingNotificationView>(3);
                view.CloseComponent();
            }));
            details.CloseComponent();
        }));
        // Captures the rendered grid as IDataGrid so MarkAllAsRead can refresh it.
        builder.AddComponentReferenceCapture(12, value => dataGrid = (IDataGrid<SentNotificationPart>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Each column's expression names its model property, and its template draws the cell. The two
    /// can differ, as in the subject column.
    /// </summary>
    private void BuildColumns(RenderTreeBuilder builder)
    {
        AddColumn(builder, 0, x => x.SentNotificationEntryId, Text(x => x.EntryId), context => cell => cell.AddContent(0, context.SentNotificationEntryId));
        AddColumn(builder, 1, x => x.Seen, Text(x => x.Seen), context => cell =>
        {
            cell.OpenComponent<MudChip<string>>(0);
            cell.AddAttribute(1, "Label", true);
            cell.AddAttribute(2, "Size", Size.Small);
            cell.AddAttribute(3, "Color", context.Seen ? Color.Success : Color.Warning);
            cell.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, context.Seen ? Text(x => x.Read) : Text(x => x.UnRead))));
            cell.CloseComponent();
        });
        // An icon appears only when the part has a record for that channel. Its title reads as
        // read only when the part is seen and was opened on that same channel. For example, a part
        // seen through Sms shows the Sms icon with the read title, while its Email icon keeps the
        // plain Email title.
        AddColumn(builder, 2, x => x.Email, Text(x => x.Email), context => cell => Channel(cell, context.Email != null, Icons.Material.Filled.Email,
            context.Seen && context.OpenType == OpenType.Email ? Text(x => x.EmailRead) : Text(x => x.Email)));
        AddColumn(builder, 3, x => x.Sms, Text(x => x.Sms), context => cell => Channel(cell, context.Sms != null, Icons.Material.Filled.Sms,
            context.Seen && context.OpenType == OpenType.Sms ? Text(x => x.SmsRead) : Text(x => x.Sms)));
        AddColumn(builder, 4, x => x.Push, Text(x => x.Push), context => cell => Channel(cell, context.Push != null, Icons.Material.Filled.Notifications,
            context.Seen && context.OpenType == OpenType.Push ? Text(x => x.PushRead) : Text(x => x.Push)));
        AddColumn(builder, 5, x => x.CreatedAt, Text(x => x.IncomingAt), context => cell =>
            cell.AddContent(0, localization.GetDateTimeAsString(context.CreatedAt.LocalDateTime, DateTimeType.DateTime)));
        // The column is bound to Email.Subject, but the cell falls back to the push title when the
        // subject is null or empty, and then to the no-subject text. So a push-only part shows its
        // push title here.
        AddColumn(builder, 6, x => x.Email!.Subject, Text(x => x.Subject), context => cell =>
            cell.AddContent(0, context.Email?.Subject is { Length: > 0 } subject ? subject
                : context.Push?.Title is { Length: > 0 } title ? title : Text(x => x.NoSubject)));
    }

    /// <summary>The channel's icon with its text as a title, when the part came on it.</summary>
    private static void Channel(RenderTreeBuilder builder, bool present, string icon, string title)
    {
        if (!present)
            return;
        builder.OpenComponent<MudIcon>(0);
        builder.AddAttribute(1, "Icon", icon);
        builder.AddAttribute(2, "Title", title);
        builder.AddAttribute(3, "Size", Size.Small);
        builder.CloseComponent();
    }

    /// <summary>
    /// Reads from the NotificationList section of the component language model. Every column title
    /// and cell text in this list comes from that section.
    /// </summary>
    private string Text(Func<Velranex.Communication.Models.Language.IncomingNotificationList, string> selector)
        => localization.GetString<IncomingNotificationLanguageModel>(x => selector(x.Components.NotificationList));

    private static void AddColumn(RenderTreeBuilder builder, int sequence, Expression<Func<SentNotificationPart, object>> property, string title,
        RenderFragment<SentNotificationPart> cellTemplate)
    {
        // Each column sits in its own region, which gives it a separate sequence numbering. That
        // is why the inner numbers can restart at 0 in every column.
        builder.OpenRegion(sequence);
        builder.OpenComponent<DataGridColumn<SentNotificationPart>>(0);
        builder.AddAttribute(1, "ModelProperty", property);
        builder.AddAttribute(2, "ColumnTitle", title);
        builder.AddAttribute(3, "DisplayTemplate", cellTemplate);
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
