/*
 * Layout for signed-in pages that, on initialization, picks the UI scope, sets the language, loads
 * the logged-in user's profile, name, picture and language preference, and builds a role-filtered
 * list of user guides and the frontend environment name from configuration. Scope changes go
 * through OnScopeChanged, which stores the scope in the UI service and raises ScopeChanged on the
 * cascaded EventManager. After the first render it raises UserLoggedIn. Dispose clears the stored
 * scope, and other components can push a new profile name or picture, or request a re-render,
 * through the internal and public methods.
 */
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Application;
using Velranex.Core.Views.Components;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.Components.Language;
using Velranex.Core.Views.Components.Menu;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;

using MudBlazor;

using System.Net.Http.Headers;

using Syncfusion.Blazor.Popups;

namespace Velranex.Core.Views.Layouts;

public partial class AuthorizedLayout : LayoutComponentBase, IDisposable
{
    [CascadingParameter]
    public ApplicationData ApplicationData { get; set; } = default!;

    [CascadingParameter]
    private EventManager EventManager { get; set; } = default!;

    [Inject]
    private NavigationManager navigation { get; set; } = default!;

    [Inject]
    private IUiService uiService { get; set; } = default!;

    [Inject]
    private IConfiguration config { get; set; } = default!;

    [Inject]
    private IAuthenticationService authentication { get; set; } = default!;

    [Inject]
    private IUserService userService { get; set; } = default!;

    [Inject]
    private IJavaScriptService jsService { get; set; } = default!;

    [Inject]
    private ILocalizationService localization { get; set; } = default!;

    [Inject]
    private AuthenticationStateProvider authStateProvider { get; set; } = default!;

    public LayoutPopupDialog? DialogData { get; set; }

    /// <summary>
    /// Only a GroupUnit scope with a name shows that name, localized; any other case shows the
    /// localized "not selected" text.
    /// </summary>
    private string GetScopeText(ScopeSummary scope)
    {
        if (scope.ScopeType == UIScopeType.GroupUnit && scope.ScopeName is not null)
            return localization.GetString(scope.ScopeName);
        return localization.GetString<Core.Models.Language.CoreLanguageModel>(x => x.General.NotSelected);
    }

    /// <summary>
    /// Lets the popup dialog be resized from every direction.
    /// </summary>
    private Syncfusion.Blazor.Popups.ResizeDirection[] dialogResizeDirections { get; set; } = new Syncfusion.Blazor.Popups.ResizeDirection[]{ Syncfusion.Blazor.Popups.ResizeDirection.All};

    private string MainProfileName { get; set; } = string.Empty;

    private string environment = string.Empty;

    private bool drawerOpenStart = true;
    private bool drawerOpenEnd = false;

    /// <summary>
    /// Id of the image element whose picture SetProfilePicture replaces through the JavaScript
    /// service.
    /// </summary>
    private const string PROFILE_PICTURE_ELEMENT_ID = "main-profile-picture-img";
    private const string defaultImagePath = "Images/default_profile_pic.png";

    /// <summary>
    /// Keyed by guide path, with the localized role text as value; it stays empty unless
    /// documentation settings and the user's data are both loaded.
    /// </summary>
    private Dictionary<string, string> userGuidesPath = new Dictionary<string, string>();
    private const string CONFIG_DOCUMENTATION_SECTION_NAME = "Documentation";
    private const string CONFIG_FRONTEND = "Frontend";
    private const string CONFIG_FRONTEND_ENVIRONMENT = "Environment";

    private const string DEVELOPMENT = "Development";
    private const string STAGING = "Staging";
    private const string PRODUCTION = "Production";

    private List<ScopeSummary> avaliableScopes = new List<ScopeSummary>();
    private ScopeSummary CurrentSelectedScope = new ScopeSummary();
    /// <summary>
    /// Holds NotSelected until OnInitializedAsync loads the real scope types.
    /// </summary>
    private List<UIScopeType> avaliableScopeTypes = new List<UIScopeType> { UIScopeType.NotSelected };
    private LanguageData CurrentLanguage = new LanguageData();

    private Header headerComponent;
    private Core.Models.User.UserBaseData ownUser;

    private bool isVisibleLanguageSelector { get; set; }

    private bool uiSettingsIsLoaded { get; set; }

    /// <summary>
    /// The scope is saved in the UI service before ScopeChanged is raised, so handlers that read it
    /// from the service see the new value.
    /// </summary>
    private async Task OnScopeChanged(ScopeSummary selectedScope)
    {
        CurrentSelectedScope = selectedScope;
        await uiService.SetCurrentScope(CurrentSelectedScope);
        await EventManager.RaiseEvent(EventType.ScopeChanged);
        // Set only after the scope has been stored and announced; Dispose resets it.
        uiSettingsIsLoaded = true;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // firstRender is true once per component instance, so UserLoggedIn is raised once per
        // layout instance, after initialization has run.
        if (firstRender)
            await EventManager.RaiseEvent(EventType.UserLoggedIn);
    }

    protected override async Task OnInitializedAsync()
    {
        //Select available Scope
        avaliableScopeTypes = await uiService.GetAvailableScopeTypes() ?? new() { UIScopeType.NotSelected };
        // A list holding only NotSelected, or a null result, means no scope choice is offered, so
        // the Client scope is used directly.
        if (avaliableScopeTypes.Count == 1 && avaliableScopeTypes[0] == UIScopeType.NotSelected)
            await OnScopeChanged(new ScopeSummary { ScopeType = UIScopeType.Client });
        else
        {
            avaliableScopes = (await uiService.GetAvailableScopes()) ?? new() { new ScopeSummary() };
            // The initial scope is the entry whose type is NotSelected; if none exists,
            // initialization stops with an exception. A null scope list is first replaced by one
            // default ScopeSummary, which then goes through the same search.
            await OnScopeChanged(avaliableScopes.FirstOrDefault(sc => sc.ScopeType == UIScopeType.NotSelected) ?? throw new ApplicationException("No available scope was found for this user role. Check UI settings!"));
        }

        //Language Stuff
        SetLanguage(localization.ChoseLanguage());

        //Data from Token
        await SetLoggedUserData(); //Sets MainProfileName and Roles

        //Documentation Settings
        DocumentationSettings? settings = config.GetSection(CONFIG_DOCUMENTATION_SECTION_NAME).Get<DocumentationSettings>();
        if (settings?.UserGuides is not null && ownUser is not null)
        {
            // Only guides whose role key matches one of the user's roles are kept. The result is
            // keyed by the guide path, so two matching roles that map to the same path yield a
            // single entry that uses the first matching role's text.
            this.userGuidesPath = settings.UserGuides.Join(                                                //Outer sequence
                                                           ownUser.Roles,                                  //Inner sequence ({Key = "R_Developer", Value = *LocalizedString*})
                                                           g => g.Key,                                     //"R_Developer"
                                                           r => r.Key,                                     //"R_Developer"
                                                           (g, r) => new KeyValuePair<string, Core.Shared.General.LocalizedString>(g.Value, r.Value) //Result: (g.Value = "/userGuides/customerAdministration.html" ,r.value = LocalizedString )
                                                          ).GroupBy(x => x.Key).ToDictionary(x => x.Key, x => localization.GetString(x.First().Value));
        }

        //Environment Settings
        FrontendSettings? frontendSettings = config.GetSection(CONFIG_FRONTEND).Get<FrontendSettings>();
        // When the setting is missing or empty, environment keeps its empty default.
        if (!string.IsNullOrEmpty(frontendSettings?.Environment))
            environment = frontendSettings.Environment;
    }

    /// <summary>
    /// Stores the result in ownUser, which the user-guide filter in OnInitializedAsync depends on.
    /// </summary>
    private async Task GetUserBaseData(int entryId)
        => ownUser = await userService.GetUserBaseDataById(entryId);

    private async Task SetLoggedUserData() //Sets MainProfileName and Roles
    {
        Core.Models.Authentication.LoginToken? loginToken = await authentication.GetLoginToken();
        // With no token or an invalid one nothing is loaded: the name stays empty, ownUser stays
        // null and no guides are built.
        if (loginToken is not null && loginToken.IsValid())
        {
            Core.Models.User.Profile.UserProfile? profile = await userService.GetUserProfile();
            // ownUser is loaded only when a profile exists, yet the name and picture below still
            // run with null-safe access.
            if (profile is not null)
                await GetUserBaseData(profile.EntryId);

            MainProfileName = profile?.PersonalProfile?.Name ?? string.Empty;
            // A null picture id, including when there is no profile, makes SetProfilePicture fall
            // back to the default picture.
            await SetProfilePicture(profile?.PersonalProfile?.ProfilePictureId);

            Core.Models.User.Preferences.UserPreferences? prefferences = await userService.GetOwnUserPreferences();
            if (prefferences?.PreferredLanguage is not null)
            {
                localization.SetUserLanguage(prefferences.PreferredLanguage);
                // Overrides the language set earlier in OnInitializedAsync with the user's saved
                // preference, then tells listeners it changed.
                SetLanguage(localization.ChoseLanguage());
                await EventManager.RaiseEvent(EventType.LanguageChanged);
            }
        }
    }

    internal async Task SetProfilePicture(int? profilePictureId)
    {
        byte[] imageBytes;
        string imageType;
        // A supplied id loads that picture; otherwise the service's default picture is used.
        if (profilePictureId is not null)
            (imageBytes, imageType) = await userService.GetProfilePicture((int)profilePictureId);
        else
            (imageBytes, imageType) = await userService.GetDefaultProfilePicture();

        // The bytes are wrapped in a stream so the JavaScript service can set them as the image
        // source with their content type.
        Stream stream = new MemoryStream(imageBytes);
        await jsService.SetImageFromStream(PROFILE_PICTURE_ELEMENT_ID, stream, imageType);
    }

    internal void SetProfileName(string name)
    {
        MainProfileName = name;
        // Triggers a re-render so the new name shows at once.
        ViewChanged();
    }

    private async Task SelectedLanguageChanged(LanguageData ld)
    {
        CurrentLanguage = ld;
        // Applies the culture locally before storing only its two-letter code, for example "de",
        // as the user's saved preference.
        localization.SetUserLanguage(ld.CultureInfo);
        await userService.SetOwnLanguagePreferences(ld.CultureInfo.TwoLetterISOLanguageName);
        await EventManager.RaiseEvent(EventType.LanguageChanged);
    }

    /// <summary>
    /// Only updates the displayed language and its flag image; unlike SelectedLanguageChanged it
    /// neither stores a preference nor raises an event.
    /// </summary>
    internal void SetLanguage(System.Globalization.CultureInfo languageCultureInfo)
        => CurrentLanguage = new LanguageData()
        {
            CultureInfo = languageCultureInfo,
            LanguageFlagImagePath = localization.GetLanguageFlagImagePath(languageCultureInfo)
        };

    public void Dispose()
    {
        // Removes the scope this layout stored in the UI service.
        uiService.ClearCurrentScope();
        uiSettingsIsLoaded = false;
    }

    /// <summary>
    /// Public entry point that lets other components ask this layout to re-render.
    /// </summary>
    public void ViewChanged()
        => StateHasChanged();
}
