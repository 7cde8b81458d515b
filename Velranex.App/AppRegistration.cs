/*
 * Registers the Core and each module on one service collection and, once the host is built, runs
 * their start-up calls. AddVelranex adds the Core with a configuration wrapper first. It then adds
 * each module's services, and after each one it hands a type from that module's Views assembly to
 * the application's routable-module list. UseVelranex needs the built provider: it awaits the
 * Core's start-up before the four tag plugin calls.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Views.Helpers;
using Velranex.DataExchange.Views.Helpers;
using Velranex.UserTask.Views.Helpers;
using Velranex.Communication.Views.Helpers;
using Velranex.Prescription.Views.Helpers;
using Velranex.Tag.Views.Helpers;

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
        services.AddFendaRaCommunication();
        // The type passed here only marks the module's Views assembly. The same
        // add-services-then-register-type pair repeats for each of the five modules.
        Velranex.Core.Views.Application.FendaRaApplication.RegisterRoutableModule(typeof(Velranex.Communication.Views.Helpers.ServiceCollectionExtensions));
        services.AddFendaRaUserTask();
        Velranex.Core.Views.Application.FendaRaApplication.RegisterRoutableModule(typeof(Velranex.UserTask.Views.Helpers.ServiceCollectionExtensions));
        services.AddFendaRaDataExchange();
        Velranex.Core.Views.Application.FendaRaApplication.RegisterRoutableModule(typeof(Velranex.DataExchange.Views.Helpers.ServiceCollectionExtensions));
        services.AddFendaRaPrescription();
        Velranex.Core.Views.Application.FendaRaApplication.RegisterRoutableModule(typeof(Velranex.Prescription.Views.Helpers.ServiceCollectionExtensions));
        services.AddFendaRaTag();
        Velranex.Core.Views.Application.FendaRaApplication.RegisterRoutableModule(typeof(Velranex.Tag.Views.Helpers.ServiceCollectionExtensions));
        return services;
    }

    /// <summary>
    /// This must run on the built provider. The Core's start-up is awaited to completion before the
    /// tag plugin calls, which run synchronously in the listed order.
    /// </summary>
    public static async Task UseVelranex(this IServiceProvider provider)
    {
        await provider.UseFendaRa();
        provider.UseFendaRaUserBaseDataTagPlugin();
        provider.UseFendaRaUserRelationshipTagPlugin();
        provider.UseFendaRaUserCreationPackageTagPlugin();
        provider.UseFendaRaUserCreationRelationshipPackageTagPlugin();
    }
}
