/*
 * Wires the core module into a Blazor application in two phases. AddFendaRa, run while services
 * are being registered, records the module descriptor and registers HTTP, storage and domain
 * services. It also configures Newtonsoft.Json, AutoMapper, MudBlazor snackbars and SmartFormat,
 * registers the language and UI settings models in static registries, and adds a menu provider to
 * NavMenu. UseFendaRa, awaited once the provider is built, reads the browser language through
 * JavaScript and initialises the localization service with it. Much of the first phase writes to
 * static state outside the container, so its effects do not belong to any single service provider.
 */
using Append.Blazor.Printing;
using AutoMapper;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Implementations.Plugin;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Interfaces;
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Menu;
using Velranex.Core.Views.Helpers.Menu;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SmartFormat;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Velranex.Core.Views.Helpers
{
    /// <summary>
    /// Entry points that register and start the core module. AddFendaRa runs at service
    /// registration time and UseFendaRa after the service provider is built. Several steps here
    /// change process-wide static state, so calling AddFendaRa twice would register the module and
    /// the menus twice.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        // Release version system-wide. Backend and clients use same argument for checking releases if desired.
        public const string RELASE_VERSION = "3.0.6";

        /// <summary>
        /// Route paths for the core pages. The menu entries below set their Href values from
        /// literal './' relative paths, not from these constants, so renaming a route means
        /// changing both places.
        /// </summary>
        public const string URL_USER_SEARCH_QUERY = "/users?search=";
        public const string URL_USERS = "/users";
        public const string URL_USER_RELATIONSHIP = "/userrelationship";
        public const string URL_USER_RELATIONSHIP_TYPE = "/userrelationshiptype";
        public const string URL_BASES = "/bases";
        public const string URL_EESZT_RSS = "/eesztrss";
        public const string URL_ESZIG_DIRECT = "/eSzigRedirect";
        public const string URL_IMPRESSUM = "/impressum";
        public const string URL_INDEX = "/index";
        public const string URL_EVENT_LOG = "/eventlog";

        /// <summary>
        /// Shared keys that tie menu items to their groups: a group takes one as its Identifier and
        /// its children take the same value as GroupId. MenuGroup equality and hashing compare only
        /// that Identifier.
        /// </summary>
        private const string RELATIONSHIP_MENU_GROUP = "relationship";
        private const string LOGS_MENU_GROUP = "logs";

        /// <summary>
        /// Section and key, read as Backend:BaseUrl from the configuration carried in
        /// FendaRaConfiguration. The value is read inside the HttpClient factory, so a missing or
        /// malformed value surfaces only when a scoped HttpClient is first resolved, where new Uri
        /// rejects it, and not during registration.
        /// </summary>
        private const string CONFIG_BACKEND_SECTION = "Backend";
        private const string CONFIG_BASE_URL = "BaseUrl";

        /// <summary>
        /// Core module version passed into the descriptor registered in AddFendaRa. It is kept
        /// apart from RELASE_VERSION, which that registration does not use.
        /// </summary>
        public static int MajorVersion { get; } = 1;
        public static int MinorVersion { get; } = 1;
        public static int PatchVersion { get; } = 2;

        /// <summary>
        /// Returns the same collection for chaining. The config object is captured by the
        /// HttpClient factory and is also registered as a singleton, so both see the same instance
        /// and any later change to it.
        /// </summary>
        public static IServiceCollection AddFendaRa(this IServiceCollection services, FendaRaConfiguration config)
        {
            // Runs first and writes into the static VersionHelper dictionary keyed by Name, so a
            // second call with the same Name throws here before any service is registered.
            services.AddVelranexModule(new VelranexModuleDescriptor
            {
                Name = "Core",
                Description = "Core module",
                MajorVersion = MajorVersion, 
                MinorVersion = MinorVersion, 
                PatchVersion = PatchVersion, 
                LanguageModelTypes = new List<Type>
                {
                    typeof(CoreLanguageModel)
                },
                UiSettingsModelType = typeof(CoreUiSettingsModel)
            });


            #region Configuration models

            // Apply backend from config.
            services
                .AddAuthorizationCore()
                .AddScoped(sp => new HttpClient {BaseAddress = new Uri(config.Configuration.GetSection(CONFIG_BACKEND_SECTION).GetValue<string>(CONFIG_BASE_URL))})

                // Storage
                .AddScoped<IStorageServiceFactory, DefaultStorageServiceFactory>()
                .AddScoped<SessionStorageService>()
                .AddScoped<PopupService>()
                .AddScoped<LocalStorageService>()

                // Services.
                .AddScoped<AuthenticationStateProvider, FendaRaAuthStateProvider>()
                .AddScoped<IUserService, UserService>()
                .AddScoped<IUserRoleService, UserRoleService>()
                .AddScoped<IUserRelationshipTypeService, UserRelationshipTypeService>()
                .AddScoped<IUserRelationshipService, UserRelationshipService>()
                .AddScoped<IUserCreationPackageService, UserCreationPackageService>()
                .AddScoped<IUiService, UiService>()
                .AddScoped<IRegistrationPackageService, RegistrationPackageService>()
                .AddScoped<IPrintingService, PrintingService>()
                .AddScoped<INeakAuthenticationService, NeakAuthenticationService>()
                .AddScoped<IModelPluginContainer, ModelPluginContainer>()
                .AddScoped<ILogReaderService, LogReaderService>()
                .AddScoped<IHttpRelayService, HttpRelayService>()
                .AddScoped<IEesztAuthenticationService, EesztAuthenticationService>()
                .AddScoped<IBaseService, BaseService>()
                .AddScoped<IAuthenticationService, AuthenticationService>()
                .AddScoped<IAuthenticatedApiClientServiceV2, AuthenticatedApiClientServiceV2>()
                .AddScoped<IAttachmentService, AttachmentService>()
                .AddScoped<IApiClientServiceV2, ApiClientServiceV2>()
                .AddSingleton<IJavaScriptService, JavaScriptService>()
                .AddSingleton<IErrorService, ErrorService>()
                .AddSingleton<ILocalizationService, LocalizationService>()
                .AddSingleton<ITextTemplateService, TextTemplateService>()
                .AddSingleton(config);
            #endregion

            #region Setting up Newtonsoft.Json library
            // Configure JSON serializer.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                Converters = { new StringEnumConverter() },
                Formatting = Formatting.Indented
            };
            #endregion

            #region Configuration assemblies

            // Creating a mapper profile.
            services.AddAutoMapper(cfg =>
                    {
                        // If the profile used by Automapper gets Flatten collection, it rises an Argumentnull error. I enabled allowing null collections to fix it.
                        cfg.AllowNullCollections = true;
                    },
                    typeof(CoreMapperDefinitions));
            #endregion

            #region Configuration MudServices

            // Configuring Mud library.
            services.AddMudServices(d =>
            {
                // Snackbars appear at the top right with a close button and are cleared when the
                // user navigates away. With these timings a snackbar takes 500 ms to appear, stays
                // 10 s and takes 500 ms to fade, about 11 s in total unless it is closed earlier.
                d.SnackbarConfiguration.PositionClass = Defaults.Classes.Position.TopRight;
                d.SnackbarConfiguration.ShowCloseIcon = true;
                d.SnackbarConfiguration.SnackbarVariant = Variant.Filled;
                d.SnackbarConfiguration.ClearAfterNavigation = true;
                d.SnackbarConfiguration.VisibleStateDuration = 10000; // milliseconds
                d.SnackbarConfiguration.HideTransitionDuration = 500;
                d.SnackbarConfiguration.ShowTransitionDuration = 500;
            });

            #endregion

            #region Configuration SmartFormat

            // Register formatters. Formatters are defined in Velranex.Core implementation.
            Smart.Default.AddExtensions(
                new LocalizedStringFormatter());
            #endregion

            
            #region Register model in language and ui settings

            // These registries are static rather than container services, so they are filled once
            // per process at registration time. The language model is passed as a ready instance,
            // while the UI models are registered only by type. GlobalUiSettingsModel is added here
            // although the descriptor names only CoreUiSettingsModel.
            RegisteredLanguageModels.RegisterModel<CoreLanguageModel>(new CoreLanguageModel());
            IUiService.AddUiModel(typeof(CoreUiSettingsModel));
            IUiService.AddUiModel(typeof(GlobalUiSettingsModel));


            #endregion

            // Setting up Navigation menu.
            NavMenu.ModuleMenus.Add( _ => SetMenuElements());

            // NavMenu.ModuleMenus is static as well. Each call to AddFendaRa adds one more
            // provider, which would show duplicate menu entries.
            return services;
        }

        /// <summary>
        /// Builds a fresh list on every call and returns it as an already completed task, which
        /// fits the asynchronous provider shape without doing any background work. Grouped items
        /// are linked by GroupId and are not placed into the group's Elements list. Top-level
        /// entries carry order numbers 1, 2, 12, 113 and 114, while grouped items restart at 1 and
        /// 2 inside their group. The selectors use ?. so that a missing settings section yields
        /// null instead of throwing.
        /// </summary>
        private static Task<List<MenuElement>> SetMenuElements() =>
            Task.FromResult(new List<MenuElement>
            {
                // Base
                new MenuItem<CoreUiSettingsModel, CoreLanguageModel> 
                {
                    // The typed setter wraps this lambda so that the base selector casts the
                    // LanguageModelBase it receives to CoreLanguageModel. Invoking it with any
                    // other model type throws InvalidCastException. UiSettingsSelector is wrapped
                    // the same way, with a cast to CoreUiSettingsModel.
                    NameSelector = ui => ui.Menu.Bases,
                    Icon =
                        @"<path d=""M0 0h24v24H0z"" fill=""none""/><path d=""M19 5v14H5V5h14m1.1-2H3.9c-.5 0-.9.4-.9.9v16.2c0 .4.4.9.9.9h16.2c.4 0 .9-.5.9-.9V3.9c0-.5-.5-.9-.9-.9zM11 7h6v2h-6V7zm0 4h6v2h-6v-2zm0 4h6v2h-6zM7 7h2v2H7zm0 4h2v2H7zm0 4h2v2H7z""/>",
                    Href = "./bases",
                    OrderNumber = 113,
                    UiSettingsSelector = x => x.Base
                },

                // Eeszt Rss
                new MenuItem<CoreUiSettingsModel, CoreLanguageModel>
                {
                    NameSelector = ui => ui.Menu.EesztRss,
                    Icon = @"<path d=""M0 0h24v24H0z"" fill=""none""/><circle cx=""6.18"" cy=""17.82"" r=""2.18""/><path d=""M4 4.44v2.83c7.03 0 12.73 5.7 12.73 12.73h2.83c0-8.59-6.97-15.56-15.56-15.56zm0 5.66v2.83c3.9 0 7.07 3.17 7.07 7.07h2.83c0-5.47-4.43-9.9-9.9-9.9z""/>",
                    Href = "./eesztrss",
                    OrderNumber = 114,
                    UiSettingsSelector = x => x.EesztRssFeed
                },

                // Users.
                new MenuItem<CoreUiSettingsModel, CoreLanguageModel>
                {
                    NameSelector = ui => ui.Menu.Users,
                    Icon = @"<path d=""M0 0h24v24H0z"" fill=""none""/><path d=""M16 11c1.66 0 2.99-1.34 2.99-3S17.66 5 16 5c-1.66 0-3 1.34-3 3s1.34 3 3 3zm-8 0c1.66 0 2.99-1.34 2.99-3S9.66 5 8 5C6.34 5 5 6.34 5 8s1.34 3 3 3zm0 2c-2.33 0-7 1.17-7 3.5V19h14v-2.5c0-2.33-4.67-3.5-7-3.5zm8 0c-.29 0-.62.02-.97.05 1.16.84 1.97 1.97 1.97 3.45V19h6v-2.5c0-2.33-4.67-3.5-7-3.5z""/>",
                    Href = "./users",
                    OrderNumber = 1,
                    UiSettingsSelector = x => x.Users?.UserList
                },
                new MenuGroup<CoreLanguageModel>
                {
                    NameSelector = ui => ui.Menu.UserRelationships,
                    Icon = @"<g><rect fill=""none"" height=""24"" width=""24"" x=""0""/></g><g><g><g><path d=""M9.01,14H2v2h7.01v3L13,15l-3.99-4V14z M14.99,13v-3H22V8h-7.01V5L11,9L14.99,13z""/></g></g></g>",
                    OrderNumber = 2,
                    Identifier = RELATIONSHIP_MENU_GROUP,
                },

                // Relationship.
                new MenuItem<CoreUiSettingsModel, CoreLanguageModel>
                {
                    NameSelector = ui => ui.Menu.Relationships,
                    Icon = @"<path d=""M0 0h24v24H0z"" fill=""none""/><path d=""M16 11c1.66 0 2.99-1.34 2.99-3S17.66 5 16 5c-1.66 0-3 1.34-3 3s1.34 3 3 3zm-8 0c1.66 0 2.99-1.34 2.99-3S9.66 5 8 5C6.34 5 5 6.34 5 8s1.34 3 3 3zm0 2c-2.33 0-7 1.17-7 3.5V19h14v-2.5c0-2.33-4.67-3.5-7-3.5zm8 0c-.29 0-.62.02-.97.05 1.16.84 1.97 1.97 1.97 3.45V19h6v-2.5c0-2.33-4.67-3.5-7-3.5z""/>",
                    Href = "./userrelationship",
                    OrderNumber = 1,
                    GroupId = RELATIONSHIP_MENU_GROUP,
                    UiSettingsSelector = ui => ui.Users?.Relationships?.Relationships
                },


                // Relationship types.
                new MenuItem<CoreUiSettingsModel, CoreLanguageModel>
                {
                    NameSelector = ui => ui.Menu.RelationshipTypes,
                    Icon = @"<g><rect fill=""none"" height=""24"" width=""24""/></g><g><g><path d=""M4,6H2v14c0,1.1,0.9,2,2,2h14v-2H4V6z""/><path d=""M20,2H8C6.9,2,6,2.9,6,4v12c0,1.1,0.9,2,2,2h12c1.1,0,2-0.9,2-2V4C22,2.9,21.1,2,20,2z M16.63,14.5l-0.8-2.3h-3.63 l-0.82,2.3H9.81l3.38-9h1.61l3.38,9H16.63z""/><polygon points=""13.96,7.17 12.65,10.89 15.34,10.89 14.04,7.17""/></g></g>",
                    Href = "./userrelationshiptype",
                    OrderNumber = 2,
                    GroupId = RELATIONSHIP_MENU_GROUP,
                    UiSettingsSelector = ui => ui.Users?.Relationships?.RelationshipTypes
                },
                
                new MenuGroup<CoreLanguageModel>
                {
                    NameSelector = ui => ui.Menu.Logs,
                    Icon =
                        @"<path d=""M0 0h24v24H0V0z"" fill=""none""/><path d=""M3 18h12v-2H3v2zM3 6v2h18V6H3zm0 7h18v-2H3v2z""/>",
                    OrderNumber = 12,
                    Identifier = LOGS_MENU_GROUP
                },

                // Event logs.
                new MenuItem<CoreUiSettingsModel, CoreLanguageModel>
                {
                    NameSelector = ui => ui.Menu.EventLog,
                    Icon = @"<path d=""M0 0h24v24H0V0z"" fill=""none""/><path d=""M3 18h12v-2H3v2zM3 6v2h18V6H3zm0 7h18v-2H3v2z""/>",
                    Href = "./eventlog",
                    OrderNumber = 1,
                    GroupId = LOGS_MENU_GROUP,
                    UiSettingsSelector = ui => ui.Logs
                }
            });

        /// <summary>
        /// Must be awaited after the service provider is built and before any localized text is
        /// needed. The async scope lives only for this method and is disposed on return.
        /// ILocalizationService is a singleton, so the instance initialised here is the one the
        /// rest of the application receives.
        /// </summary>
        public static async Task<IServiceProvider> UseFendaRa(this IServiceProvider provider)
        {
            // Initalizes LocalizationService.
            await using var scope = provider.CreateAsyncScope();
            var localization = scope.ServiceProvider.GetRequiredService<ILocalizationService>();

            // Get language of browser.
            var browserlocaleId = await provider.GetRequiredService<IJavaScriptService>().GetBrowserLanguage<string>();
            // A null browser language leaves locale null, and that null is passed on to Initalize.
            // A name that CultureInfo does not recognise throws CultureNotFoundException here.
            var locale = browserlocaleId == null ? null : new CultureInfo(browserlocaleId);

            // If locale is not neutral then use parent language.
            if (locale != null && !locale.IsNeutralCulture)
            {
                // For example, a browser reporting en-US gives the specific culture en-US, whose
                // Parent is the neutral en, so en is used. A browser reporting en is already
                // neutral and stays unchanged. Only one step up is taken, so localization receives
                // a language-only culture in these cases.
                locale = locale.Parent;
            }

            // Initalize receives either a neutral culture or null. The provider is returned so
            // that startup code can chain further calls.
            await localization.Initalize(locale);
            return provider;
        }
    }
}
