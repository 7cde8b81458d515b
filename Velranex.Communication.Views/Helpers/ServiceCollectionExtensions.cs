/*
 * Sets up the Communication module in one call to AddFendaRaCommunication. The call hands the host
 * a module descriptor and registers the six language models and the UI settings model in static
 * registries. It then adds AutoMapper profiles from the Communication and Reporting assemblies,
 * the four scoped services, and a delegate that builds the menu. The menu is not built during
 * registration: NavMenu.ModuleMenus only keeps the delegate, and every call of it makes a fresh
 * list from SetMenuElements. Nothing here stops a second call, which would register the language
 * models again and add a second menu delegate.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Velranex.Communication.Implementations.Helpers;
using Velranex.Communication.Implementations.Services;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.Menu;
using Velranex.Core.Views.Helpers;
using Velranex.Core.Views.Helpers.Menu;
using Velranex.Reporting.Implementations.Helpers;
using Velranex.Reporting.Implementations.Services;
using Velranex.Reporting.Interfaces;

namespace Velranex.Communication.Views.Helpers
{
    /// <summary>
    /// Registers the Communication module: notification templates, sending and mass sending,
    /// sent and incoming notifications, and video call rooms.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// The routes are public constants so the pages and the menu can share them. The menu turns
        /// each into a relative link by adding "." in front, so "/template-manager" becomes
        /// "./template-manager".
        /// </summary>
        public const string URL_TEMPLATE_MANAGER = "/template-manager";
        public const string URL_SEND_NOTIFICATIONS = "/send-notifications";
        public const string URL_MASS_NOTIFICATION_SEND = "/mass-notification-send";
        public const string URL_SENT_NOTIFICATION = "/sent-notification";
        public const string URL_INCOMING_NOTIFICATION = "/incoming-notification";
        public const string URL_VIDEO_CALL_ROOM_LIST = "/video-call-room-list";

        /// <summary>
        /// This one string is the descriptor's Name, the menu group's Identifier and every item's
        /// GroupId. The items reach their group only through this match, so changing it here keeps
        /// all three uses in step.
        /// </summary>
        private const string COMMUNICATION_GROUP_MENU = "Communication";

        /// <summary>
        /// Version parts passed into the module descriptor in AddFendaRaCommunication.
        /// </summary>
        public static int MajorVersion { get; } = 1;
        public static int MinorVersion { get; } = 0;
        public static int PatchVersion { get; } = 0;

        /// <summary>
        /// Registers the module's language and UI settings models, mappings, services and menu.
        /// </summary>
        public static IServiceCollection AddFendaRaCommunication(this IServiceCollection services)
        {
            // The descriptor lists the language model types, and the static calls below register
            // an instance of each of the same six types. When a language model is added, both
            // lists need the new type.
            services.AddVelranexModule(new VelranexModuleDescriptor
            {
                Name = COMMUNICATION_GROUP_MENU,
                Description = "Communication module",
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                PatchVersion = PatchVersion,
                LanguageModelTypes = new List<Type>
                {
                    typeof(NotificationManagerLanguageModel),
                    typeof(NotificationTemplateLanguageModel),
                    typeof(MassNotificationSendLanguageModel),
                    typeof(SentNotificationLanguageModel),
                    typeof(IncomingNotificationLanguageModel),
                    typeof(VideoCallLanguageModel)
                },
                UiSettingsModelType = typeof(CommunicationUiSettingsModel)
            });

            // These instances go into a static registry at startup, outside the service container,
            // so they exist before any scope is created.
            RegisteredLanguageModels.RegisterModel(new NotificationManagerLanguageModel());
            RegisteredLanguageModels.RegisterModel(new NotificationTemplateLanguageModel());
            RegisteredLanguageModels.RegisterModel(new MassNotificationSendLanguageModel());
            RegisteredLanguageModels.RegisterModel(new SentNotificationLanguageModel());
            RegisteredLanguageModels.RegisterModel(new IncomingNotificationLanguageModel());
            RegisteredLanguageModels.RegisterModel(new VideoCallLanguageModel());

            // This is the same UI settings type named in the descriptor and used as the first type
            // argument of every MenuItem below. The items' UiSettingsSelector lambdas read its
            // sections.
            IUiService.AddUiModel(typeof(CommunicationUiSettingsModel));

            // One call picks up the three profiles of the Communication assembly (notifications,
            // templates, video calls); the Reporting one maps the query templates.
            services.AddAutoMapper(cfg => { cfg.AllowNullCollections = true; },
                typeof(NotificationMapperDefinitions), typeof(ReportingMapperDefinitions));

            // Scoped registration gives one instance per service scope, so each of these services
            // is shared within a scope and never across scopes.
            services.AddScoped<INotificationService, NotificationService>();
            services.AddScoped<INotificationTemplateService, NotificationTemplateService>();
            services.AddScoped<IVideoCallRoomService, VideoCallRoomService>();
            // The Reporting query service is registered here together with its mapper profile
            // above, so the Communication module brings it along without a separate Reporting
            // setup call.
            services.AddScoped<IAdvancedQueryService, AdvancedQueryService>();

            // The delegate ignores its argument and builds a new list on every call, so no menu
            // element instances are shared between calls.
            NavMenu.ModuleMenus.Add(_ => SetMenuElements());

            // Returning the same collection lets the caller chain further registrations.
            return services;
        }

        /// <summary>
        /// The Communication menu group; each item shows when its UI settings section exists.
        /// </summary>
        private static Task<List<MenuElement>> SetMenuElements()
        {
            // The items carry OrderNumber 1 to 6 in the order they are listed. The value 5 on the
            // first entry belongs to the group itself, not to an item.
            var menu = new List<MenuElement>
            {
                new MenuGroup<NotificationManagerLanguageModel>
                {
                    // Every item below names this Identifier as its GroupId. The video call item
                    // takes its text from VideoCallLanguageModel, while the other items use
                    // NotificationManagerLanguageModel.
                    Identifier = COMMUNICATION_GROUP_MENU,
                    NameSelector = x => x.Menu.NotificationTemplateManager,
                    Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 2H4c-1.1 0-1.99.9-1.99 2L2 22l4-4h14c1.1 0 2-.9 2-2V4c0-1.1-.9-2-2-2zM6 9h12v2H6V9zm8 5H6v-2h8v2zm4-6H6V6h12v2z\"/>",
                    OrderNumber = 5
                },
                new MenuItem<CommunicationUiSettingsModel, NotificationManagerLanguageModel>
                {
                    GroupId = COMMUNICATION_GROUP_MENU,
                    NameSelector = x => x.Menu.ManageTemplates,
                    UiSettingsSelector = x => x.TemplateManager,
                    Href = "." + URL_TEMPLATE_MANAGER,
                    Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M14 2H6c-1.1 0-1.99.9-1.99 2L4 20c0 1.1.89 2 1.99 2H18c1.1 0 2-.9 2-2V8l-6-6zm2 16H8v-2h8v2zm0-4H8v-2h8v2zm-3-5V3.5L18.5 9H13z\"/>",
                    OrderNumber = 1
                },
                new MenuItem<CommunicationUiSettingsModel, NotificationManagerLanguageModel>
                {
                    GroupId = COMMUNICATION_GROUP_MENU,
                    NameSelector = x => x.Menu.SendNotifications,
                    UiSettingsSelector = x => x.SendNotifications,
                    Href = "." + URL_SEND_NOTIFICATIONS,
                    Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M2.01 21L23 12 2.01 3 2 10l15 2-15 2z\"/>",
                    OrderNumber = 2
                },
                new MenuItem<CommunicationUiSettingsModel, NotificationManagerLanguageModel>
                {
                    GroupId = COMMUNICATION_GROUP_MENU,
                    NameSelector = x => x.Menu.MassNotificationsSend,
                    UiSettingsSelector = x => x.MassSendNotifications,
                    Href = "." + URL_MASS_NOTIFICATION_SEND,
                    Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M16 11c1.66 0 2.99-1.34 2.99-3S17.66 5 16 5c-1.66 0-3 1.34-3 3s1.34 3 3 3zm-8 0c1.66 0 2.99-1.34 2.99-3S9.66 5 8 5C6.34 5 5 6.34 5 8s1.34 3 3 3zm0 2c-2.33 0-7 1.17-7 3.5V19h14v-2.5c0-2.33-4.67-3.5-7-3.5zm8 0c-.29 0-.62.02-.97.05 1.16.84 1.97 1.97 1.97 3.45V19h6v-2.5c0-2.33-4.67-3.5-7-3.5z\"/>",
                    OrderNumber = 3
                },
                new MenuItem<CommunicationUiSettingsModel, NotificationManagerLanguageModel>
                {
                    GroupId = COMMUNICATION_GROUP_MENU,
                    NameSelector = x => x.Menu.SentNotifications,
                    UiSettingsSelector = x => x.SentNotifications,
                    Href = "." + URL_SENT_NOTIFICATION,
                    Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 4l-8 5-8-5V6l8 5 8-5v2z\"/>",
                    OrderNumber = 4
                },
                new MenuItem<CommunicationUiSettingsModel, NotificationManagerLanguageModel>
                {
                    GroupId = COMMUNICATION_GROUP_MENU,
                    NameSelector = x => x.Menu.IncomingNotifications,
                    UiSettingsSelector = x => x.IncomingNotifications,
                    Href = "." + URL_INCOMING_NOTIFICATION,
                    Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 22c1.1 0 2-.9 2-2h-4c0 1.1.89 2 2 2zm6-6v-5c0-3.07-1.64-5.64-4.5-6.32V4c0-.83-.67-1.5-1.5-1.5s-1.5.67-1.5 1.5v.68C7.63 5.36 6 7.92 6 11v5l-2 2v1h16v-1l-2-2z\"/>",
                    OrderNumber = 5
                },
                new MenuItem<CommunicationUiSettingsModel, VideoCallLanguageModel>
                {
                    GroupId = COMMUNICATION_GROUP_MENU,
                    NameSelector = x => x.Menu.VideoCallRooms,
                    UiSettingsSelector = x => x.VideoCall,
                    Href = "." + URL_VIDEO_CALL_ROOM_LIST,
                    Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17 10.5V7c0-.55-.45-1-1-1H4c-.55 0-1 .45-1 1v10c0 .55.45 1 1 1h12c.55 0 1-.45 1-1v-3.5l4 4v-11l-4 4z\"/>",
                    OrderNumber = 6
                }
            };

            // No asynchronous work happens here; the result is wrapped in a Task only because the
            // delegate given to ModuleMenus returns one.
            return Task.FromResult(menu);
        }
    }
}
