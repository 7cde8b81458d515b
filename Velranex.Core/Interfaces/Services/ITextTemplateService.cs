namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's text template endpoints.
    /// </summary>
    public interface ITextTemplateService
    {
    }
}
