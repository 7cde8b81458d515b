namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's user creation package endpoints.
    /// </summary>
    public interface IUserCreationPackageService
    {
    }
}
