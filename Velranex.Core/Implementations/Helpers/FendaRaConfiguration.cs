using Microsoft.Extensions.Configuration;

namespace Velranex.Core.Implementations.Helpers
{
    /// <summary>
    /// The application's configuration, handed to the module registrations.
    /// </summary>
    public class FendaRaConfiguration
    {
        public IConfiguration Configuration { get; }

        public FendaRaConfiguration(IConfiguration configuration)
        {
            Configuration = configuration;
        }
    }
}
