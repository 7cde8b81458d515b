/*
 * Lists users from the cascaded UserRegistrationService and keeps that list current. The list
 * loads at init and reloads each time the selected-users stream publishes. A tenant error of type
 * "selectUsers" shows a warning, but only while the list holds users. ResetModal clears the shared
 * user detail model and then requests a re-render.
 */
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using MudBlazor;
using Velranex.Core.Views.Components.Base;
using System.Collections.Generic;
using System.Linq;


namespace Velranex.Core.Views.Components.CommonWizzardStep.CustomUserList;
public partial class CustomUserList : UiElement
{
    [CascadingParameter] public UserRegistrationService? UserService { get; set; }

    List<UserViewModel>? Users = new List<UserViewModel>();

    /// <summary>
    /// On Init
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // If no service is cascaded, Users becomes null rather than an empty list, and the later
        // Count check then treats it as holding no users.
        Users = UserService?.GetAllUsuarios();

        await UserRegistrationDataService.TenantHasError.SubscribeAsync(v =>
        {
            if (v.Type == "selectUsers" && Users?.Count() > 0)
                _ALERTService.ShowNotification(v.Message, "", NotificationTypes.Warning);
        });

        await SelectedUsernames.SelectedUsers.SubscribeAsync(v =>
        {
            Users = UserService?.GetAllUsuarios();
        });
    }


    protected async Task ResetModal()
    {
        // Nota: A ordem das instruções é muito importante. Não mudar, 

        UserDetailModalState.UserModel = new LogOnUserModel();


        await InvokeAsync(StateHasChanged);

        base.StateHasChanged();
    }
}
