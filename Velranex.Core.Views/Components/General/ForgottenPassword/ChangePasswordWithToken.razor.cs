/*
 * Sets a new password using a reset token. The Token parameter is copied into the request just
 * before it goes out through the API service, and the result is shown as a normal or an error
 * notification. Two flags toggle the visibility of the two password fields, and GoLogin navigates
 * to /Login.
 */
using AutoMapper;
using Velranex.Core.Helpers;
using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using SmartFormat;
using SmartFormat.Core.Extensions;
using SmartFormat.Core.Settings;
using System;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace Velranex.Core.Views.Components.General.ForgottenPassword
{
    public partial class ChangePasswordWithToken
    {
        #region Parameters
        [Parameter] public string? Token { get; set; }
        #endregion

        #region Private members
        private ChangePasswordWithTokenByUserRequest _changePasswordWithTokenByUserRequest = new ChangePasswordWithTokenByUserRequest();
        private bool _showNewPassword;
        private bool _showNewPassword2;

        private async Task ForgottenPasswordSave()
        {
            try
            {
                // Copying at save time means the Token value current at the click is sent.
                _changePasswordWithTokenByUserRequest.Token = Token;

                await _apiService.InvokeApiAsync(x => x.AuthService.ChangePasswordWithTokenByUserAsync(_changePasswordWithTokenByUserRequest));

                StateHasChanged();
                // The success notice has no title and only the localized SAVE_ACTION text.
                await _COREALERTNotificationManagerLRService.ShowNotification(string.Empty, _localization.GetString("SAVE_ACTION"), NotificationTypes.Normal);
            }
            catch (Exception ex)
            {
                // Any failure, including a failed API call, is shown with this component's type
                // name as the title and the exception message as the text.
                await _COREALERTNotificationManagerLRService.ShowNotification(GetType().Name, ex.Message, NotificationTypes.Error);
            }
        }

        private void GoLogin()
        {
            _navMgr.NavigateTo($"/Login");
        }

        private void NewPasswordVisibility()
        {
            _showNewPassword = !_showNewPassword;
        }

        private void NewPasswordVisibility2()
        {
            _showNewPassword2 = !_showNewPassword2;
        }
        #endregion
    }
}
