/*
 * Drives the profile page through bUnit against the in-memory backend, then checks the backend
 * `Store` rows to confirm each edit reached the server. Each UI test makes its own `TestApp`,
 * signs in, and opens "profile" through `OpenProfile`. The helpers then find inputs by their label
 * text, wait for late-rendering elements, and click buttons by caption. The last test calls
 * `PersonalProfileValidator` directly, with no rendering.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Velranex.Backend;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared;
using Velranex.Core.Validators.User.Profile;

namespace Velranex.Tests.Core;

public class ProfileTests
{
    /// <summary>
    /// Reads the `Store`'s own user objects rather than copies, so each call sees what the backend
    /// holds at that moment. `Single` throws unless exactly one user has that `EntryId`.
    /// </summary>
    private static JObject User(TestApp app, int id) => app.Backend.Services.GetRequiredService<Store>().Users.Single(u => (int)u["EntryId"]! == id);

    private static IRenderedComponent<Velranex.App.App> OpenProfile(TestApp app)
    {
        var root = app.Start("profile");
        // The form counts as loaded once a label reading "Name" exists; until then `Field` lookups
        // would throw.
        root.WaitForState(() => root.FindAll("label").Any(x => x.TextContent.Trim() == "Name"), TimeSpan.FromSeconds(10));
        return root;
    }

    /// <summary>
    /// Resolves an input through its label's `for` attribute. `First` throws if no label has that
    /// exact trimmed text.
    /// </summary>
    private static IElement Field(IRenderedComponent<Velranex.App.App> root, string label)
        => root.Find("#" + root.FindAll("label[for]").First(x => x.TextContent.Trim() == label).GetAttribute("for"));

    private static IElement Wait(IRenderedComponent<Velranex.App.App> root, string selector, Func<IElement, bool>? match = null)
    {
        // A local function, so the same lookup runs before the wait, during it, and again for the
        // returned element.
        IElement? Found() => root.FindAll(selector).FirstOrDefault(match ?? (_ => true));
        // Skips the wait when the element is already there. `WaitForState` throws after 5 seconds
        // if it never appears.
        if (Found() == null)
            root.WaitForState(() => Found() != null, TimeSpan.FromSeconds(5));
        return Found()!;
    }

    private static void ClickButton(IRenderedComponent<Velranex.App.App> root, string text, string scope = "")
        => Wait(root, (scope + " button").Trim(), x => x.TextContent.Trim() == text).Click();

    [Fact]
    public async Task ChangedNameIsSaved()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = OpenProfile(app);

        Field(root, "Name").Change("Ada Admin");
        Field(root, "Email").Change("ada@velranex.hu");
        ClickButton(root, "Save");

        // Saving goes through the backend asynchronously, so the assertion is retried until the
        // stored profile name changes.
        root.WaitForAssertion(() => Assert.Equal("Ada Admin", (string?)User(app, 1).SelectToken("Profile.PersonalProfile.Name")));
        // Checked only after the profile name is in, which shows that one save also writes the
        // name into `BaseData`.
        Assert.Equal("Ada Admin", (string?)User(app, 1).SelectToken("BaseData.PersonName"));
    }

    [Fact]
    public async Task UploadedPictureIsServedAndRemovedFromTheProfile()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var store = app.Backend.Services.GetRequiredService<Store>();
        var attachments = app.Context.Services.GetRequiredService<IAttachmentService>();
        var users = app.Context.Services.GetRequiredService<IUserService>();

        // Uploads three bytes as a PNG profile picture. The returned id is then read back, and put
        // into the user's profile on the following line so that the page shows it.
        var (id, uploaded) = await attachments.UploadFile(new MemoryStream(new byte[] { 1, 2, 3 }), "image/png", Attachment.AttachmentType.ProfilePicture, 1);
        Assert.True(uploaded);
        var (bytes, mimeType) = await users.GetProfilePicture(id!.Value);
        Assert.Equal(new byte[] { 1, 2, 3 }, bytes);
        Assert.Equal("image/png", mimeType);
        ((JObject)User(app, 1).SelectToken("Profile.PersonalProfile")!)["ProfilePictureId"] = id;

        var root = OpenProfile(app);
        Wait(root, ".mud-fab", x => x.ParentElement!.QuerySelector("#personal-profile-picture-img") != null).Click();
        ClickButton(root, "Ok", ".mud-dialog");
        // A fixed pause gives any deletion time to happen. The next line then shows that the first
        // confirmation alone leaves the attachment in place.
        await Task.Delay(1000);
        Assert.NotNull(store.Find("attachment", id.Value));
        Wait(root, ".mud-fab", x => x.ParentElement!.QuerySelector("#personal-profile-picture-img") != null).Click();
        Wait(root, ".mud-dialog .mud-icon-button");
        // Relies on the order of the dialog's icon buttons: the item at index 1 is the one this
        // test expects to lead to the removal asserted below.
        root.FindAll(".mud-dialog .mud-icon-button")[1].Click();
        ClickButton(root, "Ok", ".mud-dialog");

        root.WaitForAssertion(() => Assert.Null(store.Find("attachment", id.Value)));
        root.WaitForAssertion(() => Assert.Equal(JTokenType.Null, User(app, 1).SelectToken("Profile.PersonalProfile.ProfilePictureId")!.Type));
    }

    [Fact]
    public async Task DiseasePickedFromTheCatalogueIsAddedToTheMedicalHistory()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // A created user gets an empty medical part and, not being a health professional, no other part.
        var created = await app.Context.Services.GetRequiredService<IUserService>().CreateUser(new() { Username = "nora", Password = "Nora123!", PersonName = "Nora New", EmailAddress = "nora@velranex.hu" }, new() { "R_Patient" });
        // Signs in again as the newly created user, so the profile opened is theirs.
        await app.SignIn("nora", "Nora123!");
        var root = OpenProfile(app);

        // Finds the paper section whose paragraph reads "ChronicDisease" and clicks its first
        // button.
        Wait(root, ".mud-paper", x => x.QuerySelector("p")?.TextContent == "ChronicDisease").QuerySelector("button")!.Click();
        Wait(root, ".mud-dialog input").Input("hyper");
        Wait(root, ".mud-popover .mud-list-item", x => x.TextContent.Contains("I10")).Click();
        ClickButton(root, "Save", ".mud-dialog");
        root.WaitForAssertion(() => Assert.Contains("[I10] Essential hypertension", root.Markup));
        ClickButton(root, "Save");

        // Looks the user up by the id returned from `CreateUser`, not a seeded id.
        root.WaitForAssertion(() => Assert.Equal("I10", (string?)User(app, created!.EntryId).SelectToken("Profile.MedicalProfile.ChronicDisease[0].IcdCode")));
    }

    [Fact]
    public async Task EditedUsernameIsStored()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = OpenProfile(app);

        ClickButton(root, "EditUsername");
        Wait(root, ".mud-dialog input").Input("administrator");
        // Renaming takes two dialogs: the edit is saved, then confirmed with Ok.
        ClickButton(root, "Save", ".mud-dialog");
        ClickButton(root, "Ok", ".mud-dialog");

        root.WaitForAssertion(() => Assert.Equal("administrator", (string?)User(app, 1)["Username"]));
        // The new username is expected both at the top level of the user row and in `BaseData`.
        Assert.Equal("administrator", (string?)User(app, 1).SelectToken("BaseData.Username"));
    }

    [Fact]
    public void SsnIsCheckedOnlyAgainstAConfiguredPattern()
    {
        var profile = new PersonalProfile { Name = "Ada", PersonalContact = new PersonalContact { Email = "ada@example.org" }, SocialSecurityNumber = "12" };
        var localization = new LocalizationService();

        // With no settings, "12" passes. With the `SsnPattern` `^\d{9}$`, "12" fails and
        // "123456789" (nine digits) passes.
        Assert.True(new PersonalProfileValidator(localization, null!).Validate(profile).IsValid);
        var settings = new ValidatorsSettings { CustomRegEx = new() { ["SsnPattern"] = @"^\d{9}$" } };
        Assert.False(new PersonalProfileValidator(localization, settings).Validate(profile).IsValid);
        profile.SocialSecurityNumber = "123456789";
        Assert.True(new PersonalProfileValidator(localization, settings).Validate(profile).IsValid);
    }
}
