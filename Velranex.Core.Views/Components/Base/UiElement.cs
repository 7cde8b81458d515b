using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.EventManager;
using Microsoft.AspNetCore.Components;
using System.Linq.Expressions;

namespace Velranex.Core.Views.Components.Base
{
    /// <summary>
    /// Base class for ui elements which can be shown based on authorization or can be customized.
    /// </summary>
    public abstract class UiElement : FendaRaComponentBase
    {
        #region Private Fields
        
        /// <summary>
        /// Stores the ui model derived from UiElement
        /// </summary>
        private object uiModel;

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// This property should be overriden in the derived element. Its logic should return user settings when invoked.
        /// </summary>
        public abstract Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector { get; }

        /// <summary>
        /// Gets a reference to the cascading EventManager
        /// </summary>
        [CascadingParameter]
        protected EventManager.EventManager EventManager { get; set; }

        /// <summary>
        /// Gets a reference to the UI service
        /// </summary>
        [Inject]
        private IUiService UiService { get; set; }

        /// <summary>
        /// Gets if the current ui element should render in current scope.
        /// </summary>
        protected bool RenderInCurrentScope => uiModel != null;

        #endregion Properties

        #region Lifecycle Methods

        /// <summary>
        /// Initializes the object after OnInit and registers event callback
        /// </summary>
        protected override void OnInitialized()
        {
            // Registering before the first SetUISettings call means a scope change raised later
            // refreshes the cached model; the callback is keyed by this instance and removed in
            // Dispose.
            EventManager.RegisterEventCallback(this, EventType.ScopeChanged, SetUISettings);
            SetUISettings();
        }

        #endregion Lifecycle Methods

        #region Methods

        /// <summary>
        /// Prepares the ui settings selector by casting the current scope's setting model to T before invoking the given model selector.
        /// </summary>
        protected static Func<IReadOnlyDictionary<string, UiSettingsModel>, object> CreateUiSettingsSelector<TModel>(Func<TModel, object> modelSelector)
            where TModel : UiSettingsModel
        {
            // If no entry holds a TModel, FirstOrDefault yields a default pair whose Value is
            // null, so modelSelector receives null and must handle it rather than dereference it.
            return x => modelSelector((TModel)x.FirstOrDefault(y => y.Value is TModel).Value);
        }

        /// <summary>
        /// Checks if the given ui operation is available in the given scope (main, select)
        /// </summary>
        protected bool IsOperationAvailable(Func<IReadOnlyDictionary<string, UiSettingsModel>, List<UiOperation>> selector, UiOperation operation)
        {
            // A null operation list from the selector counts as "not available" instead of
            // throwing.
            return selector(UiService.Models)?.Contains(operation) ?? false;
        }

        /// <summary>
        /// Tests if the given ui operation is availlable in the current scope
        /// </summary>
        protected bool IsOperationAvailable<TModel>(Func<TModel, List<UiOperation>> selector, UiOperation operation)
            where TModel : UiSettingsModel
        {
            // As in the ShouldRenderElement overloads, a missing model under the type name counts
            // as "not available".
            return UiService.Models.ContainsKey(typeof(TModel).Name) && (selector((TModel)UiService.Models[typeof(TModel).Name])?.Contains(operation) ?? false);
        }

        /// <summary>
        /// Checks if the given ui element should be rendered in the current ui setting scope
        /// </summary>
        protected bool ShouldRenderElement(Func<IReadOnlyDictionary<string, UiSettingsModel>, object> selector)
        {
            // Visibility rests only on the selector returning non-null; the value itself is not
            // inspected.
            return selector(UiService.Models) != null;
        }

        /// <summary>
        /// Checks if the given user element should be rendered in the current scope based on a collection of selected optional setting items
        /// </summary>
        protected bool ShouldRenderElement<TList>(Func<IReadOnlyDictionary<string, UiSettingsModel>, IEnumerable<TList>> selector, TList item)
        {
            // A null collection means the optional setting is absent in this scope, so the element
            // is hidden.
            var collection = selector(UiService.Models);
            if (collection == null)
                return false;

            return collection.Contains(item);
        }

        /// <summary>
        /// Checks if the given user element should be rendered in the current scope based on a specific setting model
        /// </summary>
        protected bool ShouldRenderElement<TModel>(Func<TModel, object> selector)
            where TModel : UiSettingsModel
        {
            // Models are keyed by the short type name, so two setting types with the same name in
            // different namespaces would share one key.
            return UiService.Models.ContainsKey(typeof(TModel).Name) && selector((TModel)UiService.Models[typeof(TModel).Name]) != null;
        }

        /// <summary>
        /// Checks if the given user element should be rendered in the current scope based on a specific setting model
        /// </summary>
        protected bool ShouldRenderElement(Func<UiSettingsModel, object> selector, Type modelType)
        {
            // The ContainsKey check runs first, so the selector is never invoked for a scope
            // lacking this model.
            return UiService.Models.ContainsKey(modelType.Name) && selector(UiService.Models[modelType.Name]) != null;
        }

        /// <summary>
        /// Checks if the given user element should be rendered in the current scope based on a collection of selected optional setting items of a specific setting model
        /// </summary>
        protected bool ShouldRenderElement<TModel, TList>(Func<TModel, IEnumerable<TList>> selector, TList item)
            where TModel : UiSettingsModel
        {
            // A missing model, a null collection and a collection without the item all give false.
            if (UiService.Models.ContainsKey(typeof(TModel).Name))
            {
                var collection = selector((TModel)UiService.Models[typeof(TModel).Name]);
                if (collection == null)
                    return false;

                return collection.Contains(item);
            }

            return false;
        }

        /// <summary>
        /// Gets a parameter based on given selector from the current scope.
        /// </summary>
        protected TParameter GetUiParameter<TParameter>(Func<IReadOnlyDictionary<string, UiSettingsModel>, TParameter> selector)
        {
            // No key check is done here; the selector is responsible for handling a missing model.
            return selector(UiService.Models);
        }

        /// <summary>
        /// Gets a parameter based on given selector and model from the current scope.
        /// </summary>
        protected TParameter GetUiParameter<TModel, TParameter>(Func<TModel, TParameter> selector)
            where TModel : UiSettingsModel
        {
            // A missing model returns default(TParameter), for example 0 for int or null for a
            // reference type, which callers cannot tell apart from a real value.
            if (!UiService.Models.ContainsKey(typeof(TModel).Name))
                return default;

            return selector((TModel)UiService.Models[typeof(TModel).Name]);
        }

        /// <summary>
        /// Casts the current scope setting model and then invokes the ui setting selector assigning the result to the private model cache.
        /// </summary>
        private void SetUISettings()
        {
            // A null result hides the element through RenderInCurrentScope until the next scope
            // change.
            uiModel = UiSettingsSelector(UiService.Models);
        }

        /// <summary>
        /// Dispose the current element by removing its lifecycle event callback
        /// </summary>
        public override void Dispose()
        {
            // Unregistering before base.Dispose keeps the event manager from calling back into a
            // disposed component.
            EventManager.UnregisterEventCallback(this, EventType.ScopeChanged);
            base.Dispose();
        }

        #endregion Methods
    }
}
