/*
 * Page at the own-prescriptions route, behind authorization and the authorized layout. When
 * rendering is allowed in the current scope, it shows PrescriptionList with IsOwn set to true.
 * Otherwise it redirects to the index page. Its UiSettingsSelector picks the OwnPrescriptions
 * entry of the module's UI settings, the same entry used by the matching menu item.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.UI;
using Velranex.Prescription.Views.Components.Prescription;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System.Linq.Expressions;

namespace Velranex.Prescription.Views.Pages
{
    /// <summary>
    /// Saját receptlista oldala
    /// </summary>
    [Layout(typeof(AuthorizedLayout))]
    [Route(Helpers.ServiceCollectionExtensions.URL_OWN_PRESCRIPTION)]
    [Authorize]
    public class OwnPrescriptions : UiElement
    {
        /// <summary>
        /// Router service
        /// </summary>
        [Inject] private NavigationManager navigationManager { get; set; } = null!;

        /// <summary>
        /// UserService
        /// </summary>
        [Inject] private IUserService userService { get; set; } = null!;

        /// <summary>
        /// Nyelvi szolgáltatás
        /// </summary>
        [Inject] private ILocalizationService localizationService { get; set; } = null!;

        /// <summary>
        /// Popup szolgáltatás
        /// </summary>
        [Inject] private PopupService popupService { get; set; } = null!;

        /// <summary>
        /// Nyelvi szolgáltatás
        /// </summary>
        [Inject] private ILocalizationService localization { get; set; } = null!;

        /// <inheritdoc/>
        public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<PrescriptionUiSettingsModel>(x => x?.OwnPrescriptions);

        /// <inheritdoc/>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // When the base class reports that the page may not render in the current scope,
            // nothing is emitted and the user is redirected instead.
            if (RenderInCurrentScope)
            {
                __builder.OpenComponent<PrescriptionList>(0);
                // The sequence numbers 0 and 1 identify render frames across renders and must stay
                // constant for diffing to work. IsOwn true is the only difference from the
                // user-prescriptions page.
                __builder.AddAttribute(1, "IsOwn", true);
                __builder.CloseComponent();
                return;
            }

            // forceLoad false keeps navigation client-side, and replace false adds a history entry
            // rather than replacing the current one.
            navigationManager.NavigateTo("./index", false, false);
        }
    }
}
