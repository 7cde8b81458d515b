namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's http relay endpoints.
    /// </summary>
    public interface IHttpRelayService
    {
    }
}
