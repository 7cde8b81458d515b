using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Velranex.App;

namespace Velranex.Tests;

/// <summary>
/// The app as Program.cs joins it (AppRegistration), rendered by bunit against the backend
/// stand-in in process. The registration runs once per test run, as the module registries are
/// process-wide; each test gets fresh service instances, a fresh stand-in and fresh browser
/// storage.
/// </summary>
public sealed class TestApp : IAsyncDisposable
{
    private static readonly IConfiguration configuration = new ConfigurationBuilder()
        .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
        .AddInMemoryCollection(new Dictionary<string, string?> { ["Backend:BaseUrl"] = "http://localhost/" })
        .Build();

    private static readonly Lazy<ServiceDescriptor[]> registrations = new(() =>
        new ServiceCollection().AddVelranex(configuration).ToArray());

    public WebApplicationFactory<Velranex.Backend.Store> Backend { get; } = new();

    public BunitContext Context { get; } = new();

    public BrowserStorage Storage { get; }

    public NavigationManager Navigation => Context.Services.GetRequiredService<NavigationManager>();

    public TestApp()
    {
        Context.JSInterop.Mode = JSRuntimeMode.Loose;
        Storage = new BrowserStorage(Context.JSInterop);

        foreach (var descriptor in registrations.Value)
            Context.Services.Add(descriptor);

        Context.Services.AddSingleton(configuration);
        Context.Services.AddScoped(_ => Backend.CreateClient());
        Context.Services.UseVelranex().GetAwaiter().GetResult();
    }

    /// <summary>
    /// Opens the address and renders the root component there.
    /// </summary>
    public IRenderedComponent<Velranex.App.App> Start(string relativeUri)
    {
        Navigation.NavigateTo(relativeUri);
        return Context.Render<Velranex.App.App>();
    }

    public async ValueTask DisposeAsync()
    {
        await Context.DisposeAsync();
        await Backend.DisposeAsync();
    }
}
