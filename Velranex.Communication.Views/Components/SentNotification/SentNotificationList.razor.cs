/*
 * Shows sent notifications in a paged, sortable grid, with the render tree built by hand through
 * RenderTreeBuilder. The grid calls back into the DataSource and FilteredItemsCount delegates.
 * Both delegates pass a fresh QueryObject through ComplexQueryBuilder, which adds the four toolbar
 * filters kept in fields. A filter change first writes its field and then calls RefreshData on the
 * captured grid, so the next query sees the new value. OnInitialized replaces the empty
 * placeholder query with the real service read and loads the user display properties. Each row
 * expands into a list of its parts, and can offer a resend button that opens a dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;
using Velranex.Core.Views;
using Velranex.Core.Views.Components;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.ViewLogic;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Core.Models.Language;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Communication.Shared;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Velranex.Communication.Views.Components.SentNotification;

/// <summary>
/// SentNotification LIST component
/// </summary>
public class SentNotificationList : UiElement
{
    /// <summary>
    /// SVG markup passed as the Icon attribute of the resend button in RenderRowActions.
    /// </summary>
    private const string ResendIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M2.01 21L23 12 2.01 3 2 10l15 2-15 2z\"/>";

    /// <summary>
    /// Blazor sets these injected services after construction; default! only keeps the nullable
    /// checks quiet until then.
    /// </summary>
    [Inject] private PopupService popupService { get; set; } = default!;
    [Inject] private INotificationService notificationService { get; set; } = default!;
    [Inject] private ILocalizationService localization { get; set; } = default!;
    [Inject] private NavigationManager navigationManager { get; set; } = default!;
    /// <summary>
    /// Assigned by the component reference capture in BuildRenderTree, so it exists only after the
    /// grid has rendered. The toolbar filter callbacks call RefreshData on it.
    /// </summary>
    private IDataGrid<Models.SentNotification> dataGrid = default!;
    /// <summary>
    /// Filled in OnInitialized from the UI settings. The sender list is used both by the sender
    /// filter selector and by the sender column's UserSummaryCard.
    /// </summary>
    private List<UserDisplayProperty> senderDisplayData = default!;
    private List<UserDisplayProperty> recipientDisplayData = default!;

    /// <summary>
    /// Placeholder that yields an empty list until OnInitialized swaps in ReadSentNotifications.
    /// The DataSource delegate reads this field on every call, so it always uses the current
    /// method.
    /// </summary>
    private Func<QueryObject, Task<IEnumerable<Models.SentNotification>>> queryMethod = 
        _ => Task.FromResult(new List<Models.SentNotification>().AsEnumerable());

    /// <summary>
    /// Toolbar filter state. A null id, or an empty or null text, means the filter is not applied
    /// when ComplexQueryBuilder runs.
    /// </summary>
    private int? filterSenderId;
    private int? filterRecipientId;
    private string? filterRecipientEmail;
    private string? filterRecipientPhone;

    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.IncomingNotifications);

    /// <summary>
    /// Every sequence number is a fixed literal, so Blazor's diffing can match the frames between
    /// renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        (Expression<Func<Models.SentNotification, object>>, MudBlazor.SortDirection) defaultSorting =
            (u => u.EntryId, MudBlazor.SortDirection.Descending);

        // The default sort is EntryId descending, which puts the highest entry ids first.
        builder.OpenComponent<DataGrid<Models.SentNotification, Models.SentNotification>>(0);
        builder.AddAttribute(1, "Header",
            localization.GetString<NotificationManagerLanguageModel>(x => x.Menu.NotificationTemplateManager) + " - " +
            localization.GetString<NotificationManagerLanguageModel>(x => x.Pages.NotificationManager.SentNotifications));
        // The grid supplies filters, sorting, offset and limit. These become a QueryObject that
        // goes through queryMethod, so the toolbar filters are added on top of the grid's own
        // filters.
        builder.AddAttribute(2, "DataSource",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<Models.SentNotification>>>(
                (filters, sorting, offset, limit) => queryMethod(QueryObject.FromBasicParts(filters, sorting, offset, limit))));
        // The count uses the same filters with no sorting or paging, so the total matches the rows
        // the pages can show.
        builder.AddAttribute(3, "FilteredItemsCount",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, Task<int>>(
                filters => CountEntities(QueryObject.FromBasicParts(filters, null, null, null))));
        builder.AddAttribute(4, "PageSizeOptions", new[] { 10, 50, 70, 100 });
        builder.AddAttribute(5, "DefaultSorting", defaultSorting);
        builder.AddAttribute(6, "VerticalAlginTop", true);
        builder.AddAttribute(7, "Class", "mt-3");
        builder.AddAttribute(8, "UserPreferenceStorageKey", "SentNotificationListDataGrid");
        builder.AddAttribute(9, "Striped", true);
        builder.AddAttribute(10, "DataGridToolBarContent", (RenderFragment)RenderToolBar);
        builder.AddAttribute(11, "DataGridColumns", (RenderFragment)RenderColumns);
        builder.AddAttribute(12, "RowDetailsTemplate", (RenderFragment<Models.SentNotification>)RenderRowDetails);
        builder.AddAttribute(13, "DataGridRowActions", (RenderFragment<Models.SentNotification>)RenderRowActions);
        // Stores the rendered grid instance so the filter callbacks can call RefreshData on it.
        builder.AddComponentReferenceCapture(14,
            component => dataGrid = (DataGrid<Models.SentNotification, Models.SentNotification>)component);
        builder.CloseComponent();
    }

    private void RenderToolBar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            // Each filter gets its own region sequence from 0 to 3. The setter lambdas write back
            // to the fields because the current value is passed by value.
            RenderUserFilter(gridBuilder, 0,
                localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.Sender),
                filterSenderId, value => filterSenderId = value, senderDisplayData);
            RenderUserFilter(gridBuilder, 1,
                localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.RecipientUser),
                filterRecipientId, value => filterRecipientId = value, recipientDisplayData);
            RenderTextFilter(gridBuilder, 2,
                localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.RecipientEmail),
                filterRecipientEmail, value => filterRecipientEmail = value);
            RenderTextFilter(gridBuilder, 3,
                localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.RecipientPhone),
                filterRecipientPhone, value => filterRecipientPhone = value);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps a user selector in a responsive grid item: full width on small screens, a quarter
    /// width from md up.
    /// </summary>
    private void RenderUserFilter(RenderTreeBuilder builder, int sequence, string label, int? selectedUserId,
        Action<int?> setFilter, List<UserDisplayProperty> displayProperties)
    {
        // The region gives the inner sequence numbers their own scope, so this helper can be
        // called several times with the same numbers 0 to 4.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "md", 3);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<VelranexUserSelector>(0);
            itemBuilder.AddAttribute(1, "Label", label);
            itemBuilder.AddAttribute(2, "SelectedUserId", selectedUserId);
            itemBuilder.AddAttribute(3, "SelectedUserIdChanged", EventCallback.Factory.Create<int?>(this, value =>
            {
                // The field must be set before RefreshData, because the refresh rebuilds the query
                // from the fields.
                setFilter(value);
                dataGrid.RefreshData();
            }));
            itemBuilder.AddAttribute(4, "UserSearchDisplayProperties", displayProperties);
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Same layout and refresh order as RenderUserFilter, but for a free-text field.
    /// </summary>
    private void RenderTextFilter(RenderTreeBuilder builder, int sequence, string label, string? value,
        Action<string> setFilter)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "md", 3);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudTextField<string>>(0);
            itemBuilder.AddAttribute(1, "Label", label);
            itemBuilder.AddAttribute(2, "Value", value);
            itemBuilder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, newValue =>
            {
                setFilter(newValue);
                dataGrid.RefreshData();
            }));
            // The 500 ms debounce makes ValueChanged fire after typing pauses, not on every
            // keystroke, so the grid does not re-query per character.
            itemBuilder.AddAttribute(4, "DebounceInterval", 500d);
            // Clearing the field sends an empty or null value, and ComplexQueryBuilder then drops
            // that filter.
            itemBuilder.AddAttribute(5, "Clearable", true);
            itemBuilder.AddAttribute(6, "Margin", Margin.Dense);
            itemBuilder.AddAttribute(7, "Variant", Variant.Outlined);
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderColumns(RenderTreeBuilder builder)
    {
        // The fourth argument controls sorting and filtering: true enables both, false disables
        // both, and null leaves the grid column's own defaults.
        RenderColumn(builder, 0, n => n.EntryId,
            localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.Identifier),
            true,
            context => cellBuilder => RenderText(cellBuilder, 0, Typo.h6, null, textBuilder =>
            {
                textBuilder.OpenElement(0, "b");
                textBuilder.AddContent(1, context.EntryId);
                textBuilder.CloseElement();
            }));

        RenderColumn(builder, 1, n => n.SenderId,
            localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.Sender),
            true,
            context => cellBuilder =>
            {
                cellBuilder.OpenComponent<UserSummaryCard>(0);
                cellBuilder.AddAttribute(1, "UserBaseData", context.Sender);
                cellBuilder.AddAttribute(2, "UserId", (int?)context.SenderId);
                cellBuilder.AddAttribute(3, "DisplayProperties", senderDisplayData);
                cellBuilder.CloseComponent();
            });

        RenderColumn(builder, 2, n => n.CreatedAt,
            localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.Timestamp),
            true,
            context => cellBuilder => RenderText(cellBuilder, 0, Typo.body2, null, textBuilder =>
                textBuilder.AddContent(0, localization.GetDateTimeAsString(context.CreatedAt, DateTimeType.DateTime))));

        RenderColumn(builder, 3, n => n.NotificationTargetType,
            localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.NotificationTargetType),
            true,
            context => cellBuilder => RenderText(cellBuilder, 0, Typo.body2, null, textBuilder =>
                textBuilder.AddContent(0,
                    localization.GetEnumAsString<SentNotificationLanguageModel, NotificationTargetType>(context.NotificationTargetType))));

        // Passing null emits no Sortable or Filterable attribute, so this column keeps whatever
        // the grid column defaults to.
        RenderColumn(builder, 4, n => n.SentCount,
            localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.Pieces),
            null,
            context => cellBuilder => RenderText(cellBuilder, 0, Typo.body2, null, textBuilder =>
                textBuilder.AddContent(0, context.SentCount)));

        // Bound to SentSuccessful for the column's model property, but the cell shows the combined
        // statistics block. Sorting and filtering are turned off.
        RenderColumn(builder, 5, n => n.SentSuccessful,
            localization.GetString<SentNotificationLanguageModel>(x => x.Components.NotificationList.Statistics),
            false,
            context => cellBuilder => RenderStatistics(cellBuilder, context));
    }

    /// <summary>
    /// Adds one DataGridColumn inside its own region. The cell content comes from cellTemplate,
    /// which receives the row's model.
    /// </summary>
    private static void RenderColumn(RenderTreeBuilder builder, int sequence,
        Expression<Func<Models.SentNotification, object>> property, string title, bool? sortableAndFilterable,
        RenderFragment<Models.SentNotification> cellTemplate)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<DataGridColumn<Models.SentNotification>>(0);
        builder.AddAttribute(1, "ModelProperty", property);
        builder.AddAttribute(2, "ColumnTitle", title);
        // Attributes 3 and 4 are emitted only when a value is given. The later fixed sequence 5 is
        // still valid, because sequence numbers may skip values.
        if (sortableAndFilterable != null)
        {
            builder.AddAttribute(3, "Sortable", sortableAndFilterable.Value);
            builder.AddAttribute(4, "Filterable", sortableAndFilterable.Value);
        }
        builder.AddAttribute(5, "DisplayTemplate", cellTemplate);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Always shows the success and failure counts. The seen count and opening rate are added only
    /// for rows that need tracking and have a Seen value.
    /// </summary>
    private void RenderStatistics(RenderTreeBuilder builder, Models.SentNotification context)
    {
        RenderText(builder, 0, Typo.subtitle2, Color.Success, textBuilder =>
        {
            textBuilder.OpenElement(0, "b");
            textBuilder.AddContent(1, localization.GetString<SentNotificationLanguageModel>(
                x => x.Components.NotificationList.SuccessCount, context.SentSuccessful));
            textBuilder.CloseElement();
        });
        RenderText(builder, 1, Typo.subtitle2, Color.Error, textBuilder =>
        {
            textBuilder.OpenElement(0, "b");
            textBuilder.AddContent(1, localization.GetString<SentNotificationLanguageModel>(
                x => x.Components.NotificationList.UnSuccessCount, context.SentUnsuccessful));
            textBuilder.CloseElement();
        });

        if (context is { Seen: not null, TrackingRequired: true })
        {
            RenderText(builder, 2, null, null, textBuilder =>
                textBuilder.AddContent(0, localization.GetString<SentNotificationLanguageModel>(
                    x => x.Components.NotificationList.SeenCount, context.Seen, context.SentCount)));
            RenderText(builder, 3, null, Color.Info, textBuilder =>
                textBuilder.AddContent(0, localization.GetString<SentNotificationLanguageModel>(
                    x => x.Components.NotificationList.OpeningRate, PercentageCalculation(context))));
        }
    }

    /// <summary>
    /// Shared MudText wrapper. Typo and Color are set only when non-null, so MudText's own defaults
    /// apply otherwise.
    /// </summary>
    private static void RenderText(RenderTreeBuilder builder, int sequence, Typo? typo, Color? color,
        RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        if (typo != null)
        {
            builder.AddAttribute(1, "Typo", typo.Value);
        }
        if (color != null)
        {
            builder.AddAttribute(2, "Color", color.Value);
        }
        builder.AddAttribute(3, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Row details delegate the loading of a notification's parts to SentNotificationPartList,
    /// keyed by the row's EntryId.
    /// </summary>
    private RenderFragment RenderRowDetails(Models.SentNotification context) => builder =>
    {
        builder.OpenComponent<SentNotificationPartList>(0);
        builder.AddAttribute(1, "SentNotificationEntryId", context.EntryId);
        builder.CloseComponent();
    };

    private RenderFragment RenderRowActions(Models.SentNotification context) => builder =>
    {
        // Checked on each render of the row action. When the Resend operation is not allowed, the
        // fragment adds nothing and no button appears.
        if (!IsOperationAvailable<CommunicationUiSettingsModel>(x => x.SentNotifications?.Operations, UiOperation.Resend))
        {
            return;
        }

        builder.OpenComponent<MudTooltip>(0);
        builder.AddAttribute(1, "Text", localization.GetString<CoreLanguageModel>(x => x.General.ReSend));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(tooltipBuilder =>
        {
            tooltipBuilder.OpenComponent<MudIconButton>(0);
            tooltipBuilder.AddAttribute(1, "Variant", Variant.Outlined);
            tooltipBuilder.AddAttribute(2, "Icon", ResendIcon);
            tooltipBuilder.AddAttribute(3, "DropShadow", false);
            tooltipBuilder.AddAttribute(4, "Size", Size.Small);
            tooltipBuilder.AddAttribute(5, "Color", Color.Info);
            // The lambda captures this row's context, so each button opens the dialog for its own
            // EntryId.
            tooltipBuilder.AddAttribute(6, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ResendNotificationDialogShow(context.EntryId)));
            tooltipBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    };

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // From here on the grid's DataSource reads real data through the service instead of the
        // empty placeholder.
        queryMethod = ReadSentNotifications;
        senderDisplayData = GetUiParameter<CommunicationUiSettingsModel, List<UserDisplayProperty>>
            (x => x.SentNotifications?.SenderProperties);
        recipientDisplayData = GetUiParameter<CommunicationUiSettingsModel, List<UserDisplayProperty>>
            (x => x.SentNotifications?.RecipientProperties);
    }

    /// <summary>
    /// Returns the filtered total as the Task&lt;int&gt; that the grid's FilteredItemsCount
    /// delegate expects.
    /// </summary>
    private async Task<int> CountEntities(QueryObject query)
    {
        var count = await notificationService.GetSentCount(ComplexQueryBuilder(query));

        return (int)count;
    }

    /// <summary>
    /// Changes the passed query and returns the same instance. Callers build a new QueryObject per
    /// request, so filters do not pile up across calls.
    /// </summary>
    private QueryObject ComplexQueryBuilder(QueryObject query)
    {
        if (filterSenderId != null)
        {
            // The sender filter is keyed by the model property name. The recipient, email and
            // phone filters use query keys defined on the model.
            query.AddFilter(nameof(Models.SentNotification.SenderId), filterSenderId);
        }
        if (filterRecipientId != null)
        {
            query.AddFilter(Models.SentNotification.GET_QUERY_RECIPIENT_ID, filterRecipientId);
        }
        // IsNullOrEmpty skips cleared text. Text made only of whitespace is not empty, so it is
        // still sent as a filter.
        if (!string.IsNullOrEmpty(filterRecipientEmail))
        {
            query.AddFilter(Models.SentNotification.GET_QUERY_EMAIL, filterRecipientEmail);
        }
        if (!string.IsNullOrEmpty(filterRecipientPhone))
        {
            query.AddFilter(Models.SentNotification.GET_QUERY_PHONE, filterRecipientPhone);
        }

        return query;
    }

    /// <summary>
    /// Shares ComplexQueryBuilder with CountEntities, so the page rows and the total count use the
    /// same filters.
    /// </summary>
    private async Task<IEnumerable<Models.SentNotification>> ReadSentNotifications(QueryObject query)
    {
        return await notificationService.GetSentNotifications(ComplexQueryBuilder(query));
    }

    /// <summary>
    /// Dialog for ResendNotificationDialog
    /// </summary>
    /// <param name="sentId">Id of the notification that will be resend</param>
    private void ResendNotificationDialogShow(int sentId)
    {
        // The first argument is passed as null. The dialog's SentNotificationIds parameter takes a
        // list, which here holds this one id.
        popupService.ShowDialog<ResendNotificationDialog>(null,
            new Dictionary<string, object>()
            {
                {nameof(ResendNotificationDialog.SentNotificationIds), new List<int>{sentId}}
            });
    }
    
    /// <summary>
    /// Calculates a percentage value to opening of mail
    /// </summary>
    /// <param name="sentNotification">The value of the sent notification.</param>
    /// <returns>The integer value of the calculated opening percentage</returns>
    private int PercentageCalculation(Models.SentNotification sentNotification)
    { 
        // The rate stays 0 when tracking is off, when Seen is null, or when SentSuccessful is 0.
        // This last case avoids a division by zero.
        double opening = 0;
        
        // Calculate opening rate if tracking is required
        if (sentNotification.TrackingRequired)
        {
            if (sentNotification.Seen != null && sentNotification.SentSuccessful > 0)
            {
                // The cast to double stops integer division from truncating, so Seen 2 of
                // SentSuccessful 3 gives 66.67 rather than 0. The result is not capped at 100.
                opening = (sentNotification.Seen.Value / (double)sentNotification.SentSuccessful) * 100;
            }
        }

        // Math.Round with no mode rounds halves to the nearest even number. So Seen 5 of
        // SentSuccessful 8 gives 62.5, which becomes 62, while 7 of 8 gives 87.5, which becomes
        // 88.
        return Convert.ToInt32(Math.Round(opening));
    }

}
