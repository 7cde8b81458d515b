namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's registration package endpoints.
    /// </summary>
    public interface IRegistrationPackageService
    {
    }
}
