/*
 * A hand-built Blazor render tree that lets the user assemble two recipient lists inside a
 * MudPaper grid: internal users, picked with a user selector and an add button, and external
 * email/phone contacts, entered through a dialog. Both lists arrive as parameters with matching
 * changed callbacks. The add and remove methods change the list instance in place and then raise
 * the callback so the parent sees the new state. OnParametersSet swaps null lists for empty ones
 * before rendering, and OnInitialized loads the recipient display properties that the selector
 * shows.
 */
using System.Linq.Expressions;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Communication.Views.Components.SendNotification.Steps;

/// <summary>
///     Steps for custom sending notification
/// </summary>
public class CustomNotificationUserList : UiElement
{
    /// <summary>
    /// SVG path markup passed straight to MudIconButton's Icon parameter; the add buttons for
    /// internal and external contacts share it.
    /// </summary>
    const string AddIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";
    const string DeleteIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";

    [Inject]
    PopupService popupService { get; set; }
    [Inject]
    IUserService userService { get; set; }
    [Inject]
    ILocalizationService localization { get; set; }
    /// <summary>
    /// The UI settings for this step are read from the SendNotifications section of the
    /// communication settings.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.SendNotifications);

    // Internal user
    [Parameter]
    public List<UserBaseData> SelectedInternalContacts { get; set; }

    // External user
    [Parameter]
    public List<EmailAddressPhoneNumberPair> SelectedExternalContacts { get; set; }

    /// <summary>
    /// Holds the selector's current pick until the add button commits it. AddUser clears it after
    /// adding or when the pick is a duplicate.
    /// </summary>
    UserBaseData selectedUser;
    int? selectedInternalUserId;
    [Parameter]
    public EventCallback<List<UserBaseData>> SelectedInternalContactsChanged { get; set; }
    [Parameter]
    public EventCallback<List<EmailAddressPhoneNumberPair>> SelectedExternalContactsChanged { get; set; }

    /// <summary>
    /// Loaded once in OnInitialized from the SendNotifications UI settings, then passed to the user
    /// selector on every render.
    /// </summary>
    List<UserDisplayProperty> userSearchDisplayProperties;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudGrid>(3);
            paper.AddAttribute(4, "ChildContent", (RenderFragment)BuildGridContent);
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    void BuildGridContent(RenderTreeBuilder grid)
    {
        // AddFullWidthItem uses three consecutive sequence numbers (5 to 7 here). The next item
        // starts at 11, which keeps the numbers ascending and non-overlapping within this builder.
        AddFullWidthItem(grid, 5, header => AddContentHeader(header, Text(x => x.UserTable.InternalContactList)));

        grid.OpenComponent<MudItem>(11);
        grid.AddAttribute(12, "xs", 12);
        grid.AddAttribute(13, "sm", 6);
        grid.AddAttribute(14, "md", 4);
        // ChildContent fragments are rendered by the child component, so sequence numbering
        // restarts at 0 in each fragment, as in BuildUserSelection.
        grid.AddAttribute(15, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudStack>(16);
            item.AddAttribute(17, "Row", true);
            item.AddAttribute(18, "AlignItems", (AlignItems?)AlignItems.Center);
            item.AddAttribute(19, "ChildContent", (RenderFragment)BuildUserSelection);
            item.CloseComponent();
        }));
        grid.CloseComponent();

        // The blocks starting at 35, 89, 95 and 106 each take three numbers, leaving gaps so the
        // sequences never collide.
        AddFullWidthItem(grid, 35, BuildInternalContactTable);
        AddFullWidthItem(grid, 89, header => AddContentHeader(header, Text(x => x.UserTable.ExternalContactList)));
        AddFullWidthItem(grid, 95, button =>
        {
            button.OpenComponent<MudIconButton>(0);
            // Passing this as the receiver makes the component re-render after the dialog handler
            // returns.
            button.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenExternalUserDialog));
            button.AddAttribute(2, "Size", Size.Medium);
            button.AddAttribute(3, "DropShadow", false);
            button.AddAttribute(4, "Variant", Variant.Filled);
            button.AddAttribute(5, "Color", Color.Tertiary);
            button.AddAttribute(6, "Icon", AddIcon);
            button.CloseComponent();
        });
        AddFullWidthItem(grid, 106, BuildExternalContactTable);
    }

    void BuildUserSelection(RenderTreeBuilder stack)
    {
        stack.OpenComponent<VelranexUserSelector>(0);
        stack.AddAttribute(1, "Class", "flex-1 d-flex");
        stack.AddAttribute(2, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
        stack.AddAttribute(3, "UserSearchDisplayProperties", userSearchDisplayProperties);
        stack.AddAttribute(4, "SelectedUser", selectedUser);
        // Choosing a user only updates the field. Nothing is added to the list until the add
        // button runs AddUser.
        stack.AddAttribute(5, "SelectedUserChanged", EventCallback.Factory.Create<UserBaseData>(this, value => selectedUser = value));
        stack.CloseComponent();

        stack.OpenComponent<MudIconButton>(6);
        stack.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddUser));
        stack.AddAttribute(8, "Size", Size.Medium);
        stack.AddAttribute(9, "DropShadow", false);
        stack.AddAttribute(10, "Color", Color.Tertiary);
        stack.AddAttribute(11, "Variant", Variant.Filled);
        stack.AddAttribute(12, "Icon", AddIcon);
        stack.CloseComponent();
    }

    void BuildInternalContactTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<UserBaseData>>(0);
        // AddTableSettings fills sequences 1 to 7, so HeaderContent and RowTemplate continue at 8
        // and 9.
        AddTableSettings(builder, SelectedInternalContacts ?? new List<UserBaseData>());
        builder.AddAttribute(8, "HeaderContent", (RenderFragment)(header =>
        {
            // Each header cell uses a number and the one after it, so calls step by 2.
            AddHeaderCell(header, 0, Text(x => x.UserTable.User));
            AddHeaderCell(header, 2, Text(x => x.UserTable.Email));
            AddHeaderCell(header, 4, Text(x => x.UserTable.PhoneNumber));
            AddHeaderCell(header, 6, Text(x => x.UserTable.Actions));
        }));
        builder.AddAttribute(9, "RowTemplate", (RenderFragment<UserBaseData>)(context => row =>
        {
            // Each data cell uses three numbers, so calls step by 3 and the delete cell comes
            // after them.
            AddCell(row, 0, Text(x => x.UserTable.User), context.PersonName);
            AddCell(row, 3, Text(x => x.UserTable.Email), context.Contact?.Email);
            AddCell(row, 6, Text(x => x.UserTable.PhoneNumber), context.Contact?.Phone);
            // The closure captures this row's item, so each delete button removes only its own
            // contact.
            AddDeleteCell(row, 9, () => RemoveUser(context));
        }));
        builder.CloseComponent();
    }

    void BuildExternalContactTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<EmailAddressPhoneNumberPair>>(0);
        AddTableSettings(builder, SelectedExternalContacts ?? new List<EmailAddressPhoneNumberPair>());
        builder.AddAttribute(8, "HeaderContent", (RenderFragment)(header =>
        {
            AddHeaderCell(header, 0, Text(x => x.UserTable.Email));
            AddHeaderCell(header, 2, Text(x => x.UserTable.PhoneNumber));
            AddHeaderCell(header, 4, Text(x => x.UserTable.Actions));
        }));
        builder.AddAttribute(9, "RowTemplate", (RenderFragment<EmailAddressPhoneNumberPair>)(context => row =>
        {
            AddCell(row, 0, Text(x => x.UserTable.Email), context.RecipientEmailAddress);
            AddCell(row, 3, Text(x => x.UserTable.PhoneNumber), context.RecipientPhoneNumber);
            AddDeleteCell(row, 6, () => RemoveExternalUser(context));
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Applies the shared table look and binds Items. It fixes sequences 1 to 7, so callers must
    /// open the table at 0 and add further attributes from 8 on.
    /// </summary>
    static void AddTableSettings<TItem>(RenderTreeBuilder table, IEnumerable<TItem> items)
    {
        table.AddAttribute(1, "Hover", true);
        table.AddAttribute(2, "Elevation", 0);
        table.AddAttribute(3, "Dense", true);
        table.AddAttribute(4, "Items", items);
        table.AddAttribute(5, "Striped", true);
        table.AddAttribute(6, "Class", "my-5");
        table.AddAttribute(7, "Bordered", false);
    }

    /// <summary>
    /// Wraps content in a MudItem spanning all 12 columns. It uses sequence, sequence + 1 and
    /// sequence + 2, so the caller must leave at least three numbers free.
    /// </summary>
    static void AddFullWidthItem(RenderTreeBuilder grid, int sequence, RenderFragment content)
    {
        grid.OpenComponent<MudItem>(sequence);
        grid.AddAttribute(sequence + 1, "xs", 12);
        grid.AddAttribute(sequence + 2, "ChildContent", content);
        grid.CloseComponent();
    }

    static void AddContentHeader(RenderTreeBuilder builder, string text)
    {
        builder.OpenComponent<ContentHeader>(0);
        builder.AddAttribute(1, "HeaderText", text);
        builder.CloseComponent();
    }

    static void AddHeaderCell(RenderTreeBuilder header, int sequence, string text)
    {
        header.OpenComponent<MudTh>(sequence);
        // The text is added at 0 inside the MudTh's own fragment, which has its own numbering.
        header.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, text)));
        header.CloseComponent();
    }

    static void AddCell(RenderTreeBuilder row, int sequence, string label, string value)
    {
        row.OpenComponent<MudTd>(sequence);
        // DataLabel repeats the column name on each cell so the value keeps its label when the
        // table is shown in stacked form.
        row.AddAttribute(sequence + 1, "DataLabel", label);
        row.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, value)));
        row.CloseComponent();
    }

    /// <summary>
    /// Unlike the other helpers, this one is an instance method because it needs localization
    /// through Text and this as the callback receiver, so the component re-renders after a delete.
    /// </summary>
    void AddDeleteCell(RenderTreeBuilder row, int sequence, Action onDelete)
    {
        row.OpenComponent<MudTd>(sequence);
        row.AddAttribute(sequence + 1, "DataLabel", Text(x => x.UserTable.Actions));
        row.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudIconButton>(0);
            cell.AddAttribute(1, "Icon", DeleteIcon);
            cell.AddAttribute(2, "Size", Size.Small);
            cell.AddAttribute(3, "Color", Color.Error);
            cell.AddAttribute(4, "Variant", Variant.Outlined);
            cell.AddAttribute(5, "DropShadow", false);
            cell.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onDelete));
            cell.CloseComponent();
        }));
        row.CloseComponent();
    }

    /// <summary>
    /// Resolves a localized string by a property selector on the notification manager language
    /// model; every table label goes through this.
    /// </summary>
    string Text(Expression<Func<NotificationManagerLanguageModel, string>> selector) => localization.GetString(selector);

    /// <summary>
    /// Replacing null parameters with empty lists lets the tables and the add and remove methods
    /// work on a list. The replacement is not reported back through the changed callbacks.
    /// </summary>
    protected override void OnParametersSet()
    {
        SelectedInternalContacts ??= new List<UserBaseData>();
        SelectedExternalContacts ??= new List<EmailAddressPhoneNumberPair>();
        base.OnParametersSet();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // The null-conditional access means a missing SendNotifications section reads as null
        // rather than throwing.
        userSearchDisplayProperties = GetUiParameter<CommunicationUiSettingsModel, List<UserDisplayProperty>>(x => x.SendNotifications?.RecipientProperties);
    }

    /// <summary>
    /// Compares by EntryId to block duplicates. For example, if a contact with EntryId 7 is already
    /// listed and the user picks EntryId 7 again, selectedUser is cleared and the second check
    /// skips the add.
    /// </summary>
    void AddUser()
    {
        if (SelectedInternalContacts?.Find(x => x.EntryId == selectedUser?.EntryId) != null)
        {
            selectedUser = null;
        }

        if (selectedUser != null)
        {
            SelectedInternalContacts ??= new List<UserBaseData>();
            SelectedInternalContacts.Add(selectedUser);
            // The same list instance that was just changed is passed to the parent, and the call
            // is not awaited.
            SelectedInternalContactsChanged.InvokeAsync(SelectedInternalContacts);
            selectedUser = null;
        }
    }
    /// <summary>
    /// List.Remove uses default equality, and the row passes its own item instance. When the last
    /// contact is removed, the callback receives null while the field keeps the empty list. For
    /// example, one contact removed gives Count 0, so null is sent.
    /// </summary>
    void RemoveUser(UserBaseData user)
    {
        if (SelectedInternalContacts == null) return;
        SelectedInternalContacts.Remove(user);
        SelectedInternalContactsChanged.InvokeAsync(SelectedInternalContacts.Count == 0 ? null : SelectedInternalContacts);
    }
    /// <summary>
    /// Follows the same rule as RemoveUser: removing the final external contact reports null to the
    /// parent.
    /// </summary>
    void RemoveExternalUser(EmailAddressPhoneNumberPair user)
    {
        if (SelectedExternalContacts == null) return;
        SelectedExternalContacts.Remove(user);
        SelectedExternalContactsChanged.InvokeAsync(SelectedExternalContacts.Count == 0 ? null : SelectedExternalContacts);
    }

    /// <summary>
    /// The dialog starts from a fresh, empty pair. Only an Ok result with a non-null value reaches
    /// AddExternalUser, so cancelling leaves both lists untouched.
    /// </summary>
    async void OpenExternalUserDialog()
    {
        var externalContact = new EmailAddressPhoneNumberPair();

        var (result, value) = await popupService.ShowDialog<ExternalContactDialog, EmailAddressPhoneNumberPair>(parameters: new()
        {
            { nameof(ExternalContactDialog.Contact), externalContact }
        });
        if (result == PopupDialogResult.Ok && value != null)
            AddExternalUser(value);
    }
    /// <summary>
    /// Appends the dialog's value as given. Unlike AddUser there is no duplicate check, so the same
    /// address can be added twice.
    /// </summary>
    void AddExternalUser(EmailAddressPhoneNumberPair value)
    {
        SelectedExternalContacts ??= new List<EmailAddressPhoneNumberPair>();
        SelectedExternalContacts.Add(value);
        SelectedExternalContactsChanged.InvokeAsync(SelectedExternalContacts);
    }

}
