using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's user relationship endpoints.
    /// </summary>
    public class UserRelationshipService : IUserRelationshipService
    {
    }
}
