/*
 * Runs the prescription pages end to end in bUnit, signed in as admin, and after each job reads
 * the backend `Store`'s "prescription" rows or the rendered table. `SignedIn` builds the `TestApp`
 * and may add an EESZT organisation to admin's live profile before signing in, so the session
 * starts with it. `Open` starts a route and waits for a row text. `Click` and `Field` then act on
 * buttons and labelled inputs, retrying each lookup inside `WaitForAssertion` until the 10-second
 * limit, because dialogs and rows render after backend calls.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Velranex.App;
using Velranex.Backend;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Tests.Prescription;

/// <summary>
/// The prescription jobs as a signed-in admin does them from /ownprescriptions and
/// /userprescriptions, against seed.prescription.json: prescription 1 is admin's (recorded),
/// prescription 2 doctor's (booked and dispensed); doctor (user 2) has the EESZT prescriptions
/// GYSE2026000101 and 102 (importable), 103 (expired) and 104 (revoked), admin 105.
/// </summary>
public class PrescriptionJobTests
{
    /// <summary>
    /// One timeout shared by every wait in these tests.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Signs admin in; with an EESZT organisation in admin's profile when the job reaches EESZT.
    /// </summary>
    private static async Task<TestApp> SignedIn(bool eesztOrganisation = false)
    {
        var app = new TestApp();
        // The profile is changed on the live user row before `SignIn`, so the signed-in session
        // loads it. `At("Profile")!` throws if admin has no `Profile` object.
        if (eesztOrganisation)
            Store(app).Users.First(u => (int?)u.Prop("EntryId") == 1).At("Profile")!["EesztProfile"] =
                JObject.FromObject(new { OrganizationUnits = new[] { new { Nickname = "velranex" } } });
        await app.SignIn();
        return app;
    }

    private static Store Store(TestApp app) => app.Backend.Services.GetRequiredService<Store>();

    /// <summary>
    /// Returns a copy made by `Find`, so each call reads the row as it is at that moment; the
    /// asserts call it inside retries for that reason.
    /// </summary>
    private static JObject Row(TestApp app, int id) => Store(app).Find("prescription", id)!;

    private static IRenderedComponent<App.App> Open(TestApp app, string route, string rowText)
    {
        var root = app.Start(route);
        // The table body must contain the given text before the test goes on.
        root.WaitForAssertion(() => Assert.Contains(rowText, root.Find("tbody").TextContent), Wait);
        return root;
    }

    /// <summary>A button by its text or its title (the row actions).</summary>
    private static void Click(IRenderedComponent<App.App> root, string text)
        => root.WaitForAssertion(() => root.FindAll("button").First(x => x.TextContent.Trim() == text || x.GetAttribute("title") == text).Click(), Wait);

    private static IElement Field(IRenderedComponent<App.App> root, string label)
        => root.Find($"#{root.FindAll("label").First(x => x.TextContent.Trim() == label).GetAttribute("for")}");

    [Fact]
    public async Task OwnPageListsMyPrescriptions()
    {
        await using var app = await SignedIn();

        var root = Open(app, "ownprescriptions", "Admin User");

        Assert.DoesNotContain("Doctor User", root.Find("tbody").TextContent);
        Assert.Contains("StateRecorded", root.Find("tbody").TextContent);
    }

    [Fact]
    public async Task AdministrationPageListsTheChosenUsersPrescriptions()
    {
        await using var app = await SignedIn();

        var root = Open(app, "userprescriptions?UserId=2", "Doctor User");

        Assert.DoesNotContain("Admin User", root.Find("tbody").TextContent);
        Assert.Contains("StateDispensed", root.Find("tbody").TextContent);
    }

    [Fact]
    public async Task AnEmptyNewPrescriptionIsRefusedAndAnEditIsSaved()
    {
        await using var app = await SignedIn();
        // Works on the live row so the change lands in the store: it appends a copy of the first
        // product and gives that copy `EntryId` 2, so the edit dialog shows two products.
        var products = (JArray)Store(app).Live("prescription", 1)!["Products"]!;
        products.Add(products[0].DeepClone());
        products[1]["EntryId"] = 2;
        var root = Open(app, "ownprescriptions", "Admin User");

        Click(root, "NewPrescription");
        root.WaitForAssertion(() => Field(root, "Bno").Click(), Wait);
        root.WaitForAssertion(() => root.Find(".mud-popover-open input").Input("gonarthrosis"), Wait);
        // Exactly one catalogue entry must match "gonarthrosis", and its first word is "(M17.0)".
        // The entry is only listed, never clicked, so Bno stays empty.
        root.WaitForAssertion(() => Assert.Equal("(M17.0)", Assert.Single(root.FindAll(".mud-popover-open .mud-list-item")).TextContent.Split(' ')[0]), Wait);
        Click(root, "Save");
        // The empty Bno stops the save inside the dialog.
        root.WaitForAssertion(() => Assert.Contains("Bno: MustBeFilled", root.Find(".mud-dialog .mud-alert-text-error").TextContent), Wait);
        // Still only the two seeded prescriptions, so the refused save created no row.
        Assert.Equal(2, Store(app).Collection("prescription").Count);
        Click(root, "Cancel");

        Click(root, "EditPrescription");
        root.WaitForAssertion(() => Field(root, "Size").Change("XL"), Wait);
        root.FindAll(".mud-dialog .mud-expansion-panels.mt-3 .mud-expand-panel-header button")[1].Click();
        // Sets the last Size input on the form, the one in the second panel opened just above, to
        // "S".
        root.FindAll("label").Where(x => x.TextContent.Trim() == "Size").Select(x => root.Find($"#{x.GetAttribute("for")}")).Last().Change("S");
        Click(root, "Save");

        root.WaitForAssertion(() => Assert.Equal("XL", (string?)Row(app, 1).SelectToken("Products[0].Size")), Wait);
        // Together with the assertion above, this expects the stored row to end with a single
        // product whose Size is "XL".
        root.WaitForAssertion(() => Assert.Single((JArray)Row(app, 1)["Products"]!), Wait);
    }

    [Fact]
    public async Task AScannedBarcodeOpensItsEesztPrescription()
    {
        await using var app = await SignedIn(eesztOrganisation: true);
        var root = Open(app, "ownprescriptions", "Admin User");

        // The scanned text embeds the number GYSE2026000105, which the opened dialog must show in
        // an input.
        root.WaitForAssertion(() => Field(root, "ScanBarcode").Input("MDPGYSE202600010500000000000000000000000000"), Wait);

        root.WaitForAssertion(() => Assert.Contains(root.FindAll(".mud-dialog input"), x => x.GetAttribute("value") == "GYSE2026000105"), Wait);
    }

    [Fact]
    public async Task TheImportWizardImportsAndBooksTheChosenEesztPrescription()
    {
        await using var app = await SignedIn(eesztOrganisation: true);
        var root = Open(app, "userprescriptions?UserId=2", "Doctor User");

        Click(root, "EesztImport");
        NextStep(root);
        // Ticks the selection input in the wizard row for GYSE2026000102.
        root.WaitForAssertion(() => root.FindAll(".mud-dialog tbody tr").First(x => x.TextContent.Contains("GYSE2026000102")).QuerySelector("input")!.Change(true), Wait);
        NextStep(root);
        root.FindAll(".mud-dialog .mud-radio").First(x => x.TextContent.Contains("ImportAndReservRecipes")).QuerySelector("input")!.Click();
        Click(root, "StartImport");

        // The imported prescription shows up on the page's own table in the booked state.
        root.WaitForAssertion(() => Assert.Contains(root.FindAll("tbody tr"), x => x.TextContent.Contains("GYSE2026000102") && x.TextContent.Contains("StateBooked")), Wait);
    }

    private static void NextStep(IRenderedComponent<App.App> root)
        => root.WaitForAssertion(() => root.FindAll(".mud-dialog button:not([disabled])").First(x => x.InnerHtml.Contains("M8.59 16.59")).Click(), Wait);

    [Fact]
    public async Task TheImportWizardListsTheChosenStatus()
    {
        await using var app = await SignedIn(eesztOrganisation: true);
        var root = Open(app, "userprescriptions?UserId=2", "Doctor User");
        Click(root, "EesztImport");
        NextStep(root);

        void PickStatus(string status)
        {
            // Opens the select whose label reads "EesztStatus", then the second lookup clicks the
            // option with the given text.
            root.WaitForAssertion(() => root.FindAll(".mud-dialog .mud-input-control.mud-select").First(x => x.QuerySelector("label")?.TextContent.Trim() == "EesztStatus").Click(), Wait);
            root.WaitForAssertion(() => root.FindAll(".mud-popover-open .mud-list-item").First(x => x.TextContent.Trim() == status).Click(), Wait);
        }

        PickStatus("Revoked");
        // With "Revoked" chosen, the list holds exactly one row: GYSE2026000104.
        root.WaitForAssertion(() => Assert.Contains("GYSE2026000104", Assert.Single(root.FindAll(".mud-dialog tbody tr")).TextContent), Wait);
        PickStatus("Active");
        // Switching to "Active" gives three rows.
        root.WaitForAssertion(() => Assert.Equal(3, root.FindAll(".mud-dialog tbody tr").Count), Wait);
    }

    [Fact]
    public async Task TheImportWizardShowsOneEesztPrescription()
    {
        await using var app = await SignedIn(eesztOrganisation: true);
        var root = Open(app, "userprescriptions?UserId=2", "Doctor User");

        Click(root, "EesztImport");
        NextStep(root);
        root.WaitForAssertion(() => root.FindAll(".mud-dialog tbody tr").First(x => x.TextContent.Contains("GYSE2026000101")).QuerySelector("button[title=Detail]")!.Click(), Wait);

        // The detail view of GYSE2026000101 is expected to show "NK00000101" in an input and
        // "1015000301 - " in the topmost dialog.
        root.WaitForAssertion(() => Assert.Contains(root.FindAll(".mud-dialog input"), x => x.GetAttribute("value") == "NK00000101"), Wait);
        root.WaitForAssertion(() => Assert.Contains("1015000301 - ", root.FindAll(".mud-dialog").Last().TextContent), Wait);
        Assert.Equal("pár", Field(root, "Unit").GetAttribute("value"));
    }

    [Fact]
    public async Task APatientsEesztPrescriptionsAreListed()
    {
        await using var app = await SignedIn(eesztOrganisation: true);
        var root = Open(app, "userprescriptions?UserId=2", "Doctor User");

        Click(root, "EesztPrescriptions");

        // Only rows holding a GYSE2026 number are counted, so other rows in the dialog don't
        // affect the total of four.
        root.WaitForAssertion(() => Assert.Equal(4, root.FindAll(".mud-dialog tbody tr").Count(x => x.TextContent.Contains("GYSE2026"))), Wait);
    }

    [Fact]
    public async Task TheEszigCardSignsInToEeszt()
    {
        await using var app = await SignedIn(eesztOrganisation: true);
        var root = Open(app, "ownprescriptions", "Admin User");

        Click(root, "EesztLogin");
        var frame = root.WaitForElement("iframe#eeszt_token_frame", Wait);
        var src = frame.GetAttribute("src")!;
        Assert.StartsWith("http://127.0.0.1:19750/eszig/login?redirect_uri=", src);
        // The card client sends the frame to /eSzigRedirect, which shows the token for its state.
        app.Context.JSInterop.Setup<bool>("elementExistsInIFrame", _ => true).SetResult(true);
        // Takes everything after "state=" (6 characters) to the end of the URL, which works
        // because state is the last parameter. It then answers with "eszig-" plus that state, the
        // token form expected for it.
        app.Context.JSInterop.Setup<string>("getElementContentAsTextInIFrame", _ => true).SetResult("eszig-" + src[(src.IndexOf("state=") + 6)..]);
        // Firing onload makes the page read the frame through the two JS calls set up above.
        frame.TriggerEvent("onload", new ProgressEventArgs());

        root.WaitForAssertion(() => Assert.Contains("EesztLoginSucceeded", root.Markup), Wait);
    }

    [Fact]
    public async Task APrescriptionIsBooked()
    {
        await using var app = await SignedIn();
        var root = Open(app, "ownprescriptions", "Admin User");

        Click(root, "Book");
        // The booking dialog is ready once a disabled input holds the patient name "Admin User".
        root.WaitForElement(".mud-dialog input[value='Admin User'][disabled]", Wait);
        Click(root, "Save");

        root.WaitForAssertion(() => Assert.Contains("StateBooked", root.Find("tbody").TextContent), Wait);
        // Booking writes a dispense timestamp into the prescription row.
        Assert.NotNull(Row(app, 1)["DispenseData"]?["DispenseTimestamp"]);
    }

    [Fact]
    public async Task ABookedPrescriptionIsDispensed()
    {
        await using var app = await SignedIn();
        // Books prescription 1 through the service, timestamped one minute back, with the patient
        // copied from the row. The page then opens on the booked state.
        await app.Context.Services.GetRequiredService<IDispenseService>().CreateDispense(1, new Dispense { DispenseTimestamp = DateTimeOffset.Now.AddMinutes(-1), Patient = Row(app, 1).SelectToken("PrescriptionData.Patient")!.ToObject<Patient>() });
        var root = Open(app, "ownprescriptions", "StateBooked");

        Click(root, "Dispense");
        root.WaitForAssertion(() => Field(root, "ElectronicReceipt").Change("R-1"), Wait);
        root.WaitForAssertion(() => Field(root, "SubsidizationCategory").Click(), Wait);
        // Chooses the subsidy option whose text contains "70% |".
        root.WaitForAssertion(() => root.FindAll(".mud-list-item").First(x => x.TextContent.Contains("70% |")).Click(), Wait);
        Click(root, "Save");

        root.WaitForAssertion(() => Assert.Contains("StateDispensed", root.Find("tbody").TextContent), Wait);
        // After dispensing, the row carries the dispensed product's code and the receipt entered
        // above.
        Assert.Equal("1015000301", (string?)Row(app, 1).SelectToken("DispensedProducts[0].Ttt.Code"));
        Assert.Equal("R-1", (string?)Row(app, 1).SelectToken("DispenseData.HandoverReceipt"));

        Click(root, "EditDispense");
        root.WaitForElement(".mud-dialog input[value='Admin User'][disabled]", Wait);
        Field(root, "ElectronicReceipt").Change("R-2");
        root.Find(".mud-dialog .border-dashed button").Click();
        // Clicking the dashed-border button must first produce an input error in the product
        // panels; the next line opens the first panel header.
        root.WaitForElement(".mud-dialog .mud-expansion-panels.mt-3 .mud-input-error", Wait);
        root.Find(".mud-dialog .mud-expansion-panels.mt-3 .mud-expand-panel-header button").Click();
        // Reads the `Dispense` component's bound data to confirm the edited receipt "R-2" is still
        // held before saving.
        root.WaitForAssertion(() => Assert.Equal("R-2", root.FindComponent<Velranex.Prescription.Views.Components.Dispense.Dispense>().Instance.Data.HandoverReceipt), Wait);
        Click(root, "Save");
        root.WaitForAssertion(() => Assert.Equal("R-2", (string?)Row(app, 1).SelectToken("DispenseData.HandoverReceipt")), Wait);
    }

    [Fact]
    public async Task TheDispenseReceiptIsPrinted()
    {
        await using var app = await SignedIn();
        var root = Open(app, "userprescriptions?UserId=2", "Doctor User");
        // The browser check returns "FireFox".
        app.Context.JSInterop.Setup<string>("identifyBrowser").SetResult("FireFox");

        Click(root, "PrintReceipt");
        Click(root, "Ok");

        // Printing counts as done once `openFile` is called with "kiadas.pdf" as its second
        // argument.
        root.WaitForAssertion(() => Assert.Contains(app.Context.JSInterop.Invocations, x => x.Identifier == "openFile" && (string)x.Arguments[1]! == "kiadas.pdf"), Wait);
    }

    [Fact]
    public async Task ARemarkIsEntered()
    {
        await using var app = await SignedIn();
        var root = Open(app, "ownprescriptions", "Admin User");

        Click(root, "EditRemark");
        root.WaitForAssertion(() => root.Find(".mud-dialog textarea").Input("Call the patient"), Wait);
        Click(root, "Save");

        // The remark is stored on the prescription row itself.
        root.WaitForAssertion(() => Assert.Equal("Call the patient", (string?)Row(app, 1)["Remark"]), Wait);
    }
}
