/*
 * Drives the tag screens through the rendered app as the admin: the patient tag list, the users
 * list with its tag column and row actions, the relationship list with its tag filter, and the
 * registration dialog with a package's tags. Each test builds its own TestApp, signs in and opens
 * a page with Start. Some tests first set up data through the services or a PATCH to the backend,
 * and some end by reading the backend's Store to see what was saved. The private helpers find
 * rows, dialog buttons, checkboxes and package options by their visible text, retrying inside
 * WaitForAssertion until they render or Wait runs out.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
using Velranex.Backend;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UserRelationship;
using Velranex.Tag.Interfaces.Services;

namespace Velranex.Tests.Tag;

/// <summary>
/// The Tag jobs as a signed-in admin does them, against the seeded tags (seed.tag.json: 1
/// Diabetic, 2 Allergic, 3 Pregnant) and the Core pages' seed (seed.corepages.json).
/// </summary>
public class TagJobTests
{
    /// <summary>
    /// The longest time each WaitForAssertion retry loop gets before its assertion counts as
    /// failed.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task CreateEditAndDeleteAPatientTag()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("patienttag");
        // The seeded Diabetic tag in the table body shows that the list has loaded before any
        // button is clicked.
        root.WaitForAssertion(() => Assert.Contains("Diabetic", root.Find("tbody").TextContent), Wait);

        // Create: an empty name is refused and the dialog stays; with a name the tag is listed.
        root.Find("button[title=NewTag]").Click();
        root.WaitForElement(".mud-dialog");
        ClickDialogButton(root, "Save");
        root.WaitForAssertion(() => Assert.NotEmpty(root.FindAll(".mud-snackbar")), Wait);
        Assert.NotEmpty(root.FindAll(".mud-dialog"));
        // The input that is not read-only is the name field. ChangeAsync sets its value as a
        // finished edit.
        await root.Find(".mud-dialog input:not([readonly])").ChangeAsync(new ChangeEventArgs { Value = "Smoker" });
        ClickDialogButton(root, "Save");
        root.WaitForAssertion(() => Assert.Contains("Smoker", root.Find("tbody").TextContent), Wait);
        // The dialog closes only after a successful save.
        Assert.Empty(root.FindAll(".mud-dialog"));

        // Edit the new tag's name.
        Row(root, "Smoker").QuerySelectorAll("button")[0].Click();
        // On a tag row, button 0 is edit and button 1 is delete. The test waits for the edit
        // dialog's name field, then gives it the new name.
        await root.WaitForElement(".mud-dialog input:not([readonly])").ChangeAsync(new ChangeEventArgs { Value = "Former smoker" });
        ClickDialogButton(root, "Save");
        root.WaitForAssertion(() => Assert.Contains("Former smoker", root.Find("tbody").TextContent), Wait);

        // Delete it after the warning.
        Row(root, "Former smoker").QuerySelectorAll("button")[1].Click();
        // The warning dialog is recognised by its ConfirmTagDelete text before Delete is pressed.
        root.WaitForAssertion(() => Assert.Contains("ConfirmTagDelete", root.Find(".mud-dialog").TextContent), Wait);
        ClickDialogButton(root, "Delete");
        // Contains is case-sensitive, so lower-case smoker matches only the Former smoker row, and
        // that row must be gone.
        root.WaitForAssertion(() => Assert.DoesNotContain("smoker", root.Find("tbody").TextContent), Wait);
        // The next tag gets a new id, not the deleted one's (4, after the seeded 1-3).
        Assert.Equal(5, (int)app.Backend.Services.GetRequiredService<Store>().Create("tag", new JObject(), 1)["EntryId"]!);
    }

    [Fact]
    public async Task UsersListShowsEachUsersTags()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // Giving the doctor user the Diabetic tag before Start means the users list shows it on
        // its first load.
        await app.Context.Services.GetRequiredService<ITagService>().AddTagToUser(2, 1);

        var root = app.Start("users");

        // The doctor row shows Diabetic and the header has the UserTags column, while the admin
        // row, matched by admin@, has no tag.
        root.WaitForAssertion(() => Assert.Contains("Diabetic", Row(root, "doctor").TextContent), Wait);
        Assert.Contains("UserTags", root.Find("thead").TextContent);
        Assert.DoesNotContain("Diabetic", Row(root, "admin@").TextContent);
    }

    [Fact]
    public async Task AddATagToAUserAndRemoveItFromTheRowAction()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("users");
        // Clicking inside WaitForAssertion retries until the admin row and its NewTag button have
        // rendered.
        root.WaitForAssertion(() => Row(root, "admin@").QuerySelector("button[title=NewTag]")!.Click(), Wait);

        // The dialog offers every tag, the first one chosen.
        ClickDialogButton(root, "Save");
        // Saving without choosing keeps the preselected first tag, Diabetic, which then shows in
        // the admin row.
        root.WaitForAssertion(() => Assert.Contains("Diabetic", Row(root, "admin@").TextContent), Wait);

        // Removing the tag takes Delete and then Ok, each clicked once its dialog button has
        // rendered.
        Row(root, "admin@").QuerySelector("button[title=DeleteTag]")!.Click();
        ClickDialogButton(root, "Delete");
        ClickDialogButton(root, "Ok");
        root.WaitForAssertion(() => Assert.DoesNotContain("Diabetic", Row(root, "admin@").TextContent), Wait);
        // With no tag left, the row no longer offers a DeleteTag button.
        Assert.Null(Row(root, "admin@").QuerySelector("button[title=DeleteTag]"));
    }

    [Fact]
    public async Task RelationshipsShowTheirTagsAndFilterByTag()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // A relationship from user 1 to user 2 carrying tag 2 (Allergic) is added, so the list
        // shows two rows before any filtering.
        await app.Context.Services.GetRequiredService<IUserRelationshipService>()
            .Create(new UserRelationship { UpperId = 1, LowerId = 2, TypeId = 2, TagIds = new() { 2 } });
        var root = app.Start("userrelationship");
        root.WaitForAssertion(() => Assert.Equal(2, root.FindAll("tbody tr").Count), Wait);
        Assert.Contains("Allergic", root.Find("tbody").TextContent);

        // The Tag filter's input is reached through its label's parent element. Clicking the input
        // opens the autocomplete list.
        root.FindAll("label").First(x => x.TextContent == "Tag").ParentElement!.QuerySelector("input")!.Click();
        root.WaitForAssertion(() => root.FindAll(".autocomplete-list-element").First(x => x.TextContent.Contains("Allergic")).Click(), Wait);

        // Choosing Allergic leaves only the relationship that carries it.
        root.WaitForAssertion(() => Assert.Single(root.FindAll("tbody tr")), Wait);
        Assert.Contains("Allergic", root.Find("tbody").TextContent);
    }

    [Fact]
    public async Task RegistrationWithAPackageOffersItsTagsWithTheMandatoryOnesLocked()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // The package is changed directly at the backend. The user gets Diabetic as mandatory and
        // Allergic as available. The package's one relationship gets Pregnant as available and no
        // mandatory tag.
        await Patch(app, "user_creation_package/1", new
        {
            MandatoryTagIds = new[] { 1 },
            AvailableTagIds = new[] { 2 },
            Relationships = new[] { new { EntryId = 1, TypeId = 1, RegisteredUserIsLower = true, MinCount = 1, MaxCount = 2, AvailableTagIds = new[] { 3 }, MandatoryTagIds = new int[0] } }
        });
        var root = app.Start("users");
        // The click retries until the button titled Title has rendered.
        root.WaitForAssertion(() => root.Find("button[title=Title]").Click(), Wait);
        // The dialog lists the packages before their tags have loaded (the relationship types load
        // last), and a relationship row keeps the tags its package had when it was made: the
        // package is picked again once the dialog has loaded.
        PickPackage(root, "Patient with a doctor");
        // The relationship type name showing up means the dialog has loaded its last data.
        root.WaitForAssertion(() => Assert.Contains("Doctor - patient", root.Find(".mud-dialog").TextContent), Wait);
        // Switching away and then back picks the package again, so its rows are rebuilt from the
        // loaded tags.
        PickPackage(root, "WithoutPackage");
        PickPackage(root, "Patient with a doctor");

        // Three checkboxes are expected: Diabetic and Allergic for the user, and Pregnant for the
        // relationship.
        root.WaitForAssertion(() => Assert.Equal(3, root.FindAll(".mud-dialog label.mud-checkbox").Count), Wait);
        // The mandatory tag is both ticked and locked; the available tag is neither.
        Assert.True(TagBox(root, "Diabetic").HasAttribute("checked") && TagBox(root, "Diabetic").HasAttribute("disabled"));
        Assert.False(TagBox(root, "Allergic").HasAttribute("checked") || TagBox(root, "Allergic").HasAttribute("disabled"));

        // A tag ticked for the relationship goes with the relationship the registration creates.
        await TagBox(root, "Pregnant").ChangeAsync(new ChangeEventArgs { Value = true });
        // Name, user name and email are each typed into the field found by its label.
        foreach (var (label, value) in new[] { ("Name", "Tim Tagged"), ("UserName", "tim"), ("Email", "tim@velranex.hu") })
            await root.FindAll(".mud-dialog .mud-input-control").First(x => x.QuerySelector("label")?.TextContent.Trim() == label).QuerySelector("input")!.ChangeAsync(new ChangeEventArgs { Value = value });
        // Typing into UpperUser starts a search, and the doctor user is then chosen from the open
        // popover list.
        root.FindAll(".mud-dialog .mud-input-control").First(x => x.QuerySelector("label")?.TextContent.Trim() == "UpperUser").QuerySelector("input")!.Input("doc");
        root.WaitForAssertion(() => root.FindAll(".mud-popover-open .mud-list-item").First(x => x.TextContent.Contains("Doctor User")).Click(), Wait);
        ClickDialogButton(root, "Save");

        // The new-password text in the last open dialog shows that the registration went through.
        root.WaitForAssertion(() => Assert.Contains("NewPasswordforTheUser", root.FindAll(".mud-dialog").Last().TextContent), Wait);
        // Relationships with user 2 as the upper side are read back, and the one whose lower user
        // is the new user is picked out.
        var relationships = await app.Context.Services.GetRequiredService<IUserRelationshipService>().GetWithUserData(new QueryObject().AddFilter("UpperId", 2));
        // The relationship holds only the ticked Pregnant tag. The user record in the Store holds
        // only the mandatory Diabetic tag, since Allergic was never ticked.
        Assert.Equal(new[] { 3 }, relationships.Single(x => x.LowerUser?.Username == "tim").TagIds);
        Assert.Equal(new[] { 1 }, app.Backend.Services.GetRequiredService<Store>().Users.Single(u => (string?)u["Username"] == "tim").SelectToken("BaseData.UserTagIds")?.ToObject<int[]>());
    }

    private static void PickPackage(IRenderedComponent<Velranex.App.App> root, string package)
    {
        // Opens the select whose text mentions Package, then clicks the option whose trimmed text
        // equals the given name. Both steps retry until rendered.
        root.WaitForAssertion(() => root.FindAll(".mud-dialog .mud-input-control.mud-select").First(x => x.TextContent.Contains("Package")).Click(), Wait);
        root.WaitForAssertion(() => root.FindAll(".mud-popover-open .mud-list-item").First(x => x.TextContent.Trim() == package).Click(), Wait);
    }

    /// <summary>
    /// Returns the input of the first dialog checkbox whose label contains the tag name.
    /// </summary>
    private static AngleSharp.Dom.IElement TagBox(IRenderedComponent<Velranex.App.App> root, string tag)
        => root.FindAll(".mud-dialog label.mud-checkbox").First(x => x.TextContent.Contains(tag)).QuerySelector("input")!;

    /// <summary>Changes a row of the stand-in as the signed-in user.</summary>
    private static async Task Patch(TestApp app, string path, object changes)
    {
        var client = app.Backend.CreateClient();
        // The bearer token is the Value field of the JSON that SignIn stored under loginToken in
        // session storage.
        client.DefaultRequestHeaders.Authorization = new("Bearer", (string)JObject.Parse(app.Storage.Session["loginToken"])["Value"]!);
        var response = await client.PatchAsync(path, new StringContent(JsonConvert.SerializeObject(changes), Encoding.UTF8, "application/json"));
        // Fails the test unless the backend answers with IsSuccessful set to true.
        Assert.True((bool)JObject.Parse(await response.Content.ReadAsStringAsync())["IsSuccessful"]!);
    }

    /// <summary>
    /// Returns the first table-body row containing the text, and throws if there is none.
    /// </summary>
    private static AngleSharp.Dom.IElement Row(IRenderedComponent<Velranex.App.App> root, string text)
        => root.FindAll("tbody tr").First(x => x.TextContent.Contains(text));

    /// <summary>
    /// Takes the last matching dialog button, so when dialogs are stacked the button of the latest
    /// rendered one is clicked.
    /// </summary>
    private static void ClickDialogButton(IRenderedComponent<Velranex.App.App> root, string text)
        => root.WaitForAssertion(() => root.FindAll(".mud-dialog button").Last(x => x.TextContent.Trim() == text).Click(), Wait);
}
