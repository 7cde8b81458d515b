namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's eeszt authentication endpoints.
    /// </summary>
    public interface IEesztAuthenticationService
    {
    }
}
