/*
 * Wires the tag module into the host application. AddFendaRaTag registers the module descriptor,
 * the language and UI settings models, six UI plugins for the grids and creation packages, the
 * AutoMapper profiles, the scoped tag service and four model plugins, and it adds a menu builder
 * to the navigation. The Use methods run later on a built service provider. Each one resolves the
 * shared model plugin container and one of the four model plugins registered earlier, then hands
 * that plugin to the container, so AddFendaRaTag must already have run on the collection that
 * built the provider.
 */
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Views.Components.Menu;
using Velranex.Tag.Interfaces.Services;
using Velranex.Tag.Implementations.Services;
using Velranex.Core.Views.Helpers;
using Velranex.Core.Models.User;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Interfaces.Plugin;
using System;
using Velranex.Tag.Implementations.Plugin;
using Velranex.Core.Views.Plugin;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Tag.Models.Language;
using Velranex.Core.Models.Language;
using Velranex.Tag.Models.UI;
using Velranex.Core.Views.Helpers.Menu;
using Velranex.Core.Interfaces.Services;

namespace Velranex.Tag.Views.Helpers
{
    /// <summary>
    /// Class has the service collection extensions
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// The menu item below sets its own relative Href "./patienttag" and does not read this
        /// constant.
        /// </summary>
        public const string URL_PATIENT_TAG = "/patienttag";
        /// <summary>
        /// This value is used both as the group's Identifier and as the item's GroupId; changing
        /// only one of them detaches the item from its group.
        /// </summary>
        private const string TAG_GROUP_MENU = "tag";

        /// <summary>
        /// Version parts passed into the module descriptor in AddFendaRaTag.
        /// </summary>
        public static int MajorVersion { get; } = 1;
        public static int MinorVersion { get; } = 0;
        public static int PatchVersion { get; } = 0;

        /// <summary>
        /// Registeres services for tag
        /// </summary>
        public static IServiceCollection AddFendaRaTag(this IServiceCollection services)
        {
            // The descriptor lists TagLanguageModel as its only language model type and
            // TagUiSettingsModel as its settings type, matching the static registrations that
            // follow.
            services.AddVelranexModule(new VelranexModuleDescriptor
            {
                Name = "Tag",
                Description = "Tag module",
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                PatchVersion = PatchVersion,
                LanguageModelTypes = new List<Type> { typeof(TagLanguageModel) },
                UiSettingsModelType = typeof(TagUiSettingsModel)
            });

            // Register language model
            RegisteredLanguageModels.RegisterModel(new TagLanguageModel());

            // Register UI settings
            IUiService.AddUiModel(typeof(TagUiSettingsModel));

            // Register Columns
            UIPluginContainer.RegisterUIPlugin<UserBaseData>(typeof(Components.Plugins.UserBaseDataTagGridColumn));
            // UserBaseData gets a tag column and a grid action, UserRelationship gets a column and
            // an id filter, and each creation package type gets a tag selector.
            UIPluginContainer.RegisterUIPlugin<UserBaseData>(typeof(Components.Plugins.UserBaseDataTagGridAction));

            UIPluginContainer.RegisterUIPlugin<UserRelationship>(typeof(Components.Plugins.UserRelationshipTagGridColumn));
            UIPluginContainer.RegisterUIPlugin<UserRelationship>(typeof(Components.Plugins.UserRelationshipTagIdGridFilter));

            UIPluginContainer.RegisterUIPlugin<UserCreationPackage>(typeof(Components.Plugins.UserCreationPackageTagSelector));
            UIPluginContainer.RegisterUIPlugin<UserCreationRelationshipPackage>(typeof(Components.Plugins.UserCreationRelationshipPackageTagSelector));
            
            // Register mappings
            services.AddAutoMapper(cfg =>
            {
                // With AllowNullCollections set to true, AutoMapper maps a null source collection
                // to null instead of an empty collection, so null tag lists stay null after
                // mapping.
                cfg.AllowNullCollections = true;
            }, typeof(Tag.Implementations.Helpers.TagMapperDefinitions));

            // Register services
            services.AddScoped<ITagService, TagService>();

            // Register plugins
            services.AddScoped<IModelPlugin<UserBaseData>, UserBaseDataModelPlugin>();
            // The model plugins are registered as scoped, and the Use methods below read these
            // registrations to add each plugin to the shared container.
            services.AddScoped<IModelPlugin<UserRelationship>, UserRelationshipModelPlugin>();
            services.AddScoped<IModelPlugin<UserCreationPackage>, UserCreationPackageModelPlugin>();
            services.AddScoped<IModelPlugin<UserCreationRelationshipPackage>, UserCreationRelationshipPackageModelPlugin>();

            // Register in menu
            NavMenu.ModuleMenus.Add(_ => SetMenuElements());

            // Returns the same collection so registrations can be chained.
            return services;
        }

        /// <summary>
        /// Adds menu element for this module.
        /// </summary>
        private static Task<List<MenuElement>> SetMenuElements()
        {
            // The list is built fresh on each call, so every menu evaluation gets new MenuElement
            // objects.
            var menuMain = new List<MenuElement>();

            menuMain.Add(new MenuGroup<TagLanguageModel>()
            {
                Identifier = TAG_GROUP_MENU,
                NameSelector = x => x.Menu.Tags,
                Icon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M21,12l-4.37,6.16C16.26,18.68,15.65,19,15,19h-3l0-6H9v-3H3V7c0-1.1,0.9-2,2-2h10c0.65,0,1.26,0.31,1.63,0.84L21,12z M10,15H7v-3H5v3H2v2h3v3h2v-3h3V15z\"/>",
                OrderNumber = 9
            });

            // The item appears under the tag group through GroupId, and its UiSettingsSelector
            // reads the same PatientTag setting that the relationship grid plugins use.
            menuMain.Add(new MenuItem<TagUiSettingsModel, TagLanguageModel>()
            {
                GroupId = TAG_GROUP_MENU,
                NameSelector = x => x.Menu.PatientTag,
                UiSettingsSelector = x => x.PatientTag,
                Href = "./patienttag",
                Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.63 5.84C17.27 5.33 16.67 5 16 5L5 5.01C3.9 5.01 3 5.9 3 7v10c0 1.1.9 1.99 2 1.99L16 19c.67 0 1.27-.33 1.63-.84L22 12l-4.37-6.16z\"/>",
                OrderNumber = 1
            });

            // The work is synchronous; Task.FromResult wraps the list to match the Task-returning
            // delegate added to ModuleMenus.
            return Task.FromResult(menuMain);
        }

        public static IServiceProvider UseFendaRaUserBaseDataTagPlugin(this IServiceProvider provider)
        {
            // Requires AddFendaRaTag to have registered the plugin; GetRequiredService throws if
            // it, or the container, is missing.
            var container = provider.GetRequiredService<IModelPluginContainer>();
            var plugin = provider.GetRequiredService<IModelPlugin<UserBaseData>>();
            // The resolved UserBaseData plugin is handed to the container, and the provider is
            // returned for chaining.
            container.RegisterModelPlugin<UserBaseData>(plugin);

            return provider;
        }

        /// <summary>
        /// Follows the same pattern for UserRelationship: GetRequiredService throws when either the
        /// container or the plugin is not registered, and AddFendaRaTag registers only the plugin.
        /// </summary>
        public static IServiceProvider UseFendaRaUserRelationshipTagPlugin(this IServiceProvider provider)
        {
            // The container is resolved from the provider passed in, so every Use method registers
            // into whatever container instance that provider returns.
            var container = provider.GetRequiredService<IModelPluginContainer>();
            var plugin = provider.GetRequiredService<IModelPlugin<UserRelationship>>();
            container.RegisterModelPlugin<UserRelationship>(plugin);

            return provider;
        }

        public static IServiceProvider UseFendaRaUserCreationPackageTagPlugin(this IServiceProvider provider)
        {
            var container = provider.GetRequiredService<IModelPluginContainer>();
            var plugin = provider.GetRequiredService<IModelPlugin<UserCreationPackage>>();
            // Registers the creation-package plugin with the shared container; needs AddFendaRaTag
            // first.
            container.RegisterModelPlugin<UserCreationPackage>(plugin);

            // Returns the provider so the Use calls can be chained one after another.
            return provider;
        }

        public static IServiceProvider UseFendaRaUserCreationRelationshipPackageTagPlugin(this IServiceProvider provider)
        {
            var container = provider.GetRequiredService<IModelPluginContainer>();
            // Resolves the UserCreationRelationshipPackage plugin that AddFendaRaTag registered as
            // scoped.
            var plugin = provider.GetRequiredService<IModelPlugin<UserCreationRelationshipPackage>>();
            // Registers the relationship creation-package plugin; needs AddFendaRaTag first.
            container.RegisterModelPlugin<UserCreationRelationshipPackage>(plugin);

            return provider;
        }
    }
}
