/*
 * Page at the prescription-report route, behind authorization and the authorized layout. It
 * renders ReportList without parameters when the current scope allows rendering. Otherwise it
 * redirects to the index page. Its UiSettingsSelector picks the PrescriptionReports entry, the
 * same entry the report menu item uses, so the page and the menu share one settings entry.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.UI;
using Velranex.Prescription.Views.Components.Prescription;
using Velranex.Prescription.Views.Components.Report;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System.Linq.Expressions;

namespace Velranex.Prescription.Views.Pages
{
    /// <summary>
    /// Recept riportok oldala
    /// </summary>
    [Layout(typeof(AuthorizedLayout))]
    [Route(Helpers.ServiceCollectionExtensions.URL_PRESCRIPTION_REPORT)]
    [Authorize]
    public class PrescriptionReports : UiElement
    {
        /// <summary>
        /// Router service
        /// </summary>
        [Inject] private NavigationManager navigationManager { get; set; } = null!;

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
            CreateUiSettingsSelector<PrescriptionUiSettingsModel>(x => x?.PrescriptionReports);

        /// <inheritdoc/>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // If the base class rejects rendering in this scope, nothing is drawn and control
            // falls through to the redirect.
            if (RenderInCurrentScope)
            {
                // ReportList takes no attributes here, so it receives its data from its own
                // injected services.
                __builder.OpenComponent<ReportList>(0);
                __builder.CloseComponent();
                return;
            }

            // The redirect is a client-side navigation that adds a history entry, the same as on
            // the other prescription pages.
            navigationManager.NavigateTo("./index", false, false);
        }
    }
}
