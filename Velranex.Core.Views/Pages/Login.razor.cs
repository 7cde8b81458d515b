/*
 * Drives the anonymous login page, and on first load sends a user who already holds a valid login
 * token to the index page. On submit it checks the credentials are filled in, trims the username
 * and asks the authentication service to log in, passing its own handler for backend logic errors.
 * On success it navigates to a return URL, but only one that resolves under the application's base
 * URI, and otherwise to the index page. A reset token in the query string opens the
 * forgotten-password dialog straight away.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Application;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.Helper;
using Velranex.Core.Views.ViewLogic;
using Velranex.Core.Views.Components.Profile;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Velranex.Core.Views.Components.General.ForgottenPassword;
using Velranex.Core.Views.Layouts;

namespace Velranex.Core.Views.Pages;

[AllowAnonymous]
[Layout(typeof(PublicLayout))]
[Route("/login")]
public partial class Login : FendaRaComponentBase
{
    /// <summary>
    /// Compared with the DOM key code, so only a key reporting exactly this code starts a login.
    /// </summary>
    private const string ENTER_KEY = "Enter";

    /// <summary>
    /// Set for the whole of a login attempt so that Enter presses arriving meanwhile start no
    /// second attempt.
    /// </summary>
    private bool isLoading;
    private bool rememberMe;

    [Parameter]
    [SupplyParameterFromQuery]
    public string? ResetToken { get; set; }

    [Parameter]
    [SupplyParameterFromQuery]
    public string? ReturnUrl { get; set; }

    [Inject]
    NavigationManager navigationManager { get; set; }

    [Inject]
    IDialogService dialogService { get; set; }

    [Inject]
    PopupService popupService { get; set; }

    [Inject]
    ILocalizationService localization { get; set; }

    [Inject]
    IUserService userService { get; set; }

    [Inject]
    IAuthenticationService authentication { get; set; }

    [CascadingParameter]

    public ApplicationData ApplicationData { get; set; }

    string Username { get; set; }

    string Password { get; set; }

    protected async override Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // The token check runs first, but the reset-token check below still runs even after a
        // redirect has been requested.
        var user = await authentication.GetLoginToken();

        if (user != null && user.IsValid())
        {
            navigationManager.NavigateTo("Index".ToLower(), false, replace: false);
        }

        if (!String.IsNullOrEmpty(ResetToken))
        {
            OpenForgottenPassword();
        }
    }

    async public Task LoginWithEnter(KeyboardEventArgs e)
    {

        // Ignored unless a login is idle, so holding or repeating Enter during an attempt does
        // nothing.
        if (e.Code == ENTER_KEY)
        {
            if (!isLoading)
            {
                await LoginMethod();
            }
        }
    }

    async public Task LoginMethod()
    {
        isLoading = true;

        // Checked before trimming, and cleared on this early return so that later attempts are not
        // blocked.
        if (String.IsNullOrEmpty(Username) || String.IsNullOrEmpty(Password))
        {
            await popupService.ShowMessageDialog(new Models.General.Popup.PopupSettings() { Title = localization.GetString<Models.Language.CoreLanguageModel>(x => x.General.Warning), Message = localization.GetString<Models.Language.CoreLanguageModel>(x => x.Pages.Login.EnterUsernamePassword), Type = Models.General.Popup.DialogType.Show, CancelButtonText = localization.GetString<Models.Language.CoreLanguageModel>(x => x.General.Cancel) });
            isLoading = false;
            return;
        }

        // Written back to the property, so the trimmed name is also what the password-change
        // dialog receives.
        Username = Username.Trim();
        var user = await authentication.Login(Username, Password, rememberMe: rememberMe, responseHasLogicErrorCallback: LoginHasLogicError);

        if (user != null)
        { 
            // A null user means failure, and any message for it is left to the error callback.
            navigationManager.NavigateTo(GetLocalReturnUrl() ?? "Index".ToLower(), false, replace: false);
        }

        isLoading = false;
    }

    private async Task LoginHasLogicError(Models.General.BackendResult response)
    {
        // Wrong credentials come either as their own result type or as a generic error carrying
        // the key CredentialsWrong, and both show the same warning. Each branch checks that the
        // key exists before reading it.
        if (response.Type == ApiResultType.InvalidLogin || (response.Type == ApiResultType.Error && response.Parameters.ContainsKey(ApiResultParameter.ErrorMessageKey) && response.Parameters[ApiResultParameter.ErrorMessageKey] is string errorKey && errorKey == "CredentialsWrong"))
        {
            await popupService.ShowMessageDialog(new Models.General.Popup.PopupSettings()
            {
                Title = localization.GetString<Models.Language.CoreLanguageModel>(x => x.General.Warning),
                Message = localization.GetString<Models.Language.CoreLanguageModel>(x => x.Pages.Login.ErrorLogin),
                Type = Models.General.Popup.DialogType.ShowWarning,
                CancelButtonText = localization.GetString<Models.Language.CoreLanguageModel>(x => x.General.Cancel)
            });
        }
        else if (response.Type == ApiResultType.Error && response.Parameters.ContainsKey(ApiResultParameter.ErrorMessageKey) && response.Parameters[ApiResultParameter.ErrorMessageKey] is string errorMessage &&
          (errorMessage == "UserDisabled" || errorMessage == "NoLoginFlag"))
        {
            popupService.ShowToast<Models.Language.CoreLanguageModel>(Models.General.Popup.ToastType.Error, x => x.Pages.Login.ErrorLoginUserInactive);
        }
        else if (response.Type == ApiResultType.Error && response.Parameters.ContainsKey(ApiResultParameter.ErrorMessageKey) && response.Parameters[ApiResultParameter.ErrorMessageKey] is string errorCode && errorCode == "MustChangePassword")
        {
            // Opens the change-password dialog prefilled with the trimmed username, or an empty
            // string if none was entered.
            await popupService.ShowDialog<PasswordChange>(null, new Dictionary<string, object>() { { "UserName", Username ?? String.Empty } });
        }
        else
        {
            // Any other result type or error key falls back to the shared default message.
            await DefaultErrorProvider.ShowDefaultLogicErrorMessage(response, popupService, localization);
        }
    }

    private string? GetLocalReturnUrl()
    {
        if (ReturnUrl == null)
        {
            return null;
        }

        var baseUri = navigationManager.BaseUri;

        // The ReturnUrl is resolved against the base URI. With a base ending in /app/, the value
        // orders/5 resolves to a URL under that base and is returned. An absolute URL on another
        // host does not begin with the base, so null is returned.
        if (Uri.TryCreate(new Uri(baseUri), ReturnUrl, out var target)
            && target.AbsoluteUri.StartsWith(baseUri, StringComparison.OrdinalIgnoreCase))
        {
            return target.AbsoluteUri;
        }

        return null;
    }

    private void NavigateToRegistration()
    {
        navigationManager.NavigateTo("Registration".ToLower(), false, replace: false);
    }

    private void OpenForgottenPassword()
    {
        // Hands the query-string token to the dialog under the parameter name ResetToken.
        popupService.ShowDialog<ForgottenPasswordDialog>(null, new Dictionary<string, object>() { { "ResetToken", ResetToken ?? null } });
    }
}
