/*
 * Hosts the profile form in a MudBlazor dialog that can be left only through its own actions, and
 * saves both the edited profile and the notification preferences. Save validates the form first,
 * then sends the profile update, then the preferences, in that order. The dialog closes only when
 * the preferences call reports success. Invalid input shows an error toast and nothing is sent.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile.Dialogs
{
    public partial class ProfileFormDialog
    {
        [CascadingParameter] 
        MudDialogInstance MudDialog {get;set;}
        
        [Parameter]
        public UserProfile UserProfile { get; set; }

        [Parameter]
        public NotificationSettings NotificationPreferences { get; set; }

        [Parameter] public bool ReadOnly { get; set; } = false;
        
        private ProfileForm profileForm;
        private bool isLoading;
        
        protected override void OnInitialized()
        {
            // Options change only when a dialog instance is cascaded; with the close button,
            // backdrop click and Escape all disabled, Cancel and a successful Save are the ways
            // out. SetOptions applies the edited options.
            if (MudDialog != null )
            {
                MudDialog.Options.Position = DialogPosition.TopCenter;
                MudDialog.Options.CloseButton = false;
                MudDialog.Options.BackdropClick = false;
                MudDialog.Options.MaxWidth = MaxWidth.Large;
                MudDialog.Options.CloseOnEscapeKey = false;
                MudDialog.SetOptions( MudDialog.Options );
            }
        }
        /// <summary>
        /// Null-conditional, so it does nothing when the component is not hosted in a dialog.
        /// </summary>
        void Cancel() => MudDialog?.Cancel();

        async Task Save()
        {
            var localValidation = await profileForm.Validate();
            
            if(localValidation)
            {
                this.isLoading = true;
                // The parameter is replaced with the form's data, so the EntryId used by both
                // service calls comes from that data.
                this.UserProfile = profileForm.GetUserProfileData();

                // The callback hands the update response to the default handler, which shows the
                // edit success message.
                await userService.UpdateUserProfile(UserProfile.EntryId , null, UserProfile, response =>
                {
                    return DefaultErrorProvider.ShowDefaultEditSuccessMessage(response, popupService);
                });
                
                bool preferencesUpdated = await userService.SetNotificationPreferences(UserProfile.EntryId, NotificationPreferences);
                
                this.isLoading = false;

                // When the preferences call returns false, the dialog stays open with the entered
                // data, even though the profile update has already been sent.
                if (preferencesUpdated)
                {
                    MudDialog?.Close();
                }
            }
            else
            {
                // The toast text comes from the localized general validation message rather than
                // from the form's own errors.
                ToastSettings errorToastSettings = new ToastSettings
                {
                    Type = ToastType.Error,
                    Message = localization.GetString<CoreLanguageModel>(x => x.General.FormValidationErrorMessage)
                };

                popupService.ShowToast(errorToastSettings);
            }
        }
    }
}
