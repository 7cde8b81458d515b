/*
 * Serves the /profile route for authorized users. On initialization it loads a user profile and
 * notification preferences from the user service. It then cascades both, under fixed names, around
 * an editable ProfileForm marked as the own profile. When RenderInCurrentScope is false, it
 * navigates to ./index instead of rendering.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.Profile;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Velranex.Core.Views.Pages
{
    [Authorize]
    [Layout(typeof(AuthorizedLayout))]
    [Route("/profile")]
    public class Profile : UiElement
    {
        [Inject]
        private PopupService popupService {  get; set; }

        [Inject]
        private IUserService userService { get; set; }

        [Inject]
        private NavigationManager navigationManager { get; set; }

        [Inject]
        private ILocalizationService localization { get; set; }

        /// <summary>
        /// Starts as an empty instance, so the cascade has a non-null value for any render that
        /// runs before GetUserData assigns the loaded profile.
        /// </summary>
        public UserProfile UserProfile { get; set; } = new UserProfile();
        public override Func<IReadOnlyDictionary<string, Models.UI.UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<Models.UI.CoreUiSettingsModel>(x => x?.Users?.OwnProfile);
        /// <summary>
        /// Stays null until GetUserData runs, and remains null when the preferences lookup returns
        /// nothing.
        /// </summary>
        public NotificationSettings NotificationPreferences { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning after navigating leaves the render tree empty, so no profile markup is
            // produced for this scope.
            if (!RenderInCurrentScope)
            {
                navigationManager.NavigateTo("./index", false, false);
                return;
            }

            // Sequence numbers 0 to 10 are fixed per source position, which Blazor's diffing
            // relies on. The Name attributes let descendants bind these values by name rather than
            // only by type.
            builder.OpenComponent<CascadingValue<UserProfile>>(0);
            builder.AddAttribute(1, "Name", "UserProfile");
            builder.AddAttribute(2, "Value", UserProfile);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(profileBuilder =>
            {
                profileBuilder.OpenComponent<CascadingValue<NotificationSettings>>(4);
                profileBuilder.AddAttribute(5, "Name", "NotificationPreferences");
                profileBuilder.AddAttribute(6, "Value", NotificationPreferences);
                profileBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(formBuilder =>
                {
                    formBuilder.OpenComponent<ProfileForm>(8);
                    formBuilder.AddAttribute(9, "IsOwnProfile", true);
                    formBuilder.AddAttribute(10, "ReadOnly", false);
                    formBuilder.CloseComponent();
                }));
                profileBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Base initialization finishes before the data load. The page renders again when this task
        /// completes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await GetUserData();
        }

        public async Task GetUserData()
        {
            // All four lookup arguments are passed as null, and whatever the service returns
            // replaces the placeholder instance.
            UserProfile = await userService.GetUserProfile(null, null, null, null);
            var preferences = await userService.GetOwnUserPreferences(null, null, null, null);
            // The null-conditional access turns a missing preferences result into null
            // NotificationPreferences instead of throwing.
            NotificationPreferences = preferences?.NotificationPreferences;
        }
    }
}
