namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's log reader endpoints.
    /// </summary>
    public interface ILogReaderService
    {
    }
}
