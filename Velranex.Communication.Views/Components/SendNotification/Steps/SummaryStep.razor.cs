/*
 * Final step of a notification-sending flow. It takes the recipients, template and options from
 * its parent component and sends them. In the non-bulk path, Send makes one request for registered
 * users and a second for external contacts. It raises OnSuccessSend only when every request it
 * made returned a response. SendBulk instead sends a query-based request for the users matched by
 * UserFilter, skipping the listed Users, and sets isLoading for the length of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Shared;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.Language;
using Velranex.Core.Views.ViewLogic;
using Velranex.Reporting.Interfaces;
using Velranex.Reporting.Models.Bulk;
using Velranex.Reporting.Models.Reporting;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Velranex.Communication.Views.Components.SendNotification.Steps
{
    public partial class SummaryStep : UiElement
    {
        public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<Models.Ui.CommunicationUiSettingsModel>(x => x);
        
        #region Bulk

        [Parameter]
        [EditorRequired]
        public bool Bulk { get; set; }
        
        [Parameter]
        public List<Core.Models.User.UserBaseData>? Users { get; set; }
        
        [Parameter]
        public int? SubjectId { get; set; }
        
        [Parameter]
        public SpreadsheetQuery? UserFilter { get; set; }
        
        [Parameter]
        public List<EmailAddressPhoneNumberPair>? ExternalContacts { get; set; }
        
        [Inject]
        private IAdvancedQueryService queryService { get; set; } = null!;
        
        [Parameter]
        [EditorRequired]
        public NotificationTemplateModel Template { get; set; } = null!;
        
        [Parameter]
        public Dictionary<string, object>? ManualParameters { get; set; }
        
        [Parameter]
        public EventCallback OnSuccessSend { get; set; }
        
        [Inject]
        private PopupService popupService { get; set; } = null!;

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Sets the default language for external recipients to the current localization
            // culture and its flag. Send later reads this value as the preferred language.
            selectedExternalLang = new LanguageData{CultureInfo = localization.ChoseLanguage(), LanguageFlagImagePath = localization.GetLanguageFlagImagePath()};
        }
        
        [Inject]
        private INotificationService notiService { get; set; } = null!;

        #region UsageMethods
        private async Task Send()
        {
            // Returns when both lists are null or empty, so no empty request is sent. This check
            // is only in Send and does not apply to SendBulk.
            if (ExternalContacts is not {Count: > 0} && Users is not {Count: > 0})
                return;

            var isSuccessful = true;
            if (Users?.Any() == true)
            {
                var notification = new SendTemplateNotification
                {
                    RecipientIds = Users.Select(x => x.EntryId).ToList(),
                    TemplateId = Template.EntryId,
                    ManualParameters = ManualParameters,
                    SubjectId = SubjectId,
                    OverrideCommChannels = overrideCommChannels,
                    TrackingRequired = trackingRequired
                };
                var response = await notiService.SendNotificationTemplateToUsers(notification,
                    result => DefaultErrorProvider.ShowDefaultSuccessMessage(result, popupService));
                
                // A null response marks the user send as failed. The external send below still
                // runs, but OnSuccessSend is not raised.
                isSuccessful = response is not null;
            }

            if(ExternalContacts?.Any() == true)
            {
                var notification = new SendExternalTemplateNotification
                {
                    RecipientAddressData = ExternalContacts,
                    TemplateId = Template.EntryId,
                    PreferredLanguage = selectedExternalLang.CultureInfo.TwoLetterISOLanguageName,
                    ManualParameters = ManualParameters,
                    TrackingRequired = trackingRequired
                };

                var response = await notiService.SendNotificationTemplateToExternal(notification,
                    result => DefaultErrorProvider.ShowDefaultSuccessMessage(result, popupService));
                
                // Combines with the earlier result, so a failure in either request blocks the
                // success callback.
                isSuccessful = isSuccessful && response is not null;
            }

            if (isSuccessful)
                await OnSuccessSend.InvokeAsync();
        }
        
        private async Task SendBulk()
        {
            isLoading = true;
            // isLoading was already set to true above, so it has to be reset here before the early
            // return.
            if (UserFilter is null)
            {
                isLoading = false;
                return;
            }

            var notification = new SendTemplateNotificationBulk
            {
                TargetQuery = UserFilter.Target,
                UserIdColumnSelector = UserFilter.Columns,
                OmitUsers = Users?.Select(u => u.EntryId).ToList() ?? new List<int>(),
                TemplateId = Template.EntryId,
                ManualParameters = ManualParameters,
                OverrideCommChannels = overrideCommChannels,
                TrackingRequired = trackingRequired
            };

            // Passes a callback that hands the result and popup service to DefaultErrorProvider.
            // OnSuccessSend is raised only when the service returns true.
            if (await queryService.SendTemplateNotificationBulk(notification,
                result => DefaultErrorProvider.ShowDefaultSuccessMessage(result, popupService)))
                await OnSuccessSend.InvokeAsync();

            isLoading = false;
        }
        #endregion

        private int SumSendingNotification()
        {
            // Counts one message per recipient per template element, and null lists count as zero.
            // For example, 3 users and 2 external contacts with a 2-element template give (3 + 2)
            // * 2 = 10.
            return ((Users?.Count ?? 0) + (ExternalContacts?.Count ?? 0)) * Template.ContainsElements.Count;
        }
        
        #region Filter Fields
        
        private string searchString = null!;
        
        private string searchExternalString = null!;

        private bool FilterFunc(Core.Models.User.UserBaseData user)
        {
            if (string.IsNullOrEmpty(searchString))
                return true;
            // Does a case-sensitive substring match over "id name email". For example, user 42
            // named Ann with no contact produces "42 Ann ", which matches "42" but not "ann".
            return $"{user.EntryId} {user.PersonName} {user.Contact?.Email}".Contains(searchString);
        }
        
        private bool FilterExternalFunc(EmailAddressPhoneNumberPair contact)
        {
            if (string.IsNullOrEmpty(searchExternalString))
                return true;
            // Works like FilterFunc: a null email or phone joins as an empty string, and the match
            // is case-sensitive.
            return (contact.RecipientEmailAddress + " " + contact.RecipientPhoneNumber).Contains(searchExternalString);
        }
        #endregion

        #endregion

        #region Language
        [Inject]
        private ILocalizationService localization { get; set; } = null!;

        private LanguageData selectedExternalLang = new LanguageData();
        #endregion
        
        /// <summary>
        /// Goes into both the user and the bulk requests, but not into the external-contact
        /// request.
        /// </summary>
        public bool overrideCommChannels;

        /// <summary>
        /// Goes into all three request types: users, external contacts and bulk.
        /// </summary>
        private bool trackingRequired = false;
        
        private bool isLoading;
    }
}
