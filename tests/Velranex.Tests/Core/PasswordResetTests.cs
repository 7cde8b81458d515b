/*
 * Walks the forgotten-password flow against the backend, reading the backend's Store to see the
 * reset token it issued. The token is then passed in the login route's ResetToken query, which
 * opens the new-password dialog. Saving removes the token from the store. A sign-in with the new
 * password must then succeed and leave a login token in session storage.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Velranex.Backend;

namespace Velranex.Tests.Core;

public class PasswordResetTests
{
    [Fact]
    public async Task ResetLinkSetsANewPasswordThatSignsIn()
    {
        await using var app = new TestApp();
        var store = app.Backend.Services.GetRequiredService<Store>();
        var root = app.Start("login");

        root.WaitForState(() => root.FindAll("button").Any(x => x.TextContent.Contains("ForgottenPassword")));
        root.FindAll("button").First(x => x.TextContent.Contains("ForgottenPassword")).Click();
        root.WaitForElement(".mud-dialog input").Change("doctor");
        root.FindAll(".mud-dialog button").First(x => x.TextContent.Contains("Send")).Click();
        // The request reaches the backend, so the test waits until exactly one token is held in
        // the store.
        root.WaitForAssertion(() => Assert.Single(store.ResetTokens));

        root = app.Start("login?ResetToken=" + store.ResetTokens.Keys.Single());
        // The dialog's two password inputs take the new password and its repetition.
        var fields = root.WaitForElements(".mud-dialog input[type=password]");
        fields[0].Change("NewSecret1!");
        fields[1].Change("NewSecret1!");
        root.FindAll(".mud-dialog button").First(x => x.TextContent.Contains("Save")).Click();

        // An empty token store shows that the save went through and used up the token.
        root.WaitForAssertion(() => Assert.Empty(store.ResetTokens));
        await app.SignIn("doctor", "NewSecret1!");
        Assert.True(app.Storage.Session.ContainsKey("loginToken"));
    }
}
