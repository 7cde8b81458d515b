using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace Velranex.Core.Views.Components.EventManager
{
    /// <summary>
    /// Base class for components that handle event.
    /// </summary>
    /// <example>
    /// FendaRaEventHandlerComponentBase.cs and EventManager.cs classes
    /// implement the observer design pattern, where FendaRaEventHandlerComponentBase
    /// is the observer instance and EventManager is the subject.
    /// </example>
    public abstract class FendaRaEventHandlerComponentBase : ComponentBase
    {
        /// <summary>
        /// Cascading parameter of component.
        /// </summary>
        [CascadingParameter]
        protected EventManager Parent { get; set; }

        /// <summary>
        /// Priority for handling this event within an eventfor based on parent-child hierarchy.
        /// </summary>
        public abstract int Priority { get; }

        /// <summary>
        /// Whether the user is logged out when handling the event fails.
        /// </summary>
        public abstract bool LogoutWhenFailed { get; }

        /// <summary>
        /// Component will execute only events it is interested in based on EventType
        /// </summary>
        public abstract EventType EventTypeToHandle { get; }

        /// <summary>
        /// Method that component will need to implement uppon receiving an event.
        /// </summary>
        public abstract Task<bool> HandleEvent();

        /// <summary>
        /// <see cref="ComponentBase.OnInitialized"/>
        /// </summary>
        protected override void OnInitialized()
        {
            // Registers with the cascading EventManager on initialization. If no EventManager
            // ancestor cascades one, Parent is null and this call throws.
            Parent.RegisterEventHandlerComponentInstance(this);
        }
    }
}
