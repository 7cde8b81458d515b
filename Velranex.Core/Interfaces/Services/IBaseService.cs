namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's base endpoints.
    /// </summary>
    public interface IBaseService
    {
    }
}
