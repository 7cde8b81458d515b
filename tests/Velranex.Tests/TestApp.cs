using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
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

    static TestApp()
    {
        // The app renders in steps after each backend answer; a loaded machine needs more than
        // bunit's default second.
        BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(10);
    }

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
    /// Signs in at the stand-in and keeps the token where the app keeps it for a session that is
    /// not remembered, as the login page would.
    /// </summary>
    public async Task SignIn(string username = "admin", string password = "Admin123!")
    {
        var response = await Backend.CreateClient().PostAsync("auth/login",
            new StringContent(JsonConvert.SerializeObject(new { Username = username, Password = password }), Encoding.UTF8, "application/json"));
        var token = JObject.Parse(await response.Content.ReadAsStringAsync())["Data"]!;
        Storage.Session["loginToken"] = token.ToString(Formatting.None);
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
