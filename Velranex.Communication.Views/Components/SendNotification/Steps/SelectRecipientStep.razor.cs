/*
 * Renders a wizard step where the user picks both internal users and external contacts for a
 * notification. A button opens a dialog seeded with the current external contacts. The list the
 * dialog returns replaces that parameter, the step re-renders and the parent is told through the
 * matching callback. Below the button, a localized count of external contacts is shown. A nested
 * user-selection step is bound to the selected users, and its changes are stored here and passed
 * up the same way.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.User;
using Velranex.Core.Views.Components.CommonWizzardStep;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Communication.Views.Components.SendNotification.Steps
{
    /// <summary>
    /// Pick select recipients for notification 
    /// </summary>
    public class SelectRecipientStep : ComponentBase
    {
        /// <summary>
        /// SVG path markup given to the button as its StartIcon.
        /// </summary>
        private const string ExternalContactsIcon =
            "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M21 8V7l-3 2-3-2v1l3 2 3-2zm1-5H2C.9 3 0 3.9 0 5v14c0 1.1.9 2 2 2h20c1.1 0 1.99-.9 1.99-2L24 5c0-1.1-.9-2-2-2zM8 6c1.66 0 3 1.34 3 3s-1.34 3-3 3-3-1.34-3-3 1.34-3 3-3zm6 12H2v-1c0-2 4-3.1 6-3.1s6 1.1 6 3.1v1zm8-6h-8V6h8v6z\"/>";

        /// <summary>
        /// Two-way bindable with SelectedUsersChanged, so a parent can use bind-SelectedUsers.
        /// </summary>
        [Parameter] public List<UserBaseData> SelectedUsers { get; set; }
        [Parameter] public EventCallback<List<UserBaseData>> SelectedUsersChanged { get; set; }

        /// <summary>
        /// Two-way bindable with SelectedExternalContactListChanged; it may be null, and the count
        /// and the dialog treat null as empty.
        /// </summary>
        [Parameter] public List<EmailAddressPhoneNumberPair> SelectedExternalContactList { get; set; }
        [Parameter] public EventCallback<List<EmailAddressPhoneNumberPair>> SelectedExternalContactListChanged { get; set; }


        [Inject] private PopupService popupService { get; set; }
        [Inject] private ILocalizationService localization { get; set; }

        /// <summary>
        /// Sequence numbers 0 to 14 are constants that Blazor's diffing uses to match frames
        /// between renders, so keep them unique and in the same order when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "Variant", Variant.Filled);
            builder.AddAttribute(2, "StartIcon", ExternalContactsIcon);
            builder.AddAttribute(3, "Color", Color.Primary);
            builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenExternalContactDialog));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                content.AddContent(6, localization.GetString<MassNotificationSendLanguageModel>(
                    x => x.Pages.SelectUserStep.ExternalContacts))));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n\r\n");

            builder.OpenComponent<MudText>(8);
            // The localized text is formatted with the contact count (0 when the list is null) and
            // cast to MarkupString, so it renders as raw HTML.
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(content =>
                content.AddContent(10, (MarkupString)localization.GetString<MassNotificationSendLanguageModel>(
                    x => x.Pages.SelectUserStep.SelectedExternalCount,
                    SelectedExternalContactList?.Count ?? 0))));
            builder.CloseComponent();
            builder.AddMarkupContent(11, "\r\n\r\n");

            builder.OpenComponent<SelectUsersStep>(12);
            builder.AddAttribute(13, "SelectedUsers", SelectedUsers);
            builder.AddAttribute(14, "SelectedUsersChanged", EventCallback.Factory.Create<List<UserBaseData>>(this, ChangedUsers));
            builder.CloseComponent();
        }

        private async Task OpenExternalContactDialog()
        {
            // Item2 of the dialog result becomes the new contact list.
            var tmp = (await popupService.ShowDialog<ExternalContactDialog, List<EmailAddressPhoneNumberPair>>(null,
                new Dictionary<string, object>()
                {
                    ["Contacts"] = SelectedExternalContactList ?? new List<EmailAddressPhoneNumberPair>()
                })).Item2;
            SelectedExternalContactList = tmp;
            // Re-renders so the count updates before the parent is notified.
            StateHasChanged();
            await SelectedExternalContactListChanged.InvokeAsync(SelectedExternalContactList);
        }

        private void ChangedUsers(List<UserBaseData> userList)
        {
            // Stores the list locally, then raises the change to the parent.
            SelectedUsers = userList;
            SelectedUsersChanged.InvokeAsync(SelectedUsers);
        }
    }
}
