// Velranex.EszigClient — a plain stand-in for the local eSzig card client, the program that reads
// the Hungarian ID card for an EESZT sign-in (not in the repository). The app's sign-in frame
// loads "<client address>/eszig/login?redirect_uri=…&state=…" (the address the backend's
// eeszt/eszig/init returned, resolved against the Mdp:EszigClientAddress setting); a real client
// asks for the card and its PIN. This one accepts at once and sends the browser back to
// redirect_uri with id_token = "eszig-" + state, the token the backend stand-in accepts for that
// state. Listens on 127.0.0.1:19750 unless --urls says otherwise.
var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:19750");

var app = builder.Build();

app.MapGet("/eszig/login", (string redirect_uri, string state) =>
{
    var separator = redirect_uri.Contains('?') ? '&' : '?';
    return Results.Redirect($"{redirect_uri}{separator}id_token={Uri.EscapeDataString("eszig-" + state)}&state={Uri.EscapeDataString(state)}");
});

app.Run();
