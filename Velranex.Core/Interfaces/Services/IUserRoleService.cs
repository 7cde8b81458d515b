namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's user role endpoints.
    /// </summary>
    public interface IUserRoleService
    {
    }
}
