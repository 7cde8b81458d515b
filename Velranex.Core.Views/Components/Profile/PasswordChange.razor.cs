/*
 * Builds the validator from the "Validators" configuration section at initialization. Save
 * validates the bound MudForm, then asks the user service to change the password for Username. The
 * dialog closes with Ok(true) only when the service reports success, while Cancel closes it with
 * no result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using MudBlazor;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Validators.User.ChangePassword;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Core.Views.Components.Profile
{
    /// <summary>
    /// Dialog that changes the password of the named user: the old password and the new one
    /// twice, checked by PasswordChangeValidator.
    /// </summary>
    public partial class PasswordChange
    {
        private const string CONFIG_VALIDATORS_SECTION_NAME = "Validators";

        private readonly Models.User.PasswordChange model = new();
        private MudForm form;
        private PasswordChangeValidator validator;

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        [Parameter] public string Username { get; set; }

        [Inject] private ILocalizationService localization { get; set; }

        [Inject] private IUserService userService { get; set; }

        [Inject] private PopupService popupService { get; set; }

        [Inject] private IConfiguration config { get; set; }

        protected override void OnInitialized()
        {
            // Created here because injected services and configuration are set only by the time
            // initialization runs, not in field initializers.
            validator = new PasswordChangeValidator(localization, config.GetSection(CONFIG_VALIDATORS_SECTION_NAME).Get<ValidatorsSettings>());
        }

        private async Task Save()
        {
            // Validate must finish before IsValid is read, so that IsValid reflects the current
            // input.
            await form.Validate();
            if (!form.IsValid)
                return;

            // A false result leaves the dialog open so the user can correct and retry; the success
            // message comes from the callback.
            if (await userService.ChangePassword(Username, model, onSuccess: r => DefaultErrorProvider.ShowDefaultEditSuccessMessage(r, popupService)))
                MudDialog.Close(DialogResult.Ok(true));
        }

        private void Cancel() => MudDialog.Cancel();
    }
}
