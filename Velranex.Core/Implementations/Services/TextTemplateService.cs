using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's text template endpoints.
    /// </summary>
    public class TextTemplateService : ITextTemplateService
    {
    }
}
