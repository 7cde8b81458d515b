/*
 * Exercises the DataExchange import and result pages through the UI. The first test chooses plan 2
 * on the import page, uploads a workbook built by DataExchangeRuleTests.Workbook and reads the
 * per-item outcome rows. The second imports two workbooks through IExcelImportService before
 * rendering, then filters the result list by plan and expands a row. Every wait shares the
 * ten-second Wait span.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Velranex.DataExchange.Interfaces.Services;

namespace Velranex.Tests.DataExchange;

/// <summary>
/// The DataExchange jobs as a signed-in admin does them, with the seeded plans
/// (seed.dataexchange.json) and workbooks made in the test.
/// </summary>
public class DataExchangeJobTests
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task PickAPlanImportAWorkbookAndSeeEachItemsOutcome()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("data_exchange_import");
        root.WaitForAssertion(() => Assert.Contains("User contact data", root.Markup), Wait);

        // The plan select's input id is read from its label's for attribute, and that input is
        // clicked to open the list.
        var planSelector = root.Find("label:contains('PlanSelector')").GetAttribute("for");
        root.Find($"input#{planSelector}").Click();
        root.WaitForAssertion(() => root.FindAll(".mud-list-item").Single(x => x.TextContent.Contains("User workplaces")).Click(), Wait);
        // A tab named after plan 2's sheet shows that the plan switch took effect.
        root.WaitForAssertion(() => Assert.Contains("Workplaces", root.Find(".mud-tabs").TextContent), Wait);

        // The header column is followed by two item columns: doctor exists and nobody does, which
        // the final check expects as Success and EntityNotFound.
        var workbook = DataExchangeRuleTests.Workbook(("Workplaces", new[] { "Username,doctor,nobody", "Position,Surgeon,Nurse" })).ToArray();
        root.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(workbook, "workplaces.xlsx", null, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"));
        root.WaitForAssertion(() => Assert.Contains("workplaces.xlsx", root.Markup), Wait);
        // Uploading only chooses the file; this button starts the import.
        root.FindAll("button").Single(x => x.TextContent.Trim() == "UploadFile").Click();

        root.WaitForAssertion(() =>
        {
            // Only rows whose text contains NumberedColumnItem are item rows; other tbody rows are
            // ignored.
            var items = root.FindAll("tbody tr").Select(x => x.TextContent).Where(x => x.Contains("NumberedColumnItem")).ToList();
            Assert.Equal(2, items.Count);
            Assert.Contains("Success", items[0]);
            Assert.Contains("EntityNotFound", items[1]);
        }, Wait);
    }

    [Fact]
    public async Task BrowsePastImportsFilteredByPlanAndExpandOne()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var import = app.Context.Services.GetRequiredService<IExcelImportService>();
        // Plan 1 gets one row item and plan 2 gets two column items, so two result entries exist
        // before the page opens.
        await import.ExcelImport(1, DataExchangeRuleTests.Workbook(("Users", new[] { "Username,Name", "doctor,Dr. Who" })), "");
        await import.ExcelImport(2, DataExchangeRuleTests.Workbook(("Workplaces", new[] { "Username,admin,nobody", "Position,Head,Nurse" })), "");
        var root = app.Start("data_exchange_result");
        root.WaitForAssertion(() => Assert.Equal(2, root.FindAll(".velranex-row-details").Count), Wait);

        // The filter panel header is clicked first so the plan filter inside it can be reached.
        root.Find(".mud-expand-panel-header").Click();
        root.WaitForAssertion(() => root.Find($"input#{root.Find("label:contains('FilterPlan')").GetAttribute("for")}").Click(), Wait);
        root.WaitForAssertion(() => root.FindAll(".mud-list-item").Single(x => x.TextContent.Contains("User workplaces")).Click(), Wait);
        // Filtering by User workplaces leaves only the plan 2 import.
        root.WaitForAssertion(() => Assert.Single(root.FindAll(".velranex-row-details")), Wait);
        Assert.Contains("User workplaces", root.Find("tbody").TextContent);

        root.Find(".velranex-row-details").Click();
        root.WaitForAssertion(() =>
        {
            // The nested tbody selector reaches the expanded item table inside the result row; the
            // second item is the nobody column.
            var items = root.FindAll("tbody tbody tr").Select(x => x.TextContent).ToList();
            Assert.Equal(2, items.Count);
            Assert.Contains("EntityNotFound", items[1]);
        }, Wait);
    }
}
