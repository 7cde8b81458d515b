/*
 * Renders the app at the login address without signing in. It checks that the public layout shows
 * the username and password fields, a Login button and a link to registration.
 */
using Bunit;

namespace Velranex.Tests;

public class StartTests
{
    [Fact]
    public async Task StartShowsTheLoginPageInThePublicLayout()
    {
        await using var app = new TestApp();

        var root = app.Start("login");

        root.WaitForAssertion(() =>
        {
            Assert.NotNull(root.Find("input[autocomplete=username]"));
            Assert.NotNull(root.Find("input[type=password]"));
            Assert.Contains(root.FindAll("button"), x => x.TextContent.Trim() == "Login");
            Assert.NotNull(root.Find("a[href='./registration']"));
        });
    }
}
