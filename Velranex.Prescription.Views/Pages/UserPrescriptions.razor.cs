/*
 * Page listing another user's prescriptions, behind authorization and the authorized layout. The
 * optional UserId query value is parsed into a nullable integer through the IdQueryString
 * property. The page then renders PrescriptionList with IsOwn false and that id as SelectedUserId.
 * When the base class disallows rendering in the current scope, the page redirects to the index
 * page instead. Its UiSettingsSelector picks the UserPrescriptions entry, the same one the
 * administration menu item uses.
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
    /// Felhasználói receptlista oldala
    /// </summary>
    [Layout(typeof(AuthorizedLayout))]
    [Route(Helpers.ServiceCollectionExtensions.URL_USER_PRESCRIPTION)]
    [Authorize]
    public class UserPrescriptions : UiElement
    {
        /// <summary>
        /// Kiválasztott felhasználó azonosítójának query paramétere
        /// </summary>
        public const string QUERY_SELECTED_USER_ID = "UserId";

        /// <summary>
        /// Kiválasztott felhasználó azonosítója
        /// </summary>
        private int? selectedUserId;

        /// <summary>
        ///  Router service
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

        /// <summary>
        /// Kiválasztott felhasználó azonosítója a query stringből
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery(Name = QUERY_SELECTED_USER_ID)]
        public string? IdQueryString
        {
            // The getter turns the stored id back into text, so 42 reads back as "42" and a
            // missing id reads back as null.
            get => selectedUserId.HasValue ? selectedUserId.ToString() : null;
            // A missing, empty or non-numeric query value leaves no selection. For example, "42"
            // stores 42, while "abc" or an absent UserId stores null.
            set => selectedUserId = int.TryParse(value, out var id) ? id : null;
        }

        /// <inheritdoc/>
        public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<PrescriptionUiSettingsModel>(x => x?.UserPrescriptions);

        /// <inheritdoc/>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Rendering happens only when the base class permits it in the current scope.
            // Otherwise execution continues to the redirect below.
            if (RenderInCurrentScope)
            {
                __builder.OpenComponent<PrescriptionList>(0);
                __builder.AddAttribute(1, "IsOwn", false);
                // SelectedUserId is passed as a nullable integer. It is null whenever the query
                // parameter was absent or failed to parse.
                __builder.AddAttribute(2, "SelectedUserId", selectedUserId);
                __builder.CloseComponent();
                return;
            }

            // The redirect is client-side (forceLoad false) and keeps the current page in the
            // browser history (replace false).
            navigationManager.NavigateTo("./index", false, false);
        }
    }
}
