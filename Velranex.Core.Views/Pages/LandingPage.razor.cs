/*
 * Serves the anonymous root route. It renders nothing and, while initializing, redirects to the
 * address stored under the Frontend section's LandingPage key in the injected configuration.
 */
using Velranex.Core.Implementations.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;


namespace Velranex.Core.Views.Pages
{
    [AllowAnonymous]
    [Route("/")]
    [Layout(typeof(Layouts.PublicLayout))]
    public partial class LandingPage : ComponentBase
    {
        private const string CONFIG_FRONTEND = "Frontend";
        private const string CONFIG_LANDINGPAGE = "LandingPage";

        #region Properties

        [Inject]
        private FendaRaConfiguration config { get; set; }

        [Inject]
        private NavigationManager navManager { get; set; }

        #endregion

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {

        }
        protected override void OnInitialized()
        {

            // The section and key names come from the two constants above, so moving the setting
            // means changing them.
            navManager.NavigateTo(config.Configuration.GetSection(CONFIG_FRONTEND).GetValue<string>(CONFIG_LANDINGPAGE));

        }
    }
}
