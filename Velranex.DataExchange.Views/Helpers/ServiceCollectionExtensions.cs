/*
 * Registers the data exchange module with the host: it describes the module and its version, adds
 * its language and UI settings models to process-wide registries, and configures AutoMapper from
 * the assembly of DataExchangeMapperDefinitions with null collections allowed. It also adds the
 * plan, result and import services and appends a menu factory to NavMenu.ModuleMenus. That factory
 * builds one group and two items, and the items attach to the group through the shared
 * DATA_EXCHANGE_GROUP_MENU identifier.
 */
using AutoMapper;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Components.Menu;
using Velranex.Core.Views.Helpers;
using Velranex.Core.Views.Helpers.Menu;
using Velranex.DataExchange.Implementations.Helpers;
using Velranex.DataExchange.Implementations.Services;
using Velranex.DataExchange.Interfaces.Services;
using Velranex.DataExchange.Models.Languages;
using Velranex.DataExchange.Models.UI;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Interfaces.Services;

namespace Velranex.DataExchange.Views.Helpers
{
    /// <summary>
    /// Extensions for the <see cref="IServiceCollection"/>
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// DataExchange Version
        /// </summary>
        public static int MajorVersion { get; } = 1;
        /// <summary>
        /// Together with MajorVersion these are copied into the module descriptor, so the module
        /// reports version 1.0.0.
        /// </summary>
        public static int MinorVersion { get; } = 0;
        public static int PatchVersion { get; } = 0;

        /// <summary>
        /// URL for Excel import
        /// </summary>
        public const string URL_DATA_EXCHANGE_IMPORT = "/data_exchange_import";

        /// <summary>
        /// URL for Excel import results
        /// </summary>
        public const string URL_DATA_EXCHANGE_RESULT = "/data_exchange_result";

        /// <summary>
        /// ID for the menu group
        /// </summary>
        private const string DATA_EXCHANGE_GROUP_MENU = "DataExchange";

        /// <summary>
        /// Adds the business services to the given <see cref="IServiceCollection"/>.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <returns></returns>
        public static IServiceCollection AddFendaRaDataExchange(this IServiceCollection services)
        {
            // set version
            services.AddVelranexModule(new VelranexModuleDescriptor
            {
                Name = DATA_EXCHANGE_GROUP_MENU,
                Description = "DataExchange module",
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                PatchVersion = PatchVersion,
                LanguageModelTypes = new List<Type> { typeof(DataExchangeLanguageModel) },
                UiSettingsModelType = typeof(DataExchangeUiSettingsModel)
            });

            // These two calls go to static registries, not to the service collection, so they take
            // effect for the whole process as soon as this method runs.
            RegisteredLanguageModels.RegisterModel<DataExchangeLanguageModel>(new DataExchangeLanguageModel());

            // The same settings type is named as UiSettingsModelType in the descriptor above and
            // is the settings type of both menu items below.
            IUiService.AddUiModel(typeof(DataExchangeUiSettingsModel));

            // automapper
            services = services.AddAutoMapper(cfg => { cfg.AllowNullCollections = true; }, typeof(DataExchangeMapperDefinitions));

            // services
            services.AddScoped<IExcelImportPlanService, ExcelImportPlanService>();
            // Scoped lifetime gives one instance per DI scope; the result list component injects
            // the plan and result services through these interfaces.
            services.AddScoped<IExcelImportResultService, ExcelImportResultService>();
            services.AddScoped<IExcelImportService, ExcelImportService>();

            // menu
            NavMenu.ModuleMenus.Add(_ => SetMenuElements());

            // services was reassigned from AddAutoMapper's return value, so the caller gets that
            // collection back for chaining.
            return services;
        }

        /// <summary>
        /// Set menu elements
        /// </summary>
        private static Task<List<MenuElement>> SetMenuElements()
        {
            // The list is rebuilt on every call, because the delegate added to ModuleMenus ignores
            // its argument and calls this method each time.
            var coreGrp = new List<MenuElement> ();

            // The group's Identifier reuses the module name constant, and both items below set
            // GroupId to the same value so they attach to this group.
            coreGrp.Add(new MenuGroup<DataExchangeLanguageModel>
            {
                Identifier = DATA_EXCHANGE_GROUP_MENU,
                Name = new LocalizedString
                {
                    { "hu", "Adatcsere" },
                    { "en", "Data exchange" }
                },
                Icon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M19,7H9C7.9,7,7,7.9,7,9v10c0,1.1,0.9,2,2,2h10c1.1,0,2-0.9,2-2V9C21,7.9,20.1,7,19,7z M19,9v2H9V9H19z M13,15v-2h2v2H13z M15,17v2h-2v-2H15z M11,15H9v-2h2V15z M17,13h2v2h-2V13z M9,17h2v2H9V17z M17,19v-2h2v2H17z M6,17H5c-1.1,0-2-0.9-2-2V5 c0-1.1,0.9-2,2-2h10c1.1,0,2,0.9,2,2v1h-2V5H5v10h1V17z\"/></g>",
                OrderNumber = 9
            });

            // Href prefixed with "." becomes "./data_exchange_import", a relative link;
            // UiSettingsSelector x => x hands the whole settings model to the item.
            coreGrp.Add(new MenuItem<DataExchangeUiSettingsModel, DataExchangeLanguageModel>
            {
                GroupId = DATA_EXCHANGE_GROUP_MENU,
                Name = new LocalizedString
                {
                    { "hu", "Excel importálás" },
                    { "en", "Excel import" }
                },
                UiSettingsSelector = x => x,
                Href = "." + URL_DATA_EXCHANGE_IMPORT,
                Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 3L5 6.99h3V14h2V6.99h3L9 3zm7 14.01V10h-2v7.01h-3L15 21l4-3.99h-3z\"/>",
                OrderNumber = 1
            });
            
            // This item follows the import item's pattern but links to the results page with
            // OrderNumber 2, one above the import item's 1.
            coreGrp.Add(new MenuItem<DataExchangeUiSettingsModel, DataExchangeLanguageModel>
            {
                GroupId = DATA_EXCHANGE_GROUP_MENU,
                Name = new LocalizedString
                {
                    { "hu", "Excel importálás eredmények" },
                    { "en", "Excel import results" }
                },
                UiSettingsSelector = x => x,
                Href = "." + URL_DATA_EXCHANGE_RESULT,
                Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m1.1-2H3.9c-.5 0-.9.4-.9.9v16.2c0 .4.4.9.9.9h16.2c.4 0 .9-.5.9-.9V3.9c0-.5-.5-.9-.9-.9zM11 7h6v2h-6V7zm0 4h6v2h-6v-2zm0 4h6v2h-6zM7 7h2v2H7zm0 4h2v2H7zm0 4h2v2H7z\"/>",
                OrderNumber = 2
            });
            
            // Nothing here awaits, so the list is wrapped in a completed task to fit the
            // Task-returning delegate stored in ModuleMenus.
            return Task.FromResult(coreGrp);
        }
    }
}
