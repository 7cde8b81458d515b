/*
 * Shows a dialog where the user picks resend filters, how several filters combine, and which
 * notification types to include, then asks the notification service to resend the given sent
 * notifications. Checkbox callbacks add and remove entries in filterTypes, the predicate switch
 * writes operation, and the type selector writes straight into data. Send copies filterTypes,
 * operation and SentNotificationIds into data only at send time, so the request reflects the form
 * as it is when Send is clicked. The dialog closes after a successful resend or on Cancel.
 */
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Shared;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.General.EnumSelect;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Communication.Views.Components.SentNotification;

/// <summary>
/// Represents a dialog for resending a notification.
/// </summary>
public class ResendNotificationDialog : ComponentBase
{
    /// <summary>
    /// Gets or sets the instance of the MudBlazor dialog.
    /// </summary>
    [CascadingParameter] public MudDialogInstance MudDialog { get; set; } = default!;

    /// <summary>
    /// Gets or sets the list of SentNotification IDs.
    /// </summary>
    [Parameter] [EditorRequired] public List<int> SentNotificationIds { get; set; } = default!;

    /// <summary>
    /// Gets or sets the popup service.
    /// </summary>
    [Inject] private PopupService popupService { get; set; } = default!;

    /// <summary>
    /// Gets or sets the localization service.
    /// </summary>
    [Inject] private ILocalizationService localization { get; set; } = default!;

    /// <summary>
    /// Gets or sets the notification service.
    /// </summary>
    [Inject] private INotificationService notificationService { get; set; } = default!;

    #region Write

    /// <summary>
    /// Represents the resend notification request.
    /// </summary>
    private ResendNotification data = new();

    /// <summary>
    /// Represents the list of filter types.
    /// </summary>
    private List<ResendFilterType> filterTypes = new();

    /// <summary>
    /// Holds how several filters are combined. The switch sets it, but Send only passes it on when
    /// at least two filters are ticked. Until the switch is touched it keeps the enum's default
    /// value.
    /// </summary>
    private PredicateOperator operation;

    /// <summary>
    /// Change filter type
    /// </summary>
    /// <param name="isAdd">Add or remove</param>
    /// <param name="filter">Filter type</param>
    private void ChangeFilterType(bool isAdd, ResendFilterType filter)
    {
        // The checkbox's new value decides the direction. Ticking a box adds its filter and
        // unticking removes it, so the list mirrors the ticked boxes as long as each change fires
        // once.
        if (isAdd)
        {
            filterTypes.Add(filter);
        }
        else
        {
            // List.Remove drops only the first matching entry and does nothing if the filter is
            // absent.
            filterTypes.Remove(filter);
        }
    }

    /// <summary>
    /// Closes the dialog.
    /// </summary>
    private void Close() => MudDialog?.Close();

    /// <summary>
    /// Sends the resend notification.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task Send()
    {
        // An empty selection is sent as null rather than an empty list. The list itself is
        // assigned, so later checkbox changes also change data.ResendFilters.
        data.ResendFilters = filterTypes.Any() ? filterTypes : null;
        // A single filter, or none, needs no combining rule, so the operator is sent as null. For
        // example, with NotRead and Failed ticked the count is 2 and operation is sent. After
        // unticking Failed the count is 1 and null is sent, even though operation still holds the
        // last switch value.
        data.OperationType = filterTypes.Count <= 1 ? null : operation;
        // The target IDs come from the caller's parameter, not from any control in the dialog.
        data.NotificationIds = SentNotificationIds;

        // The service reports success as a bool and hands any errors to the callback, which shows
        // them through the popup service. The dialog stays open on failure so the user can adjust
        // the filters and try again.
        if (await notificationService.ResendNotification(data, errors => DefaultErrorProvider.ShowDefaultSuccessMessage(errors, popupService)))
        {
            MudDialog?.Close();
        }
    }

    #endregion

    #region Render

    /// <summary>
    /// Builds the dialog layout.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The type is fully qualified because inside this class the name MudDialog refers to the
        // cascading property, not the MudBlazor component.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        // Each region of the dialog is passed as a RenderFragment attribute. The sequence numbers
        // are fixed literals so Blazor's diffing can match frames between renders.
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<ContentHeader>(2);
            title.AddAttribute(3, "HeaderText", localization.GetString<SentNotificationLanguageModel>(x => x.Components.ResendNotification.Title));
            title.CloseComponent();
        }));
        builder.AddAttribute(4, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudGrid>(5);
            content.AddAttribute(6, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(7);
                grid.AddAttribute(8, "xs", 12);
                grid.AddAttribute(9, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(10);
                    item.AddAttribute(11, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(12, localization.GetString<SentNotificationLanguageModel>(x => x.Components.ResendNotification.SelectFilter))));
                    item.CloseComponent();

                    item.OpenComponent<MudText>(13);
                    item.AddAttribute(14, "Typo", Typo.caption);
                    item.AddAttribute(15, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(16, localization.GetString<SentNotificationLanguageModel>(x => x.Components.ResendNotification.SelectFilterDescription))));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(17);
                grid.AddAttribute(18, "xs", 12);
                grid.AddAttribute(19, "sm", 6);
                grid.AddAttribute(20, "ChildContent", (RenderFragment)(item =>
                {
                    // The checkboxes have no bound Value, so each one keeps its own ticked
                    // state. The filter list is kept in step only through ValueChanged.
                    item.OpenComponent<MudCheckBox<bool>>(21);
                    item.AddAttribute(22, "Label", localization.GetEnumAsString<SentNotificationLanguageModel, ResendFilterType>(ResendFilterType.NotConfirmed));
                    item.AddAttribute(23, "Style", "width:fit-content");
                    // The callback is created with this as its receiver, so Blazor re-renders the
                    // component after each change. That re-render is what shows or hides the
                    // predicate switch below.
                    item.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<bool>(this, x => ChangeFilterType(x, ResendFilterType.NotConfirmed)));
                    item.CloseComponent();

                    item.OpenComponent<MudCheckBox<bool>>(25);
                    item.AddAttribute(26, "Label", localization.GetEnumAsString<SentNotificationLanguageModel, ResendFilterType>(ResendFilterType.NotRead));
                    item.AddAttribute(27, "Style", "width:fit-content");
                    item.AddAttribute(28, "ValueChanged", EventCallback.Factory.Create<bool>(this, x => ChangeFilterType(x, ResendFilterType.NotRead)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(29);
                grid.AddAttribute(30, "xs", 12);
                grid.AddAttribute(31, "sm", 6);
                grid.AddAttribute(32, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudCheckBox<bool>>(33);
                    item.AddAttribute(34, "Label", localization.GetEnumAsString<SentNotificationLanguageModel, ResendFilterType>(ResendFilterType.Failed));
                    item.AddAttribute(35, "Style", "width:fit-content");
                    item.AddAttribute(36, "ValueChanged", EventCallback.Factory.Create<bool>(this, x => ChangeFilterType(x, ResendFilterType.Failed)));
                    item.CloseComponent();

                    item.OpenComponent<MudCheckBox<bool>>(37);
                    item.AddAttribute(38, "Label", localization.GetEnumAsString<SentNotificationLanguageModel, ResendFilterType>(ResendFilterType.NotDelivered));
                    item.AddAttribute(39, "Style", "width:fit-content");
                    item.AddAttribute(40, "ValueChanged", EventCallback.Factory.Create<bool>(this, x => ChangeFilterType(x, ResendFilterType.NotDelivered)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                // The operator switch only matters once there is something to combine, so it is
                // rendered only while two or more filters are ticked. Its block keeps its own
                // fixed sequence numbers, so appearing and disappearing diffs cleanly.
                if (filterTypes.Count > 1)
                {
                    grid.OpenComponent<MudItem>(41);
                    grid.AddAttribute(42, "xs", 12);
                    grid.AddAttribute(43, "ChildContent", (RenderFragment)(item =>
                    {
                        // Maps the switch's off position to And and its on position to Or, with
                        // localized captions for each side.
                        item.OpenComponent<Switch<PredicateOperator>>(44);
                        item.AddAttribute(45, "Color", Color.Primary);
                        item.AddAttribute(46, "Label", localization.GetString<SentNotificationLanguageModel>(x => x.Components.ResendNotification.FiltersPredicateLogic));
                        item.AddAttribute(47, "FalseValue", PredicateOperator.And);
                        item.AddAttribute(48, "FalseValueText", localization.GetEnumAsString<CoreLanguageModel, PredicateOperator>(PredicateOperator.And));
                        item.AddAttribute(49, "TrueValue", PredicateOperator.Or);
                        item.AddAttribute(50, "TrueValueText", localization.GetEnumAsString<CoreLanguageModel, PredicateOperator>(PredicateOperator.Or));
                        // operation is kept on the component, not inside the switch. When the
                        // switch is hidden and shown again, it restores the last chosen operator.
                        item.AddAttribute(51, "SelectedValue", operation);
                        item.AddAttribute(52, "SelectedValueChanged", EventCallback.Factory.Create<PredicateOperator>(this, value => operation = value));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }

                grid.OpenComponent<MudItem>(53);
                grid.AddAttribute(54, "xs", 12);
                grid.AddAttribute(55, "ChildContent", (RenderFragment)(item =>
                {
                    // A nullable multi-select over NotificationType, with captions looked up in
                    // NotificationManagerLanguageModel.
                    item.OpenComponent<NullableEnumSelect<NotificationType, NotificationManagerLanguageModel>>(56);
                    item.AddAttribute(57, "Label", localization.GetString<SentNotificationLanguageModel>(x => x.Components.ResendNotification.NotificationTypeSelector));
                    item.AddAttribute(58, "Variant", Variant.Outlined);
                    item.AddAttribute(59, "MultiSelection", true);
                    // Bound both ways to data.NotificationTypes. Unlike the filters, the chosen
                    // types are written into the request as soon as they change, not during Send.
                    item.AddAttribute(60, "SelectedValuesList", data.NotificationTypes);
                    item.AddAttribute(61, "SelectedValuesListChanged", EventCallback.Factory.Create<IEnumerable<NotificationType>>(this, values => data.NotificationTypes = values));
                    item.CloseComponent();

                    item.OpenComponent<MudText>(62);
                    item.AddAttribute(63, "Typo", Typo.caption);
                    item.AddAttribute(64, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(65, localization.GetString<SentNotificationLanguageModel>(x => x.Components.ResendNotification.NotificationTypeSelectorDescription))));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(66, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(67);
            actions.AddAttribute(68, "DropShadow", false);
            // Send runs through an EventCallback, so the component re-renders after the awaited
            // resend completes, whether or not it succeeded.
            actions.AddAttribute(69, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Send));
            actions.AddAttribute(70, "Variant", Variant.Filled);
            actions.AddAttribute(71, "Color", Color.Primary);
            actions.AddAttribute(72, "ChildContent", (RenderFragment)(text =>
                text.AddContent(73, localization.GetString<CoreLanguageModel>(x => x.General.Send))));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(74);
            actions.AddAttribute(75, "DropShadow", false);
            // Cancel uses the same Close as a successful send, so nothing in this dialog tells the
            // two outcomes apart.
            actions.AddAttribute(76, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            actions.AddAttribute(77, "Variant", Variant.Filled);
            actions.AddAttribute(78, "ChildContent", (RenderFragment)(text =>
                text.AddContent(79, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    #endregion
}
