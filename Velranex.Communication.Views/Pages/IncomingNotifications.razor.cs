/*
 * Shows the incoming notification list to signed-in users inside the authorized layout, and sends
 * them to the index page when the current scope may not render it. Its UI settings come from the
 * IncomingNotifications part of the communication settings.
 */
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Models.UI;
using Velranex.Communication.Views.Components.IncomingNotification;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Velranex.Communication.Models.Ui;

namespace Velranex.Communication.Views.Pages
{
    [Route("/incoming-notification")]
    [Authorize]
    [Layout(typeof(AuthorizedLayout))]
    public class IncomingNotifications : UiElement
    {

        [Inject]
        private NavigationManager navigationManager { get; set; }

        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector
        {
            get => CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.IncomingNotifications);
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // RenderInCurrentScope comes from the base element. When it is false, nothing is
            // rendered and the user is sent to ./index without a full page reload.
            if (RenderInCurrentScope)
            {
                __builder.OpenComponent<IncomingNotificationList>(0);
                __builder.CloseComponent();
            }
            else
            {
                navigationManager.NavigateTo("./index", false, false);
            }
        }
    }
}
