/*
 * Drives the app's sign-in page end to end through bUnit. Each test builds a TestApp, starts it at
 * a route and fills the login form through SignInWithForm. It then checks where navigation ends,
 * what the markup shows and which browser storage holds the loginToken key. The cases are a
 * return-URL redirect, the remember-me switch from session to local storage, a wrong password,
 * empty fields and a token that already exists.
 */
using Bunit;

namespace Velranex.Tests.Core;

public class SignInTests
{
    /// <summary>
    /// Fills and submits the login form on the rendered App. It waits only for the username field,
    /// so the password field, checkbox and button must be rendered by then. First throws if no
    /// button's trimmed text is exactly Login.
    /// </summary>
    private static void SignInWithForm(IRenderedComponent<Velranex.App.App> root, string username, string password, bool rememberMe = false)
    {
        root.WaitForElement("input[autocomplete=username]").Input(username);
        root.Find("input[type=password]").Input(password);
        if (rememberMe)
            root.Find("input[type=checkbox]").Change(true);
        root.FindAll("button").First(x => x.TextContent.Trim() == "Login").Click();
    }

    [Fact]
    public async Task SeededUserSignsInAndLandsOnTheReturnUrl()
    {
        await using var app = new TestApp();
        // Starting signed out at users should show the login form first, then return to /users
        // after a successful sign-in.
        var root = app.Start("users");

        SignInWithForm(root, "admin", "Admin123!");

        root.WaitForAssertion(() => Assert.Contains("Doctor User", root.Markup));
        Assert.EndsWith("/users", app.Navigation.Uri);
        // Without remember-me the token must be in session storage only.
        Assert.True(app.Storage.Session.ContainsKey("loginToken"));
        Assert.False(app.Storage.Local.ContainsKey("loginToken"));
    }

    [Fact]
    public async Task RememberMeKeepsTheTokenInLocalStorage()
    {
        await using var app = new TestApp();
        var root = app.Start("login");

        SignInWithForm(root, "admin", "Admin123!", rememberMe: true);

        root.WaitForAssertion(() => Assert.EndsWith("/index", app.Navigation.Uri));
        Assert.True(app.Storage.Local.ContainsKey("loginToken"));
    }

    [Fact]
    public async Task WrongPasswordShowsTheLoginError()
    {
        await using var app = new TestApp();
        var root = app.Start("login");

        SignInWithForm(root, "admin", "wrong");

        root.WaitForAssertion(() => Assert.Contains("ErrorLogin", root.Markup));
        Assert.EndsWith("/login", app.Navigation.Uri);
        // A failed sign-in stores no token, so session storage stays empty.
        Assert.Empty(app.Storage.Session);
    }

    [Fact]
    public async Task EmptyFieldsAreRefused()
    {
        await using var app = new TestApp();
        var root = app.Start("login");

        root.WaitForElement("button");
        root.FindAll("button").First(x => x.TextContent.Trim() == "Login").Click();

        root.WaitForAssertion(() => Assert.Contains("EnterUsernamePassword", root.Markup));
        Assert.Empty(app.Storage.Session);
    }

    [Fact]
    public async Task AValidTokenSkipsTheForm()
    {
        await using var app = new TestApp();
        // SignIn puts a valid token in place before the app renders, so the login route redirects
        // straight to /index.
        await app.SignIn();

        var root = app.Start("login");

        root.WaitForAssertion(() => Assert.EndsWith("/index", app.Navigation.Uri));
    }
}
