/*
 * Blazor list component that shows the individual parts of one sent notification, identified by
 * SentNotificationEntryId. On initialization it swaps in a query that loads those parts from the
 * notification service and reads which recipient properties to display from the communication UI
 * settings. Each part can then be opened in a preview dialog chosen by its channel (email, SMS or
 * push), titled with a localized string.
 */
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Shared;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velranex.Communication.Views.Components.SentNotification
{
    public partial class SentNotificationPartList : UiElement
    {
        // --- Properties ---

        [Parameter, EditorRequired]
        public int SentNotificationEntryId { get; set; }

        /// <summary>
        /// Reads the IncomingNotifications section of the communication UI settings; the ?. yields
        /// null instead of throwing when the settings object is missing.
        /// </summary>
        public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<Models.Ui.CommunicationUiSettingsModel>(x => x?.IncomingNotifications);

        /// <summary>
        /// SVG path markup, kept as a constant string, for the icon shown for parts that were not
        /// sent.
        /// </summary>
        private const string NotSentIcon = "<path d=\"M-618-1464H782v3600H-618zM0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.5 2 2 6.5 2 12s4.5 10 10 10 10-4.5 10-10S17.5 2 12 2zM4 12c0-4.4 3.6-8 8-8 1.8 0 3.5.6 4.9 1.7L5.7 16.9C4.6 15.5 4 13.8 4 12zm8 8c-1.8 0-3.5-.6-4.9-1.7L18.3 7.1C19.4 8.5 20 10.2 20 12c0 4.4-3.6 8-8 8z\"/>";

        /// <summary>
        /// Starts as an empty-result query, so anything calling it before OnInitialized gets zero
        /// rows rather than a null delegate.
        /// </summary>
        private Func<QueryObject, Task<IEnumerable<SentNotificationPart>>> queryMethod = _ => Task.FromResult<IEnumerable<SentNotificationPart>>(new List<SentNotificationPart>());
        private List<UserDisplayProperty> recipientDataDisplay;


        // --- Services / Injected ---

        [Inject] private PopupService popupService { get; set; }
        [Inject] private INotificationService notificationService { get; set; }
        [Inject] private ILocalizationService localization { get; set; }


        // --- Lifecycle ---

        protected override void OnInitialized()
        {
            base.OnInitialized();
            queryMethod = ReadNotificationPartsForSentNotification;
            // The ?. on SentNotifications keeps a missing settings section from throwing inside
            // the selector.
            recipientDataDisplay = GetUiParameter<Models.Ui.CommunicationUiSettingsModel, List<UserDisplayProperty>>(x => x.SentNotifications?.RecipientProperties);
        }


        // --- Methods ---

        private async Task<IEnumerable<SentNotificationPart>> ReadNotificationPartsForSentNotification(QueryObject query)
        {
            // The query argument is not used; every call loads all parts for the current entry id.
            return await notificationService.GetSentNotificationPartsForSentNotification(SentNotificationEntryId);
        }

        private void OpenEmailPreview(SentEmail email)
        {
            // Dialog parameters are keyed with nameof, so renaming a dialog property updates these
            // keys too; the same pattern repeats for SMS and push below.
            popupService.ShowDialog<SentEmailPreviewDialog>(null, new Dictionary<string, object>()
            {
                { nameof(SentEmailPreviewDialog.Value), email },
                { nameof(SentEmailPreviewDialog.Title), localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentEmailDialog.SentEmail) }
            });
        }

        private void OpenSmsPreview(SentSms sms)
        {
            popupService.ShowDialog<SentSmsPreviewDialog>(null, new Dictionary<string, object>()
            {
                { nameof(SentSmsPreviewDialog.Value), sms },
                { nameof(SentSmsPreviewDialog.Title), localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentSmsDialog.SentSms) }
            });
        }

        private void OpenPushPreview(SentPush push)
        {
            popupService.ShowDialog<SentPushPreviewDialog>(null, new Dictionary<string, object>()
            {
                { nameof(SentPushPreviewDialog.Value), push },
                { nameof(SentPushPreviewDialog.Title), localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentPushDialog.SentPush) }
            });
        }
    }
}
