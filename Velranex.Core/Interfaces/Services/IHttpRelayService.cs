namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's http relay endpoints: the backend fetches an outside address for the
    /// browser, which may not reach it itself.
    /// </summary>
    public interface IHttpRelayService
    {
        /// <summary>
        /// The text the address answers with, or null when the relay fails.
        /// </summary>
        Task<string?> Get(string url, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
