namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's user relationship endpoints.
    /// </summary>
    public interface IUserRelationshipService
    {
    }
}
