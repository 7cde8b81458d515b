using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Components.EventManager
{
    /// <summary>
    /// The available event types which can be triggered.
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// UserLoggedIn
        /// </summary>
        UserLoggedIn,

        /// <summary>
        /// LanguageChanged
        /// </summary>
        LanguageChanged,

        /// <summary>
        /// ScopeChanged
        /// </summary>
        ScopeChanged,

        /// <summary>
        /// UserLoggedOut
        /// </summary>
        UserLoggedOut
    }
}
