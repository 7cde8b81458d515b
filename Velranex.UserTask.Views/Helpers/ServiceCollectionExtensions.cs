/*
 * Registers the UserTask module at startup. AddFendaRaUserTask puts the descriptor, the task
 * service and the mapper profile into the container, and records the language model, the UI
 * settings type and the dashboard card in static registries that live outside the container. It
 * does not build the menu itself: it adds SetMenuElements as a callback, which returns one group
 * and three page items tied to the group through USER_TASK_GROUP_MENU. Each item also points at
 * one node of UserTaskUiSettingsModel through its UiSettingsSelector.
 */
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.Menu;
using Velranex.Core.Views.Helpers;
using Velranex.Core.Views.Helpers.Menu;
using Velranex.Core.Views.Widgets;
using Velranex.UserTask.Implementations.Helpers;
using Velranex.UserTask.Implementations.Services;
using Velranex.UserTask.Interfaces;
using Velranex.UserTask.Models.Language;
using Velranex.UserTask.Models.UI;
using Velranex.UserTask.Views.Widgets;

namespace Velranex.UserTask.Views.Helpers
{
    /// <summary>
    /// Registers the UserTask module: its descriptor, language and UI settings models, the task
    /// service, the menu group of the three task pages and the dashboard card.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Page routes. Each menu item links to its route with "." in front, making the link
        /// relative: URL_OWN_TASK becomes "./owntask".
        /// </summary>
        public const string URL_OWN_TASK = "/owntask";
        public const string URL_USER_TASK = "/usertask";
        public const string URL_BULK_USER_TASK_EXECUTION = "/bulk-user-task-execution";

        /// <summary>
        /// Each MenuItem's GroupId must equal this group's Identifier to sit under the task group.
        /// </summary>
        private const string USER_TASK_GROUP_MENU = "usertask";

        /// <summary>
        /// These values are passed into the module descriptor below.
        /// </summary>
        public static int MajorVersion { get; } = 1;
        public static int MinorVersion { get; } = 0;
        public static int PatchVersion { get; } = 0;

        public static IServiceCollection AddFendaRaUserTask(this IServiceCollection services)
        {
            services.AddVelranexModule(new VelranexModuleDescriptor
            {
                Name = "UserTask",
                Description = "UserTask module",
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                PatchVersion = PatchVersion,
                LanguageModelTypes = new List<Type> { typeof(UserTaskLanguageModel) },
                UiSettingsModelType = typeof(UserTaskUiSettingsModel)
            });

            // Static registrations, kept apart from the service collection: they record a language
            // model instance and the UI settings type.
            RegisteredLanguageModels.RegisterModel(new UserTaskLanguageModel());
            IUiService.AddUiModel(typeof(UserTaskUiSettingsModel));

            // With AllowNullCollections, AutoMapper keeps a null source collection null instead of
            // making it an empty one.
            services.AddAutoMapper(cfg => { cfg.AllowNullCollections = true; }, typeof(UserTaskMapperDefinitions));

            // Scoped, so each scope gets its own task service instance.
            services.AddScoped<IUserTaskService, UserTaskService>();

            // Adds a callback, not the menu entries; the entries are built each time the callback
            // runs, and its argument is ignored.
            NavMenu.ModuleMenus.Add(_ => SetMenuElements());

            // Full width on phones, half on tablets, a third from medium screens up.
            WidgetContainer.RegisterWidget(typeof(InProgressUserTasksWidget), 12, 6, 4);

            return services;
        }

        /// <summary>
        /// Nothing is awaited, so the finished list is wrapped in a completed task.
        /// </summary>
        private static Task<List<MenuElement>> SetMenuElements()
        {
            var menu = new List<MenuElement>();

            menu.Add(new MenuGroup<UserTaskLanguageModel>
            {
                Identifier = USER_TASK_GROUP_MENU,
                NameSelector = x => x.Menu.Tasks,
                Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 3h-4.18C14.4 1.84 13.3 1 12 1c-1.3 0-2.4.84-2.82 2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm-9 14l-4-4 1.41-1.41L10 14.17l6.59-6.59L18 9l-8 8zm2-12c-.55 0-1-.45-1-1s.45-1 1-1 1 .45 1 1-.45 1-1 1z\"/>",
                OrderNumber = 8
            });

            // UiSettingsSelector picks this page's node of the settings model: OwnTask for
            // "./owntask", UserTask and BulkUserTaskExecution for the two items below.
            menu.Add(new MenuItem<UserTaskUiSettingsModel, UserTaskLanguageModel>
            {
                GroupId = USER_TASK_GROUP_MENU,
                NameSelector = x => x.Menu.OwnTasks,
                UiSettingsSelector = x => x.OwnTask,
                Href = "." + URL_OWN_TASK,
                Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm0 2c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>",
                OrderNumber = 1
            });

            menu.Add(new MenuItem<UserTaskUiSettingsModel, UserTaskLanguageModel>
            {
                GroupId = USER_TASK_GROUP_MENU,
                NameSelector = x => x.Menu.UserTasks,
                UiSettingsSelector = x => x.UserTask,
                Href = "." + URL_USER_TASK,
                Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 13h2v-2H3v2zm0 4h2v-2H3v2zm0-8h2V7H3v2zm4 4h14v-2H7v2zm0 4h14v-2H7v2zM7 7v2h14V7H7z\"/>",
                OrderNumber = 2
            });

            menu.Add(new MenuItem<UserTaskUiSettingsModel, UserTaskLanguageModel>
            {
                GroupId = USER_TASK_GROUP_MENU,
                NameSelector = x => x.Menu.BulkUserTaskExecution,
                UiSettingsSelector = x => x.BulkUserTaskExecution,
                Href = "." + URL_BULK_USER_TASK_EXECUTION,
                Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 7l-1.41-1.41-6.34 6.34 1.41 1.41L18 7zm4.24-1.41L11.66 16.17 7.48 12l-1.41 1.41L11.66 19l12-12-1.42-1.41zM.41 13.41L6 19l1.41-1.41L1.83 12 .41 13.41z\"/>",
                OrderNumber = 3
            });

            // The list holds four entries: the group first, then the items with OrderNumber 1, 2
            // and 3.
            return Task.FromResult(menu);
        }
    }
}
