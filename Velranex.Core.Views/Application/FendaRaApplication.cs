/*
 * Acts as the root application component. A static registry collects the assemblies of view module
 * types. On initialization the component takes its theme from the cascading ApplicationData and
 * installs the static default response processors on IErrorService. After the first render it
 * subscribes to scope, logout and language events on the event manager, and Dispose removes those
 * same three subscriptions.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using System.Linq.Expressions;
using System.Reflection;

namespace Velranex.Core.Views.Application
{
    public partial class FendaRaApplication : IDisposable
    {
        #region Fields

        /// <summary>
        /// Static, so it is shared by every instance. No duplicate check is made, so registering
        /// two types from one assembly lists that assembly twice.
        /// </summary>
        private static List<Assembly> routableModules = new();

        private EventManager eventManager;

        #endregion Fields

        #region Properties

        private const string PALETTE_PARAM_NAME = "Palette";
        private bool ToggleShouldRenderWhenLanguageChanged { get; set; }

        [CascadingParameter]
        public ApplicationData ApplicationData { get; set; }

        [Inject]
        private IUiService uiService { get; set; }

        [Inject]
        private ILocalizationService localization { get; set; }

        [Inject]
        private PopupService popupService { get; set; }

        [Parameter]
        public MudBlazor.MudTheme CurrentTheme { get; set; }
        /// <summary>
        /// ToArray returns a fresh copy on each call, so callers cannot alter the registry through
        /// it.
        /// </summary>
        public static Assembly[] ViewAssemblies => routableModules.ToArray();
        #endregion Properties

        #region AddUi

        private List<UiElement> uiElements = new();

        #endregion AddUi

        #region Methods

        /// <summary>
        /// Registers a view module to the container
        /// </summary>
        /// <param name="moduleType"></param>
        public static void RegisterRoutableModule(Type moduleType)
        {
            // Only the assembly is kept, so any type from a module's assembly registers the same
            // module.
            routableModules.Add(moduleType.Assembly);
        }

        public void Dispose()
        {
            eventManager.UnregisterEventCallback(this, EventType.ScopeChanged);
            eventManager.UnregisterEventCallback(this, EventType.UserLoggedOut);
            eventManager.UnregisterEventCallback(this, EventType.LanguageChanged);
        }

        protected override void OnInitialized()
        {
            CurrentTheme = this.ApplicationData.ApplicationTheme;

            base.OnInitialized();

            // These processors are static, so the most recently initialized instance sets them for
            // all callers. Each lambda captures this instance's popupService, and the logic-error
            // one also captures localization.
            IErrorService.DefaultSuccessProcessor = response => DefaultErrorProvider.ShowDefaultOnlyInfoWarningMessages(response, popupService);
            IErrorService.DefaultLogicErrorProcessor = response => DefaultErrorProvider.ShowDefaultLogicErrorMessage(response, popupService, localization);
            IErrorService.DefaultSyntaxErrorProcessor = response => DefaultErrorProvider.ShowDefaultSyntaxErrorMessage(response, popupService);
            IErrorService.DefaultUnspecifiedErrorProcessor = result => DefaultErrorProvider.ShowDefaultUnspecifiedErrorMessage(result, popupService);
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Subscribing only on the first render registers each callback once. Dispose
            // unregisters exactly these three event types.
            if (firstRender)
            {
                eventManager.RegisterEventCallback(this, EventType.ScopeChanged, OnScopeChanged);
                eventManager.RegisterEventCallback(this, EventType.UserLoggedOut, OnUserLoggedOut);
                eventManager.RegisterEventCallback(this, EventType.LanguageChanged, OnLanguageChanged);
            }
        }

        private void OnScopeChanged()
        {
        }

        private void OnUserLoggedOut()
        {
            // On logout the theme goes back to the ApplicationData theme, dropping any
            // CurrentTheme passed in as a parameter.
            this.CurrentTheme = this.ApplicationData.ApplicationTheme;
        }

        private void OnLanguageChanged()
        {
            // Each language change flips the flag, so two changes in a row return it to its
            // starting value.
            this.ToggleShouldRenderWhenLanguageChanged = !this.ToggleShouldRenderWhenLanguageChanged;
        }

        #endregion Methods
    }
}
