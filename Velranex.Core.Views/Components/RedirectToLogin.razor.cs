using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Models.Language;

namespace Velranex.Core.Views.Components
{
    /// <summary>
    /// Can be used in a <see cref="Components.AuthorizeView.NotAuthorizedTemplate" /> to redirect a user to the login page
    /// </summary>
    public class RedirectToLogin : FendaRaComponentBase
    {
        #region Rendering
        /// <summary>
        /// Renders nothing
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }
        #endregion

        #region Life Cycle
        /// <inheritdoc />
        protected override void OnInitialized()
        {
            // After a manual logout the return address is left out, so the next login does not
            // send the user back to the page they left.
            if (!authentication.UserLoggedOutManually)
            {
                // The current address is made relative to the base and escaped, so its slashes and
                // query survive as a single ReturnUrl value.
                navigationManager.NavigateTo("./login?ReturnUrl=" + Uri.EscapeDataString(navigationManager.ToBaseRelativePath(navigationManager.Uri)), false, false);
            }
            else
            {
                // The two false arguments mean neither a forced full page load nor a replaced
                // history entry.
                navigationManager.NavigateTo("./login", false, false);
            }
        }
        #endregion

        #region Injectables
        /// <summary>
        /// Authentication service
        /// </summary>
        [Inject]
        private IAuthenticationService authentication { get; set; } = default!;

        /// <summary>
        /// Url navigation service
        /// </summary>
        [Inject]
        private NavigationManager navigationManager { get; set; } = default!;
        #endregion
    }
}
