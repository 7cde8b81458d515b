/*
 * Drives the finance and report pages of the prescription module through bUnit and checks their
 * effect in the backend's Store. The Store is a JSON document store addressed by collection name
 * and id. Shared helpers sign in, reach services and the Store, prepare prescription 1 through the
 * dispense and finance services, and find buttons, labelled fields and dialog selects by visible
 * text. Each test opens its page with Open, and the helpers wrap every lookup in WaitForAssertion
 * with the ten-second Wait because the pages update asynchronously. Several helpers are internal
 * so FinanceReportRuleTests can reuse them.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Velranex.Backend;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Models.MdpFinance;
using Velranex.Prescription.Models.MdpFinanceReportNeak;

namespace Velranex.Tests.Prescription;

/// <summary>
/// The finance and report jobs as a signed-in admin does them from /ownprescriptions and
/// /prescriptionsreports, against seed.prescription.json and seed.finance.json: prescription 2
/// (doctor's) is dispensed and financed; report 1 (open) holds it, report 2 was returned by NEAK
/// with one error. Where a job needs a second reportable prescription, prescription 1 (admin's)
/// is booked, dispensed and financed first through the module's services.
/// </summary>
public class FinanceReportJobTests
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    /// <summary>
    /// The caller owns the returned app and must dispose it.
    /// </summary>
    internal static async Task<TestApp> SignedIn()
    {
        var app = new TestApp();
        await app.SignIn();
        return app;
    }

    /// <summary>
    /// Resolved from the backend's container rather than the bUnit context, so tests read what the
    /// pages actually saved.
    /// </summary>
    internal static Store Store(TestApp app) => app.Backend.Services.GetRequiredService<Store>();

    /// <summary>
    /// Returns the raw stored report document. The null-forgiving operator only silences the
    /// compiler, so a missing id surfaces as a null reference where the result is first used.
    /// </summary>
    internal static JObject Report(TestApp app, int id) => Store(app).Find("finance_report", id)!;

    /// <summary>
    /// Resolves client-side services from the same bUnit context the rendered pages use.
    /// </summary>
    internal static T Service<T>(TestApp app) where T : notnull => app.Context.Services.GetRequiredService<T>();

    /// <summary>
    /// Books and dispenses prescription 1 (with its NEAK codes chosen at dispensing); with
    /// financed, its financing data too.
    /// </summary>
    internal static async Task DispensePrescription1(TestApp app, bool financed)
    {
        var patient = new Patient { PatientId = 1, FullName = "Admin User", BirthDate = new DateTime(1970, 5, 12), PatientIdentifierType = new CodeNamePair { Code = "1" }, PatientIdentifierValue = "111111110" };
        // TotalPrice 18000 equals Subsidization 9000 plus ChargeFee 9000; a rule test later raises
        // the total to 20000 to break that sum.
        var product = new DispenseProduct
        {
            PrescriptionProductEntryId = 1,
            Ttt = new CodeNamePair { Id = 1, Code = "1015000301", Name = "Compression stocking, class II, thigh length" },
            SubsidizationCategory = new CodeNamePair { Id = 50, Code = "50", Name = "50% subsidy" },
            NeakLegalType = new CodeNamePair { Id = 1, Code = "NeakSupportedMedicalDevice", Name = "Supported medical device" },
            Amount = new ProductAmount { Amount = 1, Unit = "pár" },
            Substitutable = true,
            FinancialInfo = new FinancialInfo { TotalPrice = 18000, Subsidization = 9000, ChargeFee = 9000, QuasiChargeFee = 9000 }
        };
        var dispense = Service<IDispenseService>(app);
        // Creates the dispense for prescription 1 before its product details are added.
        await dispense.CreateDispense(1, new Dispense { DispenseTimestamp = DateTimeOffset.Now.AddMinutes(-5), Patient = patient });
        await dispense.CreateDispenseDetails(1, new DispenseDetails { HandoverReceipt = "ATV-2", Products = { product } });
        if (financed)
        {
            // Financing refers to the product by its stored id 1. It adds the two NEAK codes whose
            // absence keeps the product in GetInvalidFinanceProducts.
            product.EntryId = 1;
            product.NeakFinancialCode = new CodeNamePair { Id = 1, Code = "DispenseOrSpaServices", Name = "Dispense or spa services" };
            product.NeakMagistralFeeClass = new CodeNamePair { Id = 1, Code = "30", Name = "No magistral fee" };
            await Service<IFinanceService>(app).CreateFinance(1, new FinanceData
            {
                DoctorStampNumber = "54321", DoctorPraxisOrganizationCode = "N1234", PatientSsn = "111111110",
                PatientDocumentCode = "01", PatientCitizenshipCode = "348", PatientBirthDate = new DateTime(1970, 5, 12)
            }, new List<DispenseProduct> { product });
        }
    }

    /// <summary>
    /// Starts the app at route and returns only once the first table body contains rowText, so
    /// later clicks do not act on a list that is still loading.
    /// </summary>
    private static IRenderedComponent<App.App> Open(TestApp app, string route, string rowText)
    {
        var root = app.Start(route);
        root.WaitForAssertion(() => Assert.Contains(rowText, root.Find("tbody").TextContent), Wait);
        return root;
    }

    /// <summary>An enabled button by its text or title; in the row holding rowText when given.</summary>
    private static void Click(IRenderedComponent<App.App> root, string text, string? rowText = null)
        => root.WaitForAssertion(() => root.FindAll(rowText == null ? "button" : "tr")
            .Where(x => rowText == null || x.TextContent.Contains(rowText))
            .SelectMany(x => rowText == null ? new[] { x } : x.QuerySelectorAll("button").ToArray())
            .Last(x => (x.TextContent.Trim() == text || x.GetAttribute("title") == text) && !x.HasAttribute("disabled")).Click(), Wait);

    /// <summary>
    /// Resolves a field through the for attribute of the last label with that exact text; Last
    /// takes the final match in document order when several labels share it.
    /// </summary>
    private static IElement Field(IRenderedComponent<App.App> root, string label)
        => root.Find($"#{root.FindAll("label").Last(x => x.TextContent.Trim() == label).GetAttribute("for")}");

    /// <summary>Opens a dialog's select by its label and picks the item.</summary>
    private static void Pick(IRenderedComponent<App.App> root, string label, string item)
    {
        // Opens the dialog select whose label matches exactly. The second wait then clicks the
        // last list item whose text contains item, so a partial match is enough.
        root.WaitForAssertion(() => root.FindAll(".mud-dialog .mud-input-control.mud-select").Last(x => x.QuerySelector("label")?.TextContent.Trim() == label).Click(), Wait);
        root.WaitForAssertion(() => root.FindAll(".mud-list-item").Last(x => x.TextContent.Contains(item)).Click(), Wait);
    }

    [Fact]
    public async Task FinancingDataIsEnteredForADispensedPrescriptionAndEdited()
    {
        await using var app = await SignedIn();
        await DispensePrescription1(app, financed: false);
        // With financed false, the prescription is dispensed but has no financing yet, which puts
        // it in StateDispensed.
        var root = Open(app, "ownprescriptions", "StateDispensed");

        Click(root, "Finance");
        // The form opens pre-filled, with stamp number 54321 taken from the prescription rather
        // than typed in.
        root.WaitForAssertion(() => Assert.Equal("54321", Field(root, "DoctorStampNumber").GetAttribute("value")), Wait);
        Click(root, "Save");
        // Saving the unchanged form writes both the financing data and the product's NEAK
        // financial code into the stored prescription.
        root.WaitForAssertion(() => Assert.Equal("01", (string?)Store(app).Find("prescription", 1)!.SelectToken("FinanceData.PatientDocumentCode")), Wait);
        Assert.Equal("DispenseOrSpaServices", (string?)Store(app).Find("prescription", 1)!.SelectToken("DispensedProducts[0].NeakFinancialCode.Code"));

        // ViewFinance appears once financing exists; waiting for it keeps the second Finance click
        // off the state from before the save.
        root.WaitForElement("button[title=ViewFinance]", Wait);
        Click(root, "Finance");
        // The change sits inside the wait so it retries until the reopened form has rendered the
        // field.
        root.WaitForAssertion(() => Field(root, "DoctorStampNumber").Change("99999"), Wait);
        Click(root, "Save");

        root.WaitForAssertion(() => Assert.Equal("99999", (string?)Store(app).Find("prescription", 1)!.SelectToken("FinanceData.DoctorStampNumber")), Wait);
    }

    [Fact]
    public async Task TheReportsAreListed()
    {
        await using var app = await SignedIn();

        // Seeded report 1 is recognised by its description text.
        var root = Open(app, "prescriptionsreports", "November 2026, first half");

        Assert.Contains(root.FindAll("tbody tr"), x => x.TextContent.Contains("Open") && x.TextContent.Contains("7") && x.TextContent.Contains("November 2026"));
    }

    [Fact]
    public async Task AReportIsCreatedForAPeriodFromReportablePrescriptions()
    {
        await using var app = await SignedIn();
        await DispensePrescription1(app, financed: true);
        var root = Open(app, "prescriptionsreports", "November 2026");

        // Opens the new-report dialog; prescription 1's Admin User row must be the single row to
        // tick.
        Click(root, "NewReport");
        root.WaitForAssertion(() => root.FindAll(".mud-dialog tbody tr").Single(x => x.TextContent.Contains("Admin User")).QuerySelector("input")!.Change(true), Wait);
        // This button has no text, so it is matched by a fragment of its icon's markup.
        root.WaitForAssertion(() => root.FindAll(".mud-dialog button:not([disabled])").First(x => x.InnerHtml.Contains("M8.59 16.59")).Click(), Wait);
        // Without a period the save is refused; then the whole month is chosen again.
        Pick(root, "SelectDecadeType", "PleaseSelect");
        Click(root, "SaveReport");
        // Reopens the same select to choose Decade again; First with an exact trimmed match picks
        // that entry.
        root.FindAll(".mud-dialog .mud-input-control.mud-select").Last(x => x.QuerySelector("label")?.TextContent.Trim() == "SelectDecadeType").Click();
        root.WaitForAssertion(() => root.FindAll(".mud-list-item").First(x => x.TextContent.Trim() == "Decade").Click(), Wait);
        root.WaitForAssertion(() => Field(root, "ReportDescription").Change("December 2026"), Wait);
        Click(root, "SaveReport");

        // The seed holds reports 1 and 2, so the new report gets id 3 and the collection counts 3.
        root.WaitForAssertion(() => Assert.Equal("December 2026", (string?)Report(app, 3)?["Description"]), Wait);
        Assert.Equal(3, Store(app).Collection("finance_report").Count);
        // Only the ticked prescription 1 becomes a line of the new report.
        Assert.Equal(new[] { 1 }, Report(app, 3)["Lines"]!.Select(x => (int)x["PrescriptionEntryId"]!));
        // The chosen period starts on the first day of the current month.
        Assert.StartsWith($"{DateTime.Today:yyyy-MM}-01", (string?)Report(app, 3)["StartDate"]);
    }

    [Fact]
    public async Task AReportIsViewedEditedAndAPrescriptionRemoved()
    {
        await using var app = await SignedIn();
        await DispensePrescription1(app, financed: true);
        // Adding prescription 1 to report 1 before rendering gives the report two lines, both
        // carrying stamp number 54321 alongside seeded prescription 2.
        await Service<IFinanceReportService>(app).ReportAddPrescription(1, Velranex.Prescription.Shared.FinanceReport.FinanceReportPrescriptionType.Normal, new[] { new FinancedProductIds { PrescriptionId = 1 } });
        var root = Open(app, "prescriptionsreports", "November 2026");

        Click(root, "ReportDetail", "Open");
        root.WaitForAssertion(() => Assert.Equal(2, root.FindAll(".mud-dialog tbody tr").Count(x => x.TextContent.Contains("54321"))), Wait);
        Click(root, "Edit");
        root.WaitForAssertion(() => root.FindAll(".mud-dialog textarea").First().Change("November 2026, corrected"), Wait);
        Click(root, "Save");
        root.WaitForAssertion(() => Assert.Equal("November 2026, corrected", (string?)Report(app, 1)["Description"]), Wait);
        // Editing the description must keep the period; [..10] trims the stored strings to their
        // date part.
        Assert.Equal(("2026-11-01", "2026-11-30"), (((string?)Report(app, 1)["StartDate"])?[..10], ((string?)Report(app, 1)["EndDate"])?[..10]));

        // The row with patient id 111111110 is prescription 1. Its last enabled button is clicked
        // and confirmed with Ok.
        root.WaitForAssertion(() => root.FindAll(".mud-dialog tbody tr").First(x => x.TextContent.Contains("111111110")).QuerySelectorAll("button:not([disabled])").Last().Click(), Wait);
        Click(root, "Ok");

        // Only the seeded line for prescription 2 remains.
        root.WaitForAssertion(() => Assert.Equal(new[] { 2 }, Report(app, 1)["Lines"]!.Select(x => (int)x["PrescriptionEntryId"]!)), Wait);
    }

    [Fact]
    public async Task APrescriptionIsAddedToAReport()
    {
        await using var app = await SignedIn();
        await DispensePrescription1(app, financed: true);
        var root = Open(app, "prescriptionsreports", "November 2026");

        Click(root, "ReportDetail", "Open");
        // AddRecipe opens a picker in which prescription 1's Admin User row is the single match.
        Click(root, "AddRecipe");
        root.WaitForAssertion(() => root.FindAll(".mud-dialog tbody tr").Single(x => x.TextContent.Contains("Admin User")).QuerySelector("input")!.Change(true), Wait);
        Click(root, "Ok");

        root.WaitForAssertion(() => Assert.Equal(new[] { 2, 1 }, Report(app, 1)["Lines"]!.Select(x => (int)x["PrescriptionEntryId"]!)), Wait);
        // The report sum is recomputed on add: 9000 from prescription 1 plus 7000 from
        // prescription 2 gives 16000.
        Assert.Equal(16000m, (decimal)Report(app, 1).SelectToken("ReportSumFinancialInfo.Subsidization")!);
    }

    [Fact]
    public async Task AReportIsSubmittedToNeak()
    {
        await using var app = await SignedIn();
        var root = Open(app, "prescriptionsreports", "November 2026");

        // SubmitToNeak is clicked in the row containing Open, which is report 1.
        Click(root, "SubmitToNeak", "Open");
        // Till and report type are picked by display name; the codes checked below are what these
        // choices store.
        Pick(root, "Till", "Gyógyászati segédeszköz kassza");
        Pick(root, "ReportType", "Korrekciós jelentés");
        Click(root, "Select");

        root.WaitForAssertion(() => Assert.Equal("Submitted", (string?)Report(app, 1)["State"]), Wait);
        var submission = Store(app).Collection("neak_submission").Single();
        // The submission record carries the chosen codes and the same TransactionId that is stored
        // on the report.
        Assert.Equal(("GYSE", "GYSE-KORR", (string?)Report(app, 1)["TransactionId"]), ((string?)submission["PurseCode"], (string?)submission["ReportTypeCode"], (string?)submission["TransactionId"]));
    }

    [Fact]
    public async Task ASubmittedReportIsValidatedWithNeaksCode()
    {
        await using var app = await SignedIn();
        var login = await Service<INeakAuthenticationService>(app).Login();
        // The report is submitted through the services before rendering, so the page lists it as
        // Submitted and the test knows its ShaCode and TransactionId.
        var submitted = await Service<IFinanceReportNeakService>(app).SubmitReport(1, new SubmitReportToNeak { PurseCode = "GYSE", ReportTypeCode = "GYSE-HAVI", LoginToken = login!.LoginToken });
        var root = Open(app, "prescriptionsreports", "November 2026");

        Click(root, "ValidateReport", "Submitted");
        // A validation code other than the transaction id is refused, and Forbidden shows in the
        // snackbar.
        root.WaitForAssertion(() => Field(root, "ValidationCode").Change("NEAK-00000000-000000"), Wait);
        Field(root, "SHA2Validation").Change(submitted.ShaCode);
        Click(root, "Send");
        root.WaitForAssertion(() => Assert.Contains("Forbidden", root.Find("#mud-snackbar-container").TextContent), Wait);

        // The transaction id is accepted as the validation code.
        Field(root, "ValidationCode").Change(submitted.TransactionId);
        Click(root, "Send");

        root.WaitForAssertion(() => Assert.Contains("ReportValidated", root.Markup), Wait);
        // A successful check leaves the state Submitted and stores no validation errors.
        Assert.Equal("Submitted", (string?)Report(app, 1)["State"]);
        Assert.Empty(Report(app, 1)["ValidationErrors"]!);
    }

    [Fact]
    public async Task AReturnedReportShowsItsValidationErrors()
    {
        await using var app = await SignedIn();
        var root = Open(app, "prescriptionsreports", "November 2026");

        // Seeded report 2 is the Returned one, holding a single error.
        Click(root, "ValidationErrors", "Returned");

        root.WaitForAssertion(() => Assert.Contains("The doctor's stamp number is missing.", root.Find(".mud-dialog .mud-list").TextContent), Wait);
    }
}
