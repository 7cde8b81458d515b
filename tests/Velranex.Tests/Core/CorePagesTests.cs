/*
 * Drives the Core pages through bUnit as the signed-in admin. Each test builds its own TestApp,
 * signs in, starts a route, then finds elements by CSS selectors and label text. It waits with
 * WaitForAssertion, because the pages fill asynchronously from the backend. The private helpers
 * share one pattern: find a MudBlazor control by its label or icon, act on it, and, where a
 * popover list opens, retry the item click until the item appears. Some tests also check the
 * outcome outside the markup, by calling the backend's sign-in endpoint or an app service
 * directly.
 */
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Views.Components.CommonWizzardStep;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.Components.User;
using Microsoft.AspNetCore.Components;

namespace Velranex.Tests.Core;

/// <summary>
/// The Core pages as the signed-in admin uses them, against the stand-in's seed
/// (seed.corepages.json): roles, creation packages, the registration code WELCOME-2025,
/// relationship types 1 (doctor - patient) and 2 (guardian - ward), relationship 1 (doctor is
/// admin's doctor), catalogues, two event log entries and the EESZT feed file.
/// </summary>
public class CorePagesTests
{
    /// <summary>
    /// Upper bound for every wait in this class. A render right after an action usually does not
    /// yet show the result, because the pages load through the backend client.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Returns the first body row whose text contains the value. First throws when no row matches,
    /// and that is what lets a WaitForAssertion around it retry until the row renders.
    /// </summary>
    private static IElement Row(IRenderedComponent<Velranex.App.App> root, string text)
        => root.FindAll("tbody tr").First(x => x.TextContent.Contains(text));

    /// <summary>The button whose icon draws the paths of the given MudBlazor icon.</summary>
    private static IElement Button(IEnumerable<IElement> buttons, string icon)
    {
        // Pulls each path data value out of the icon's SVG markup string. A button matches when
        // its SVG has a path carrying each of those values, so an icon made of several paths must
        // match on all of them.
        var paths = Regex.Matches(icon, "d=\"([^\"]+)\"").Select(x => x.Groups[1].Value).ToList();
        return buttons.First(b => paths.All(p => b.QuerySelectorAll("path").Any(x => x.GetAttribute("d") == p)));
    }

    /// <summary>
    /// Last is taken because a second dialog can open over the first, as the generated-password
    /// dialog does after Save. Comparing trimmed text ignores whitespace around the label.
    /// </summary>
    private static IElement DialogButton(IRenderedComponent<Velranex.App.App> root, string text)
        => root.FindAll(".mud-dialog button").Last(x => x.TextContent.Trim() == text);

    /// <summary>Opens the select with the label and clicks the item with the text.</summary>
    private static void Pick(IRenderedComponent<Velranex.App.App> root, string label, string item, string scope = ".mud-dialog")
    {
        // Controls are matched by their label text. With the default scope, only selects inside an
        // open dialog are searched. An empty scope searches the whole page, as the catalogue test
        // needs.
        root.FindAll(scope + " .mud-input-control.mud-select").First(x => Label(x) == label).Click();
        // The item list renders in a popover outside the select. It is therefore found through the
        // open popover and clicked inside the retry until the options have loaded.
        root.WaitForAssertion(() => root.FindAll(".mud-popover-open .mud-list-item").First(x => x.TextContent.Trim() == item).Click(), Wait);
    }

    /// <summary>Types into the user selector with the label and clicks the found user.</summary>
    private static void PickUser(IRenderedComponent<Velranex.App.App> root, string label, string search, string user)
    {
        // Input raises the input event, as typing does, so the selector's search runs. The found
        // item is then matched by containment, since its text holds more than the name.
        root.FindAll(".mud-dialog .mud-input-control").First(x => Label(x) == label).QuerySelector("input")!.Input(search);
        root.WaitForAssertion(() => root.FindAll(".mud-popover-open .mud-list-item").First(x => x.TextContent.Contains(user)).Click(), Wait);
    }

    /// <summary>
    /// Sets a field by its label with a change event. The null-forgiving operator means a matched
    /// control without an input throws.
    /// </summary>
    private static void Type(IRenderedComponent<Velranex.App.App> root, string label, string value, string scope = ".mud-dialog")
        => root.FindAll(scope + " .mud-input-control").First(x => Label(x) == label).QuerySelector("input")!.Change(value);

    /// <summary>
    /// Null when the control has no label, so such a control never matches a label lookup.
    /// </summary>
    private static string? Label(IElement control) => control.QuerySelector("label")?.TextContent.Trim();

    /// <summary>Whether the stand-in signs the user in with the password.</summary>
    private static async Task<bool> SignsIn(TestApp app, string username, string password)
    {
        // Posts straight to the backend's login endpoint, bypassing the app. The answer therefore
        // reflects what the backend stored, not what a page displayed.
        var response = await app.Backend.CreateClient().PostAsync("auth/login", new StringContent(
            Newtonsoft.Json.JsonConvert.SerializeObject(new { Username = username, Password = password }), System.Text.Encoding.UTF8, "application/json"));
        // Reads the IsSuccessful flag from the JSON reply body.
        return (bool)Newtonsoft.Json.Linq.JObject.Parse(await response.Content.ReadAsStringAsync())["IsSuccessful"]!;
    }

    [Fact]
    public async Task EesztRssShowsTheFeedsItems()
    {
        await using var app = new TestApp();
        await app.SignIn();

        var root = app.Start("eesztrss");

        // The feed file yields three cards. The text and link checks confirm that the cards carry
        // the feed's items.
        root.WaitForAssertion(() => Assert.Equal(3, root.FindAll(".mud-card").Count), Wait);
        Assert.Contains("TERVEZETT KARBANTARTÁS", root.Markup);
        Assert.Contains("rss.office.eeszt.gov.hu", root.Find(".mud-card a").GetAttribute("href"));
    }

    [Fact]
    public async Task BasesBrowsesThePickedCatalogue()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("bases");
        // The default catalogue lists three rows. Picking another one replaces them with its two
        // rows.
        root.WaitForAssertion(() => Assert.Equal(3, root.FindAll("tbody tr").Count), Wait);

        // This select sits on the page, not in a dialog, hence the empty scope.
        Pick(root, "SelectBase", "Procedure", "");

        root.WaitForAssertion(() => Assert.Equal(2, root.FindAll("tbody tr").Count), Wait);
    }

    [Fact]
    public async Task EventLogListsTheSignInsAndFiltersByMessage()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("eventlog");
        root.WaitForAssertion(() => Assert.Contains("Admin User", Row(root, "User admin signed in.").TextContent), Wait);

        // The last input with this placeholder is the message filter. Typing narrows the rows, and
        // the single remaining row shows that the filter matches message text.
        root.FindAll("input").Last(x => x.GetAttribute("placeholder") == "LogMessage").Input("Failed");

        root.WaitForAssertion(() => Assert.Single(root.FindAll("tbody tr")), Wait);
        Assert.Contains("Failed sign-in as doctor.", root.Find("tbody tr").TextContent);
    }

    [Fact]
    public async Task UsersCreatesAUserWithARole()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("users");
        // Waiting for a seeded row ensures the list has loaded before the add button is looked up.
        root.WaitForAssertion(() => Row(root, "Doctor User"), Wait);

        // The add button has no text, so it is found by its icon's path data.
        Button(root.FindAll("button"), Icons.Material.Filled.PersonAdd).Click();
        root.WaitForAssertion(() => root.Find(".mud-dialog form"), Wait);
        Type(root, "Username", "nurse");
        Type(root, "PersonName", "Nora Nurse");
        Type(root, "Email", "nora@velranex.hu");
        Type(root, "Password", "Nurse123!");
        Pick(root, "Roles", "Doctor");
        // Save is expected to close the dialog and refresh the list, and both are checked below.
        DialogButton(root, "Save").Click();

        root.WaitForAssertion(() => Assert.Contains("Nora Nurse", Row(root, "nora@velranex.hu").TextContent), Wait);
        Assert.Empty(root.FindAll(".mud-dialog"));
    }

    [Fact]
    public async Task UsersCreatesAPatientWithTheirDoctorThroughAPackage()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("users");
        root.WaitForAssertion(() => Row(root, "Doctor User"), Wait);

        Button(root.FindAll("button"), Icons.Material.Filled.PersonAdd).Click();
        root.WaitForAssertion(() => root.Find(".mud-dialog form"), Wait);
        // Picking a package switches the dialog to that package's fields, shown in an expansion
        // panel. The panel is awaited before typing, and its labels differ from the plain form's
        // labels.
        Pick(root, "Package", "Patient with a doctor");
        root.WaitForAssertion(() => root.Find(".mud-dialog .mud-expand-panel"), Wait);
        Type(root, "Name", "Pat Patient");
        Type(root, "UserName", "pat");
        Type(root, "Email", "pat@velranex.hu");
        PickUser(root, "UpperUser", "doc", "Doctor User");
        DialogButton(root, "Save").Click();

        // After saving, a second dialog shows the generated password, so the last dialog is the
        // one read.
        root.WaitForAssertion(() => Assert.Contains("NewPasswordforTheUser", root.FindAll(".mud-dialog").Last().TextContent), Wait);
        // Checks the stored relationship through the app's service. Upper id 2 is the doctor, the
        // id the wizard test below sees for that user, and type 1 is doctor - patient.
        var relationships = await app.Context.Services.GetRequiredService<IUserRelationshipService>().GetWithUserData(new QueryObject().AddFilter("UpperId", 2));
        Assert.Contains(relationships, x => x.LowerUser?.Username == "pat" && x.TypeId == 1);
    }

    [Fact]
    public async Task UsersGivesAUserANewPassword()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // The search query narrows the list to the doctor alone, so the row lookup cannot pick
        // another user.
        var root = app.Start("users?search=doc");
        root.WaitForAssertion(() => Assert.Single(root.FindAll("tbody tr")), Wait);

        Button(Row(root, "Doctor User").QuerySelectorAll("button"), Icons.Material.Filled.Password).Click();
        // The icon opens a confirmation, and Ok inside it triggers the new password.
        root.WaitForAssertion(() => DialogButton(root, "Ok").Click(), Wait);

        root.WaitForAssertion(() => Assert.Contains("NewPasswordforTheUser", root.Find(".mud-dialog").TextContent), Wait);
        // The new password is shown in bold. Signing in with it succeeds while the seeded password
        // fails, which proves the backend replaced the stored password.
        var password = root.Find(".mud-dialog strong").TextContent;
        Assert.True(await SignsIn(app, "doctor", password));
        Assert.False(await SignsIn(app, "doctor", "Doctor123!"));
    }

    [Fact]
    public async Task RelationshipIsCreatedAndDeletedAfterConfirmation()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("userrelationship");
        root.WaitForAssertion(() => Row(root, "Doctor - patient"), Wait);

        Button(root.FindAll("button"), Icons.Material.Filled.Add).Click();
        root.WaitForAssertion(() => root.Find(".mud-dialog input"), Wait);
        // The dialog's first input is the relationship type select. It is clicked directly and its
        // item is picked from the popover.
        root.Find(".mud-dialog input").Click();
        root.WaitForAssertion(() => root.FindAll(".mud-popover-open .mud-list-item").First(x => x.TextContent.Contains("Guardian - ward")).Click(), Wait);
        // The chosen type relabels the two user fields with its upper and lower names, and
        // PickUser then matches on those labels.
        root.WaitForAssertion(() => Assert.Contains("Guardian", root.Find(".mud-dialog").TextContent), Wait);
        PickUser(root, "Guardian", "doc", "Doctor User");
        PickUser(root, "Ward", "adm", "Admin User");
        DialogButton(root, "Save").Click();

        root.WaitForAssertion(() => Row(root, "Guardian - ward"), Wait);
        // Deleting needs the confirmation's Ok. The seeded doctor - patient row must remain
        // afterwards, showing that only the new row went.
        Button(Row(root, "Guardian - ward").QuerySelectorAll("button"), Icons.Material.Filled.Delete).Click();
        root.WaitForAssertion(() => DialogButton(root, "Ok").Click(), Wait);

        root.WaitForAssertion(() => Assert.DoesNotContain("Guardian - ward", root.Find("tbody").TextContent), Wait);
        Assert.Contains("Doctor - patient", root.Find("tbody").TextContent);
    }

    [Fact]
    public async Task RelationshipTypeIsCreatedWithItsNames()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("userrelationshiptype");
        root.WaitForAssertion(() => Row(root, "Guardian - ward"), Wait);

        Button(root.FindAll("button"), Icons.Material.Filled.Add).Click();
        root.WaitForAssertion(() => root.Find(".mud-dialog form"), Wait);
        // The labels are the type's name and the names of its two sides.
        Type(root, "Name", "Nurse - patient");
        Type(root, "UpperName", "Nurse");
        Type(root, "LowerName", "Patient");
        DialogButton(root, "Save").Click();

        root.WaitForAssertion(() => Assert.Contains("Nurse", Row(root, "Nurse - patient").TextContent), Wait);
        Assert.Empty(root.FindAll(".mud-dialog"));
    }

    /// <summary>
    /// The visitor is not signed in: it passes once the stand-in's Program.cs lets
    /// "/registration" and "/registration/fields" through without a token.
    /// </summary>
    [Fact]
    public async Task SelfRegistrationWithACodeCreatesAUserWhoCanSignIn()
    {
        await using var app = new TestApp();
        var root = app.Start("registration");
        // Typed inside the retry because the anonymous page renders the field only after loading.
        // The scope is the page container, as no dialog is involved.
        root.WaitForAssertion(() => Type(root, "RegistrationCode", "WELCOME-2025", ".mud-container"), Wait);

        root.FindAll(".mud-container button").First(x => x.TextContent.Trim() == "Ok").Click();
        // Waits until the accepted code brings up the form's seven inputs.
        root.WaitForAssertion(() => Assert.Equal(7, root.FindAll(".mud-container input").Count), Wait);
        Type(root, "Name", "Reg Istered", ".mud-container");
        Type(root, "UserName", "reg", ".mud-container");
        Type(root, "Email", "reg@velranex.hu", ".mud-container");
        Type(root, "Password", "Secret123!", ".mud-container");
        Type(root, "PasswordConfirm", "Secret123!", ".mud-container");
        root.FindAll(".mud-container button").First(x => x.TextContent.Trim() == "Title").Click();

        // Success is read from the alert. A direct sign-in then proves the user was stored with
        // the chosen password.
        root.WaitForAssertion(() => Assert.Contains("RegistrationSuccess", root.Find(".mud-alert").TextContent), Wait);
        Assert.True(await SignsIn(app, "reg", "Secret123!"));
    }

    [Fact]
    public async Task WizardStepSelectsUsersFromTheListAndByName()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // Bound two ways to both rendered steps. The change callback replaces the list, so every
        // read goes through this variable.
        var selected = new List<UserBaseData>();
        // Wraps the given step type in a popover provider, for its selects and searches, and a
        // cascading EventManager, then binds SelectedUsers in both directions.
        IRenderedComponent<IComponent> Render(Type step) => app.Context.Render(builder =>
        {
            builder.OpenComponent<MudPopoverProvider>(0);
            builder.CloseComponent();
            builder.OpenComponent<CascadingValue<EventManager>>(1);
            builder.AddAttribute(2, "Value", new EventManager());
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent(4, step);
                content.AddAttribute(5, "SelectedUsers", selected);
                content.AddAttribute(6, "SelectedUsersChanged", EventCallback.Factory.Create<List<UserBaseData>>(this, x => selected = x));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        });

        var steps = Render(typeof(SelectUsersStep));
        steps.WaitForAssertion(() => Assert.Contains("Doctor User", steps.Find("tbody").TextContent), Wait);
        // Ticking the row's checkbox raises SelectedUsersChanged, and the doctor's id is 2.
        steps.FindAll("tbody tr.mud-table-row").First(x => x.TextContent.Contains("Doctor User")).QuerySelector("input[type=checkbox]")!.Change(true);
        steps.WaitForAssertion(() => Assert.Equal(2, Assert.Single(selected).EntryId), Wait);

        // The list step is disposed before the next render. The first available scope is then set
        // through IUiService before the by-name step renders.
        await app.Context.DisposeComponentsAsync();
        var uiService = app.Context.Services.GetRequiredService<IUiService>();
        await uiService.SetCurrentScope((await uiService.GetAvailableScopes())!.First());
        var byName = Render(typeof(CustomUserList));
        byName.Find("input").Input("adm");
        byName.WaitForAssertion(() => byName.FindAll(".mud-popover-open .mud-list-item").First(x => x.TextContent.Contains("Admin User")).Click(), Wait);
        // Picking fills the selector's SelectedUser with the admin, id 1. Add then appends it
        // after the doctor, giving ids 2 then 1.
        byName.WaitForAssertion(() => Assert.Equal(1, byName.FindComponent<VelranexUserSelector>().Instance.SelectedUser?.EntryId), Wait);
        Button(byName.FindAll("button"), Icons.Material.Filled.Add).Click();
        byName.WaitForAssertion(() => Assert.Equal(new[] { 2, 1 }, selected.Select(x => x.EntryId)), Wait);

        // Renders the bound list on its own, one body row per selected user.
        var summary = app.Context.Render<SummarySelectedUsersList>(p => p.Add(x => x.Users, selected));
        Assert.Equal(2, summary.FindAll("tbody tr").Count);
    }
}
