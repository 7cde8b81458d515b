using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Velranex.Core.Interfaces;
using Velranex.Core.Models;
using System.Linq;

namespace Velranex.Core.Views.Components.EventManager
{
    public class EventManager : ComponentBase, IDisposable
    {

        [Inject]
        private PopupService popupService { get; set; }

        [Inject]
        private IAuthenticationService authentication { get; set; }

        public EventManager()
        {

        }
        Dictionary<int, FendaRaEventHandlerComponentBase> livingEventHandlers = new Dictionary<int, FendaRaEventHandlerComponentBase>();
        #region eventhandling

        /// <summary>
        /// Dictionary that saves all registered eventCallbacks, if there is no registered callback -> no eventCallback
        /// </summary>
        Dictionary<object, List<(EventType, EventCallback)>> registeredEventCallbacks = new Dictionary<object, List<(EventType, EventCallback)>>();

        /// <summary>
        ///     List stores all (static typed) componentereferences which are implementing the FendaRaEventHandlerComponentBase class
        /// </summary>
        static List<Type> EventHandlerComponents = new List<Type>();

        /// <summary>
        ///     Actually renders all references components
        /// </summary>
        /// <param name="__builder"></param>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Cascades this manager to the handler components rendered below, so each one can
            // reach RegisterEventHandlerComponentInstance. IsFixed means subscribers are never
            // notified of a changed value, which holds because the value is always this instance.
            __builder.OpenComponent<CascadingValue<EventManager>>(0);
            __builder.AddAttribute(1, "Value", (EventManager)this);
            __builder.AddAttribute(2, "IsFixed", (bool)(true));
            __builder.AddAttribute(3, "ChildContent",
            (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // The static list is shared by every EventManager, so each instance renders one
                // DynamicComponent per registered handler type.
                foreach (Type item in EventHandlerComponents)
                {
                    // Every DynamicComponent uses sequence number 4 inside the loop; the renderer
                    // diffs these by position.
                    __builder2.OpenComponent<Microsoft.AspNetCore.Components.DynamicComponent>(4);
                    __builder2.AddAttribute(5, "Type", item);
                    __builder2.CloseComponent();
                }
            }
            ));
            __builder.CloseComponent();
        }

        /// <summary>
        ///     Handles static registration of eventhandler components
        /// </summary>
        /// <param name="componentType">Componenttype of the new eventhandler component</param>
        /// <exception cref="Exception">Type not subclass of <see cref="FendaRaEventHandlerComponentBase"/></exception>
        public static void RegisterEventHandlerComponent(Type componentType)
        {
            // Only strict subclasses pass; registering FendaRaEventHandlerComponentBase itself
            // also throws.
            if (!componentType.IsSubclassOf(typeof(FendaRaEventHandlerComponentBase)))
            {
                throw new Exception($"The eventhandler component must be sub class of {nameof(FendaRaEventHandlerComponentBase)}");
            }
            // Registering the same type twice adds it twice, and two instances of it would be
            // rendered.
            EventHandlerComponents.Add(componentType);
        }
        /// <summary>
        /// adds a new listener to a specific event registered with a <see cref="Task"/>
        /// </summary>
        /// <param name="callbackReciever">the object that gets called back after event execution (often: this)</param>
        /// <param name="eventType">event to wait for</param>
        /// <param name="callbackAction">function to execute, if event is occured</param>
        public void RegisterEventCallback(object callbackReciever, EventType eventType, Func<Task> callbackAction)
        {
            // Callbacks are grouped per receiver; one receiver may hold several callbacks, even
            // for the same event type.
            if (registeredEventCallbacks.TryGetValue(key: callbackReciever, out List<(EventType, EventCallback)> eventCallbacks))
            {
                eventCallbacks.Add((eventType, EventCallback.Factory.Create(callbackReciever, callbackAction)));
            }
            else
            {
                eventCallbacks = new List<(EventType, EventCallback)>() { (eventType, EventCallback.Factory.Create(callbackReciever, callbackAction)) };
                registeredEventCallbacks.Add(callbackReciever, eventCallbacks);
            }

        }
        /// <summary>
        /// adds a new listener to a specific event registered with a <see cref="Action"/>
        /// </summary>
        /// <param name="callbackReciever">the object that gets called back after event execution (often: this)</param>
        /// <param name="eventType">event to wait for</param>
        /// <param name="callbackAction">function to execute, if event is occured</param>
        public void RegisterEventCallback(object callbackReciever, EventType eventType, Action callbackAction)
        {
            if (registeredEventCallbacks.TryGetValue(key: callbackReciever, out List<(EventType, EventCallback)> eventCallbacks))
            {
                eventCallbacks.Add((eventType, EventCallback.Factory.Create(callbackReciever, callbackAction)));
            }
            else
            {
                eventCallbacks = new List<(EventType, EventCallback)>() { (eventType, EventCallback.Factory.Create(callbackReciever, callbackAction)) };
                registeredEventCallbacks.Add(callbackReciever, eventCallbacks);
            }
        }

        /// <summary>
        ///     Deregisters (deletes) event callback
        /// </summary>
        /// <param name="callbackReciever">the object that gets called back after event execution (often: this)</param>
        /// <param name="eventType">event to wait for</param>
        public void UnregisterEventCallback(object callbackReciever, EventType eventType)
        {
            if (registeredEventCallbacks.TryGetValue(key: callbackReciever, out List<(EventType, EventCallback)> eventCallbacks))
            {
                // Removes every callback of this receiver for the event type, not just one. The
                // receiver's entry is dropped once its list is empty, so an unknown receiver is a
                // no-op.
                eventCallbacks.RemoveAll(x => x.Item1 == eventType);
                if (eventCallbacks.Count == 0)
                {
                    registeredEventCallbacks.Remove(callbackReciever);
                }
            }
        }

        /// <summary>
        ///     This method must be called, within an implementation (must not be from the framework), where events can occure.
        /// </summary>
        /// <param name="eventType">type of the occured event</param>
        /// <returns></returns>
        public async Task RaiseEvent(EventType eventType)
        {
            bool userMustBeLoggedOut = false;
            // Only handlers whose EventTypeToHandle matches run, in ascending Priority order, so a
            // handler with priority 1 runs before one with priority 5. An event with no matching
            // handler goes straight to the callbacks.
            foreach (var eventHandlerComponent in livingEventHandlers.Where(eh => eh.Value.EventTypeToHandle == eventType).OrderBy(eh => eh.Value.Priority).Select(eh => eh.Value))
            {
                // A failed handler only forces logout when its LogoutWhenFailed is set; other
                // failures are ignored and the loop continues.
                userMustBeLoggedOut = !await eventHandlerComponent.HandleEvent() && eventHandlerComponent.LogoutWhenFailed;
                if (userMustBeLoggedOut)
                {
                    break; //userMustBeLoggedOut
                }
            }
            // After a logout the registered callbacks are not run for this event.
            if (userMustBeLoggedOut)
            {
                await authentication.Logout();
                return;
            }
            var nonAsyncCallbacks = registeredEventCallbacks.SelectMany(kvp => kvp.Value.Where(x => x.Item1 == eventType).Select(x => x.Item2));
            // ToList snapshots the callbacks first, so a callback that registers or unregisters
            // during invocation does not change the collection being iterated.
            foreach (var callback in nonAsyncCallbacks.ToList())
            {
                await callback.InvokeAsync();
            }
        }
        #endregion

        public void Dispose()
        {
            // Only the live handler instances are released; registered callbacks and the static
            // type list are kept.
            livingEventHandlers.Clear();
        }
        internal void RegisterEventHandlerComponentInstance(FendaRaEventHandlerComponentBase eventHandlerBase)
        {
            // Keyed by Priority, so a second live handler with the same priority makes
            // Dictionary.Add throw; priorities must be unique among live handlers.
            livingEventHandlers.Add(eventHandlerBase.Priority, eventHandlerBase);
        }
    }
}
