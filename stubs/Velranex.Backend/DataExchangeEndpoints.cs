using System.Globalization;
using ClosedXML.Excel;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Backend;

/// <summary>
/// The DataExchange module's paths: the import plans ("excel_import_plan"), the Excel import
/// ("excel_import": a multipart POST of PlanId and File) and the past imports with their items
/// ("excel_import_result", "excel_import_entity_result"). The import reads the workbook with
/// ClosedXML and writes into the seeded users. Beyond the client's model, each plan dataset
/// names where it points in a user: an identifier's "Target" is the path it is matched against,
/// a source's "Targets" the paths its value is written to (the first one is read for Overwrite
/// and CheckUnique).
/// </summary>
public static class DataExchangeEndpoints
{
    private const string PlanPath = "excel_import_plan";
    private const string ResultPath = "excel_import_result";
    private const string EntityResultPath = "excel_import_entity_result";

    public static void MapEndpoints(WebApplication app)
    {
        app.MapCollection(PlanPath);
        app.MapCollection(ResultPath);
        app.MapCollection(EntityResultPath);

        app.MapPost("/excel_import", async (HttpContext ctx, Store store) =>
        {
            if (!ctx.Request.HasFormContentType)
                return Api.SyntaxError("A multipart form with PlanId and File was expected.");
            var form = await ctx.Request.ReadFormAsync();
            if (!int.TryParse(form["PlanId"], out var planId) || form.Files["File"] is not { } file)
                return Api.SyntaxError("A multipart form with PlanId and File was expected.");
            if (store.Find(PlanPath, planId) is not { } plan)
                return Api.NotFound("ExcelImportPlan", planId);

            XLWorkbook workbook;
            try
            {
                using var upload = new MemoryStream();
                await file.CopyToAsync(upload);
                workbook = new XLWorkbook(upload);
            }
            catch (Exception)
            {
                return Api.Fail(ApiResponseResult.LogicError, ApiResultType.Error, new() { [ApiResultParameter.ErrorMessageKey] = "NotAnXlsxWorkbook" });
            }

            using (workbook)
            {
                if (Sheet(workbook, plan) is not { } sheet)
                    return Api.NotFound("Worksheet", (string?)plan.Prop("SpreadsheetName") ?? (string?)plan.Prop("SpreadsheetIndex") ?? "");
                lock (store.Lock)
                    return Api.Ok(Import(store, plan, sheet, ctx.Caller()));
            }
        });
    }

    /// <summary>The plan's sheet: by its 0-based index, else by its name; null when there is none.</summary>
    private static IXLWorksheet? Sheet(XLWorkbook workbook, JObject plan)
    {
        if ((int?)plan.Prop("SpreadsheetIndex") is { } index)
            return index >= 0 && index < workbook.Worksheets.Count ? workbook.Worksheet(index + 1) : null;
        return workbook.TryGetWorksheet((string?)plan.Prop("SpreadsheetName") ?? "", out var sheet) ? sheet : null;
    }

    private static JObject Import(Store store, JObject plan, IXLWorksheet sheet, JObject caller)
    {
        var byRow = (string?)plan.Prop("DataOrientation") is not ("Vertical" or "Column");
        var hasHeader = (bool?)plan.Prop("HasHeader") ?? false;
        var identifiers = ((JArray?)plan.Prop("EntityIdentifiers") ?? new JArray()).Cast<JObject>().ToList();
        var sources = ((JArray?)plan.Prop("Sources") ?? new JArray()).Cast<JObject>().ToList();

        // A dataset is a column (one item per row) or a row (one item per column): its 1-based
        // position comes from its 0-based index or from its name in the header.
        int? Position(JObject dataset)
        {
            if ((int?)dataset.Prop("DatasetIndex") is { } index)
                return index + 1;
            if (!hasHeader || (string?)dataset.Prop("DatasetName") is not { } name)
                return null;
            var headers = byRow ? sheet.Row(1).CellsUsed() : sheet.Column(1).CellsUsed();
            var header = headers.FirstOrDefault(c => string.Equals(Text(c), name.Trim(), StringComparison.OrdinalIgnoreCase));
            return header == null ? null : byRow ? header.Address.ColumnNumber : header.Address.RowNumber;
        }

        var identifierPositions = identifiers.Select(Position).ToList();
        var sourcePositions = sources.Select(Position).ToList();
        string? Value(int item, int? position) => position is not { } p ? null : Text(byRow ? sheet.Cell(item, p) : sheet.Cell(p, item));

        var first = hasHeader ? 2 : 1;
        var last = byRow ? sheet.LastRowUsed()?.RowNumber() ?? 0 : sheet.LastColumnUsed()?.ColumnNumber() ?? 0;
        var items = new List<JObject>();
        for (var item = first; item <= last; item++)
        {
            var keys = identifierPositions.Select(p => Value(item, p)).ToList();
            var values = sourcePositions.Select(p => Value(item, p)).ToList();
            if (keys.Concat(values).All(v => v == null))
                continue;
            var result = ImportItem(store, identifiers, keys, sources, values);
            result.Set("ItemIndex", item - first);
            items.Add(result);
        }

        var summaries = items.Select(i => (string)i["Summary"]!).ToList();
        var entities = items.Where(i => i["EntityId"]!.Type != JTokenType.Null)
            .GroupBy(i => (int)i["EntityId"]!)
            .Select(g => g.Any(i => !(bool)i["Success"]!) ? "Failure" : g.Any(i => (string?)i["Summary"] == "SuccessWithWarnings") ? "Warning" : "Success")
            .ToList();

        var row = store.Create("excel_import_result", new JObject
        {
            ["PlanId"] = plan.Prop("EntryId"),
            ["PlanName"] = plan.Prop("Name")?.DeepClone(),
            ["PlanDescription"] = plan.Prop("Description")?.DeepClone(),
            ["InputRowCount"] = items.Count,
            ["InputRowSuccess"] = summaries.Count(s => s == "Success"),
            ["InputRowWarning"] = summaries.Count(s => s == "SuccessWithWarnings"),
            ["InputRowFailure"] = items.Count(i => !(bool)i["Success"]!),
            ["EditedEntityCount"] = entities.Count,
            ["EditedEntitySuccess"] = entities.Count(e => e == "Success"),
            ["EditedEntityWarning"] = entities.Count(e => e == "Warning"),
            ["EditedEntityFailure"] = entities.Count(e => e == "Failure"),
            ["Owner"] = caller.Prop("BaseData")?.DeepClone()
        }, (int)caller.Prop("EntryId")!);

        foreach (var item in items)
        {
            item.Set("ExcelImportResultId", row.Prop("EntryId"));
            store.Create("excel_import_entity_result", item, (int)caller.Prop("EntryId")!);
        }
        return row;
    }

    /// <summary>
    /// Finds the one user all identifier values match, then writes the sources: a mandatory
    /// empty cell fails the item before anything is written; a value the user already has and
    /// may not overwrite, or that another user holds where it must be unique, is left out.
    /// </summary>
    private static JObject ImportItem(Store store, List<JObject> identifiers, List<string?> keys, List<JObject> sources, List<string?> values)
    {
        JObject Outcome(int? entityId, string summary, IEnumerable<string> details) => new()
        {
            ["EntityId"] = entityId,
            ["Success"] = summary is "Success" or "SuccessWithWarnings",
            ["Summary"] = summary,
            ["Details"] = new JArray(details)
        };

        var skipped = sources.Select(_ => "Skipped").ToList();
        if (identifiers.Count == 0 || keys.Any(k => k == null))
            return Outcome(null, "IdentifierMissing", skipped);

        var matches = store.Users.Where(u => identifiers.Select((d, i) => Same(u.At((string?)d.Prop("Target") ?? ""), keys[i])).All(x => x)).ToList();
        if (matches.Count != 1)
            return Outcome(null, matches.Count == 0 ? "EntityNotFound" : "MultipleEntitiesFound", skipped);
        var user = matches[0];
        var userId = (int)user.Prop("EntryId")!;

        if (sources.Where((s, i) => (bool?)s.Prop("Mandatory") == true && values[i] == null).Any())
            return Outcome(userId, "MandatoryValueMissing", sources.Select((s, i) => (bool?)s.Prop("Mandatory") == true && values[i] == null ? "MandatoryMissing" : "Skipped"));

        var details = new List<string>();
        for (var i = 0; i < sources.Count; i++)
        {
            var targets = ((JArray?)sources[i].Prop("Targets") ?? new JArray()).Select(t => (string)t!).ToList();
            var target = targets.FirstOrDefault() ?? "";
            var current = user.At(target);
            if (values[i] == null)
                details.Add("Empty");
            else if (Same(current, values[i]))
                details.Add("Unchanged");
            else if (Text(current) != null && (bool?)sources[i].Prop("Overwrite") != true)
                details.Add("NotOverwritten");
            else if ((bool?)sources[i].Prop("CheckUnique") == true && store.Users.Any(u => u != user && Same(u.At(target), values[i])))
                details.Add("NotUnique");
            else
            {
                foreach (var path in targets)
                    Write(user, path, values[i]);
                details.Add("Written");
            }
        }
        return Outcome(userId, details.Any(d => d is "NotOverwritten" or "NotUnique") ? "SuccessWithWarnings" : "Success", details);
    }

    /// <summary>Writes the value at a dotted path, making the objects on the way.</summary>
    private static void Write(JObject user, string path, string? value)
    {
        var parts = path.Split('.');
        var node = user;
        foreach (var part in parts[..^1])
        {
            if (node.Prop(part) is not JObject next)
                node.Set(part, next = new JObject());
            node = next;
        }
        node.Set(parts[^1], value);
    }

    private static bool Same(JToken? stored, string? value)
        => Text(stored) is { } text && value != null && string.Equals(text, value, StringComparison.OrdinalIgnoreCase);

    private static string? Text(JToken? token)
        => token is JValue { Value: not null } v && Convert.ToString(v.Value, CultureInfo.InvariantCulture)?.Trim() is { Length: > 0 } s ? s : null;

    private static string? Text(IXLCell cell)
        => cell.Value.IsBlank ? null : cell.Value.ToString(CultureInfo.InvariantCulture).Trim() is { Length: > 0 } s ? s : null;
}
