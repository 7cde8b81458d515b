/*
 * Asks the user service to start a password change for the entered username, and shows a success
 * popup through the service's callback. When the service returns true, it raises OnSuccessRequest.
 */
using Microsoft.AspNetCore.Components;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Core.Views.Components.General.ForgottenPassword;

public partial class RequestPasswordChange {
    [Parameter]
    public EventCallback OnSuccessRequest { get; set; }
    [Inject]
    private NavigationManager navManager { get; set; }
    [Inject]
    private PopupService popupService { get; set; }
    [Inject]
    private ILocalizationService localization { get; set; }
    [Inject]
    private IUserService userService { get; set; }


    private string username;
    private bool isLoading;
    private async Task RequestPassword()
    {
        isLoading = true;
        // Surrounding whitespace is removed, so " bob " is sent as "bob".
        username = username.Trim();
        // The current page URI goes to the service along with the username. OnSuccessRequest is
        // raised only when the call returns true.
        if (await userService.RequestChangeUserPassword(username, navManager.Uri,
            async (result) => await DefaultErrorProvider.ShowDefaultSuccessMessage<CoreLanguageModel>(x => x.Dialogs.ForgottenPassword.SuccessRequestDescription, result, popupService)))
            await OnSuccessRequest.InvokeAsync();
        isLoading = false;
    }

    private void GoNext()
    {
        // Raises the same event as a successful request, without calling the service.
        OnSuccessRequest.InvokeAsync();
    }
}
