/*
 * Renders nothing and, once it initializes, navigates client-side without a full reload to the
 * login page, resolved against the app's base URI.
 */
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Components.General
{
    public class RedirectToLogin : ComponentBase
    {
        [Inject]
        private NavigationManager _nav { get; set; } = null!;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            _nav.NavigateTo("./login", false);
        }
    }
}
