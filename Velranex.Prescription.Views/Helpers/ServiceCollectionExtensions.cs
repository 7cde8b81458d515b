/*
 * Registers the prescription module with the host application. It publishes a module descriptor
 * carrying the version numbers and the language and UI settings model types, then registers the
 * two language model instances and adds the UI settings type to the UI service. It also configures
 * AutoMapper, adds the scoped data services and PrintLogic to the container, and appends a
 * callback that builds the module's navigation menu. The route constants are read by the page
 * components' Route attributes, so changing one moves that page. The menu entries repeat those
 * routes as hard-coded Href literals, so a route change has to be made in both places.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared;
using Velranex.Core.Views.Components.Menu;
using Velranex.Core.Views.Helpers;
using Velranex.Core.Views.Helpers.Menu;
using Velranex.Prescription.Implementations.Helper;
using Velranex.Prescription.Implementations.Services;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.UI;
using Velranex.Prescription.Views.ViewLogic;
using Microsoft.Extensions.DependencyInjection;

namespace Velranex.Prescription.Views.Helpers
{
    /// <summary>
    /// <see cref="IServiceCollection"/> extensions class.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Own prescription page url.
        /// </summary>
        public const string URL_OWN_PRESCRIPTION = "/ownprescriptions";

        /// <summary>
        /// User prescription page url.
        /// </summary>
        public const string URL_USER_PRESCRIPTION = "/userprescriptions";

        /// <summary>
        /// Prescription report page url.
        /// </summary>
        public const string URL_PRESCRIPTION_REPORT = "/prescriptionsreports";

        /// <summary>
        /// Prescription menu group.
        /// </summary>
        private const string PRESCRIPTION_GROUP_MENU = "prescription";

        /// <summary>
        /// Gets prescription module major version.
        /// </summary>
        public static int MajorVersion { get; } = 1;

        /// <summary>
        /// Gets prescription module minor version.
        /// </summary>
        public static int MinorVersion { get; } = 0;

        /// <summary>
        /// Gets prescription module patch version.
        /// </summary>
        public static int PatchVersion { get; } = 2;

        /// <summary>
        /// Adds the Prescription module related services to the specified <paramref name="services"/>.
        /// </summary>
        /// <param name="services">Service collection.</param>
        public static IServiceCollection AddFendaRaPrescription(this IServiceCollection services)
        {
            //Modul adatok hozzáadása a UI-hoz
            VersionHelper.AddVelranexModule(services, new VelranexModuleDescriptor()
            {
                Name = "Prescription",
                Description = "Prescription module",
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                PatchVersion = PatchVersion,
                LanguageModelTypes = new List<Type> { typeof(PrescriptionLanguageModel), typeof(ReportLanguageModel) },
                UiSettingsModelType = typeof(PrescriptionUiSettingsModel)
            });

            //Kapott nyelvi modellek regisztrálása
            RegisteredLanguageModels.RegisterModel(new PrescriptionLanguageModel());
            // Both types listed in the descriptor's LanguageModelTypes get an instance registered
            // here. The menu's NameSelector lambdas and the pages' localized strings read from
            // PrescriptionLanguageModel.
            RegisteredLanguageModels.RegisterModel(new ReportLanguageModel());

            //Modul UI beállítások hozzáadása a UiService-hez
            IUiService.AddUiModel(typeof(PrescriptionUiSettingsModel));

            // AutoMapper regisztrálás
            services.AddAutoMapper(cfg =>
            {
                // With AllowNullCollections, AutoMapper maps a null source collection to null
                // instead of an empty collection, so mapped models can carry null lists. The
                // PrescriptionMapperDefinitions type argument tells AutoMapper which assembly to
                // scan for mapping profiles.
                cfg.AllowNullCollections = true; // Engedélyezzük null gyűjteményeket
            }, typeof(PrescriptionMapperDefinitions));

            // Adatlekérdezések
            services.AddScoped<IPrescriptionService, PrescriptionService>();
            // Each service is scoped, so every consumer resolving it within the same DI scope
            // shares one instance. PrintLogic, registered below, receives IDispenseService and
            // IPrescriptionService from this same scope.
            services.AddScoped<IEesztPrescriptionService, EesztPrescriptionService>();
            services.AddScoped<IFinanceService, FinanceService>();
            services.AddScoped<IFinanceReportService, FinanceReportService>();
            services.AddScoped<IFinanceReportNeakService, FinanceReportNeakService>();
            services.AddScoped<IDispenseService, DispenseService>();
            services.AddScoped<IEesztDispenseService, EesztDispenseService>();

            // Nyomtatási logika
            services.AddScoped<PrintLogic>();

            // Navigációs menü
            NavMenu.ModuleMenus.Add(_ =>
            {
                // The callback ignores its argument and returns the same fixed set of four
                // elements on every invocation.
                return SetMenuElements();
            });

            // Returning the collection lets the caller chain further registrations.
            return services;
        }

        /// <summary>
        /// Beállítja a navigációs menü elemeit.
        /// </summary>
        private static Task<List<MenuElement>> SetMenuElements()
        {
            // A new list is built on each call, so callers can change the result without affecting
            // later menus.
            var menuElements = new List<MenuElement>();

            // This group's Identifier is the GroupId that the three items below use to attach
            // themselves to it. OrderNumber 4 positions the group among the other modules' menus,
            // and NameSelector picks its caption from the language model.
            menuElements.Add(new MenuGroup<PrescriptionLanguageModel>()
            {
                Identifier = PRESCRIPTION_GROUP_MENU,
                NameSelector = x => x.Menu.Root,
                Icon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M22 10l-6-6H4c-1.1 0-2 .9-2 2v12.01c0 1.1.9 1.99 2 1.99l16-.01c1.1 0 2-.89 2-1.99v-8zm-7-4.5l5.5 5.5H15V5.5z\"/>",
                OrderNumber = 4
            });

            // UiSettingsSelector picks the OwnPrescriptions settings entry, the same entry the
            // OwnPrescriptions page selects. OrderNumber 1 places this item first inside the
            // group.
            menuElements.Add(new MenuItem<PrescriptionUiSettingsModel, PrescriptionLanguageModel>()
            {
                GroupId = PRESCRIPTION_GROUP_MENU,
                NameSelector = x => x.Menu.SubMenu.OwnPrescription,
                UiSettingsSelector = x => x.OwnPrescriptions,
                Href = "./ownprescriptions",
                Icon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M20,7h-5V4c0-1.1-0.9-2-2-2h-2C9.9,2,9,2.9,9,4v3H4C2.9,7,2,7.9,2,9v11c0,1.1,0.9,2,2,2h16c1.1,0,2-0.9,2-2V9 C22,7.9,21.1,7,20,7z M11,4h2v5h-2V4z M11,16H9v2H7v-2H5v-2h2v-2h2v2h2V16z M13,14.5V13h6v1.5H13z M13,17.5V16h4v1.5H13z\"/></g>",
                OrderNumber = 1
            });

            // This item pairs with the UserPrescriptions page through the UserPrescriptions
            // settings entry and is second in the group. Its Href carries no UserId query, so the
            // page opens with no user selected.
            menuElements.Add(new MenuItem<PrescriptionUiSettingsModel, PrescriptionLanguageModel>()
            {
                GroupId = PRESCRIPTION_GROUP_MENU,
                NameSelector = x => x.Menu.SubMenu.PrescriptionAdministration,
                UiSettingsSelector = x => x.UserPrescriptions,
                Href = "./userprescriptions",
                Icon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M20,7h-5V4c0-1.1-0.9-2-2-2h-2C9.9,2,9,2.9,9,4v3H4C2.9,7,2,7.9,2,9v11c0,1.1,0.9,2,2,2h16c1.1,0,2-0.9,2-2V9 C22,7.9,21.1,7,20,7z M11,4h2v5h-2V4z M11,16H9v2H7v-2H5v-2h2v-2h2v2h2V16z M13,14.5V13h6v1.5H13z M13,17.5V16h4v1.5H13z\"/></g>",
                OrderNumber = 2
            });

            // This item is the third and last in the group and points at the report page. Its
            // UiSettingsSelector uses the same PrescriptionReports entry as that page.
            menuElements.Add(new MenuItem<PrescriptionUiSettingsModel, PrescriptionLanguageModel>()
            {
                GroupId = PRESCRIPTION_GROUP_MENU,
                NameSelector = x => x.Menu.SubMenu.PrescriptionReport,
                UiSettingsSelector = x => x.PrescriptionReports,
                Href = "./prescriptionsreports",
                Icon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M20,7h-5V4c0-1.1-0.9-2-2-2h-2C9.9,2,9,2.9,9,4v3H4C2.9,7,2,7.9,2,9v11c0,1.1,0.9,2,2,2h16c1.1,0,2-0.9,2-2V9 C22,7.9,21.1,7,20,7z M11,4h2v5h-2V4z M11,16H9v2H7v-2H5v-2h2v-2h2v2h2V16z M13,14.5V13h6v1.5H13z M13,17.5V16h4v1.5H13z\"/></g>",
                OrderNumber = 3
            });

            // The list is built synchronously, but the menu callback must return a Task, so the
            // list is wrapped in a completed task.
            return Task.FromResult(menuElements);
        }
    }
}
