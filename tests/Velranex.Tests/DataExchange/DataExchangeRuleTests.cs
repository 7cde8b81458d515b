/*
 * Checks the import rules by calling the import and result services directly on a signed-in
 * TestApp, without rendering pages. Workbook turns rows of comma-separated text into an in-memory
 * xlsx. Import runs a plan on that workbook and reads back the stored per-item results ordered by
 * ItemIndex. Doctor reloads user 2 to show what was written. Each test owns the returned TestApp
 * and disposes it with await using.
 */
using ClosedXML.Excel;
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.DataExchange.Interfaces.Services;
using Velranex.DataExchange.Models.ExcelImportResult;
using Velranex.DataExchange.Shared;
using static Velranex.DataExchange.Shared.ExcelImportCellResult;

namespace Velranex.Tests.DataExchange;

/// <summary>
/// The import rules, through the registered import services and the stand-in. Seeded plan 1:
/// one user per row by Username (column A), sources Name (mandatory), Phone, Email (unique) and
/// Institution (no overwrite); plan 2: sheet "Workplaces", one user per column, sources
/// Institution and Position found by name. Doctor (EntryId 2) works at "Velranex Clinic".
/// </summary>
public class DataExchangeRuleTests
{
    /// <summary>
    /// Username is the key column, so the four Details entries asserted below line up with Name,
    /// Phone, Email and Institution.
    /// </summary>
    private const string Header = "Username,Name,Phone,Email,Institution";

    /// <summary>A workbook with one sheet per (name, comma-separated rows); an empty field is an empty cell.</summary>
    public static MemoryStream Workbook(params (string Sheet, string[] Rows)[] sheets)
    {
        // The workbook is disposed on return; the saved bytes remain in the stream.
        using var workbook = new XLWorkbook();
        foreach (var (name, rows) in sheets)
        {
            var sheet = workbook.AddWorksheet(name);
            // Row r and column c are zero-based here and shifted by one because ClosedXML cells
            // are one-based. For example, "a,,b" fills A1 and C1 and leaves B1 empty.
            for (var r = 0; r < rows.Length; r++)
                foreach (var (text, c) in rows[r].Split(',').Select((t, c) => (t, c)).Where(x => x.t != ""))
                    sheet.Cell(r + 1, c + 1).Value = text;
        }
        var stream = new MemoryStream();
        workbook.SaveAs(stream);
        // SaveAs leaves the position at the end, so the stream is rewound for the importer to read
        // from the start.
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// The caller must dispose the returned app. Results are fetched by the import's EntryId and
    /// sorted by ItemIndex, so items[0] is the first row or column.
    /// </summary>
    private static async Task<(TestApp App, ExcelImportEntityResult[] Items)> Import(int planId, params (string, string[])[] sheets)
    {
        var app = new TestApp();
        await app.SignIn();
        var result = await app.Context.Services.GetRequiredService<IExcelImportService>()
            .ExcelImport(planId, Workbook(sheets), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        var items = await app.Context.Services.GetRequiredService<IExcelImportResultService>()
            .GetExcelImportResultEntity(new QueryObject().AddFilter(nameof(ExcelImportEntityResult.ExcelImportResultId), result!.EntryId));
        return (app, items.OrderBy(x => x.ItemIndex).ToArray());
    }

    private static async Task<UserBaseData> Doctor(TestApp app)
        => (await app.Context.Services.GetRequiredService<IUserService>().GetUserBaseDataById(2))!;

    [Fact]
    public async Task ASourceWithoutOverwriteKeepsTheValueTheUserHas()
    {
        // Name matches the stored value and Phone and Email are blank. Institution differs but may
        // not be overwritten, which yields a warning summary.
        var (app, items) = await Import(1, ("Users", new[] { Header, "doctor,Doctor User,,,Other Clinic" }));
        await using var _ = app;

        Assert.Equal(ExcelImportEntitySummary.SuccessWithWarnings, items.Single().Summary);
        Assert.Equal(new[] { Unchanged, Empty, Empty, NotOverwritten }, items.Single().Details);
        Assert.Equal("Velranex Clinic", (await Doctor(app)).InstitutionName);
    }

    [Fact]
    public async Task AUniqueSourceRefusesAValueAnotherUserHolds()
    {
        // The Email value already belongs to another user, so only Email is refused while Phone is
        // still written in the same item.
        var (app, items) = await Import(1, ("Users", new[] { Header, "doctor,Doctor User,+3612345,admin@velranex.test," }));
        await using var _ = app;

        Assert.Equal(new[] { Unchanged, Written, NotUnique, Empty }, items.Single().Details);
        var doctor = await Doctor(app);
        Assert.Equal("doctor@velranex.test", doctor.Contact.Email);
        Assert.Equal("+3612345", doctor.Contact.Phone);
    }

    [Fact]
    public async Task AMissingMandatoryValueFailsTheItemAndWritesNothing()
    {
        // Name is blank and mandatory, so every other source is Skipped and the phone stays null.
        var (app, items) = await Import(1, ("Users", new[] { Header, "doctor,,+3612345,," }));
        await using var _ = app;

        Assert.False(items.Single().Success);
        Assert.Equal(ExcelImportEntitySummary.MandatoryValueMissing, items.Single().Summary);
        Assert.Equal(new[] { MandatoryMissing, Skipped, Skipped, Skipped }, items.Single().Details);
        Assert.Null((await Doctor(app)).Contact.Phone);
    }

    [Fact]
    public async Task AColumnPlanTakesEachColumnOfItsNamedSheetAsAnItem()
    {
        // The Other sheet is ignored because plan 2 reads only Workplaces; its columns B and C
        // become items for users 1 and 2.
        var (app, items) = await Import(2,
            ("Other", new[] { "Username,admin" }),
            ("Workplaces", new[] { "Username,admin,doctor", "Position,Head,Surgeon", "Institution,HQ," }));
        await using var _ = app;

        Assert.Equal(new int?[] { 1, 2 }, items.Select(x => x.EntityId));
        Assert.Equal(new[] { Written, Written }, items[0].Details);
        // The doctor's Institution cell is empty, so only Position is written for that item.
        Assert.Equal(new[] { Empty, Written }, items[1].Details);
        Assert.Equal("Surgeon", (await Doctor(app)).MedicalPosition);
    }
}
