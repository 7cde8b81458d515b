using Velranex.Core.Models.General;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Callback a service runs with the result of a backend call.
    /// </summary>
    public delegate Task BackendResultDelegate(BackendResult result);
}
