using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Views.Helpers;

namespace Velranex.App;

/// <summary>
/// Joins the Core and the modules: their registrations, the routable view assemblies and their
/// start-up calls. Program.cs runs it; the tests run the same joining.
/// </summary>
public static class AppRegistration
{
    public static IServiceCollection AddVelranex(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddFendaRa(new FendaRaConfiguration(configuration));
        return services;
    }

    public static async Task UseVelranex(this IServiceProvider provider)
    {
        await provider.UseFendaRa();
    }
}
