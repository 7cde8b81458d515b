/*
 * Checks single routed pages of the app, one route per test: the empty route, the version list,
 * the eSzig redirect and the impressum. Each test starts a fresh TestApp and waits for either the
 * page's markup or the navigation URI to show the expected result.
 */
using Bunit;

namespace Velranex.Tests.Core;

public class PageTests
{
    [Fact]
    public async Task RootGoesToTheConfiguredLandingPage()
    {
        await using var app = new TestApp();

        var root = app.Start("");

        // Reads the navigation manager's URI, not the markup, because the outcome is a redirect.
        root.WaitForAssertion(() => Assert.EndsWith("/login", app.Navigation.Uri));
    }

    [Fact]
    public async Task VersionListsTheRegisteredModules()
    {
        await using var app = new TestApp();
        await app.SignIn();

        var root = app.Start("version");

        root.WaitForAssertion(() => Assert.Contains("Core", root.Markup));
    }

    [Fact]
    public async Task ESzigRedirectWritesItsTokenIntoThePage()
    {
        await using var app = new TestApp();
        await app.SignIn();

        var root = app.Start("eSzigRedirect?id_token=abc123&state=x");

        // The id_token query value is expected as the text of the token element.
        root.WaitForAssertion(() => Assert.Equal("abc123", root.Find("#eeszt_eszig_token_value").TextContent));
    }

    [Fact]
    public async Task ImpressumShowsTheHostsImpressum()
    {
        await using var app = new TestApp();
        await app.SignIn();

        var root = app.Start("impressum");

        root.WaitForAssertion(() => Assert.Contains("Velranex", root.Markup));
    }
}
