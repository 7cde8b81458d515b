/*
 * Builds the WebAssembly host, mounts App and HeadOutlet, and registers Velranex services. It then
 * awaits their start-up before running.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Velranex.App;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

builder.Services.AddVelranex(builder.Configuration);

var host = builder.Build();
await host.Services.UseVelranex();
await host.RunAsync();
