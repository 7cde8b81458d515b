namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's user relationship type endpoints.
    /// </summary>
    public interface IUserRelationshipTypeService
    {
    }
}
