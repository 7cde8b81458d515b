namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's neak authentication endpoints.
    /// </summary>
    public interface INeakAuthenticationService
    {
    }
}
