/*
 * Checks the app shell as the signed-in admin: the user, role and version, the menu links and how
 * they change with the scope, the language selector and sign-out. It also checks the login
 * redirect for a visitor who is not signed in. The language tests treat the first user in the
 * backend Store as the admin. One test writes a preference there before sign-in, and another reads
 * it after a choice in the UI.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Newtonsoft.Json.Linq;
using Velranex.Backend;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Language;

namespace Velranex.Tests.Core;

public class ShellTests
{
    /// <summary>
    /// The first entry of the backend store's user list, read and written as a JSON object.
    /// </summary>
    private static JObject Admin(TestApp app) => app.Backend.Services.GetRequiredService<Store>().Users[0];

    [Fact]
    public async Task ShellShowsTheUserTheMenuAndTheVersion()
    {
        await using var app = new TestApp();
        await app.SignIn();

        var root = app.Start("index");

        root.WaitForAssertion(() =>
        {
            Assert.Contains("Admin User", root.Markup);
            Assert.Contains("Administrator", root.Markup);
            Assert.Contains("3.0.6", root.Markup);
            Assert.NotEmpty(root.FindAll("a[href='./users']"));
            Assert.NotEmpty(root.FindAll("a[href='./bases']"));
        });
    }

    [Fact]
    public async Task ChangingTheScopeReloadsTheSettingsAndTheMenu()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("index");
        root.WaitForAssertion(() => Assert.NotEmpty(root.FindAll("a[href='./users']")));

        var select = root.WaitForComponent<MudSelect<ScopeSummary>>();
        var uiService = app.Context.Services.GetRequiredService<IUiService>();
        var scopes = await uiService.GetAvailableScopes();
        // Invokes the select's ValueChanged on the renderer's dispatcher with the ward-1 scope, as
        // choosing it in the UI would.
        await root.InvokeAsync(() => select.Instance.ValueChanged.InvokeAsync(scopes!.Single(x => x.ScopeId == "ward-1")));

        // Under that scope the users link disappears while bases stays, showing that the menu was
        // rebuilt for the new scope.
        root.WaitForAssertion(() =>
        {
            Assert.Empty(root.FindAll("a[href='./users']"));
            Assert.NotEmpty(root.FindAll("a[href='./bases']"));
        });
    }

    [Fact]
    public async Task ChosenLanguageIsSavedAsThePreference()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("index");
        var selector = root.WaitForComponent<LanguageSelector>();

        // Only the culture and the flag path are set on the chosen value.
        var hungarian = new LanguageData { CultureInfo = new("hu"), LanguageFlagImagePath = "Images/flags/hu.png" };
        await root.InvokeAsync(() => selector.FindComponent<MudSelect<LanguageData>>().Instance.ValueChanged.InvokeAsync(hungarian));

        // The choice is saved as the admin's preference on the backend and also applied to the
        // localization service.
        root.WaitForAssertion(() => Assert.Equal("hu", (string?)Admin(app).SelectToken("Preferences.PreferredLanguage")));
        Assert.Equal("hu", app.Context.Services.GetRequiredService<ILocalizationService>().ChoseLanguage().TwoLetterISOLanguageName);
    }

    [Fact]
    public async Task StoredLanguagePreferenceIsAppliedAtSignIn()
    {
        await using var app = new TestApp();
        // Set before sign-in, so the stored preference is what the sign-in applies.
        Admin(app)["Preferences"]!["PreferredLanguage"] = "hu";
        await app.SignIn();

        var root = app.Start("index");

        root.WaitForAssertion(() => Assert.Equal("hu", app.Context.Services.GetRequiredService<ILocalizationService>().ChoseLanguage().TwoLetterISOLanguageName));
    }

    [Fact]
    public async Task SignOutDropsTheTokenAndShowsTheLoginPage()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("index");

        // The logout link renders only once the shell has loaded, so the test waits for it.
        root.WaitForState(() => root.FindAll(".mud-nav-link").Any(x => x.TextContent.Contains("Logout")));
        root.FindAll(".mud-nav-link").First(x => x.TextContent.Contains("Logout")).Click();

        root.WaitForAssertion(() => Assert.EndsWith("/login", app.Navigation.Uri));
        // Signing out leaves session storage empty, token included.
        Assert.Empty(app.Storage.Session);
    }

    [Fact]
    public async Task UnauthorisedPageRedirectsToLoginWithReturnUrl()
    {
        await using var app = new TestApp();

        var root = app.Start("impressum");

        // The visitor's requested route is carried along as ReturnUrl.
        root.WaitForAssertion(() => Assert.EndsWith("/login?ReturnUrl=impressum", app.Navigation.Uri));
    }
}
