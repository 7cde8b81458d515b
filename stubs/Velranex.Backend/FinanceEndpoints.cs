using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.General;

namespace Velranex.Backend;

/// <summary>
/// The Prescription module's finance paths: the NEAK financing data of a dispensed prescription
/// ("prescription/{id}/finance"), the dispensed prescriptions of a period that can or can't be
/// reported ("finance/valid", "finance/invalid"), the finance reports ("finance_report") with
/// their lines (snapshots of the reported prescriptions; storno lines carry negated prices), the
/// NEAK catalogues, and NEAK itself, an outside server answered from the stand-in's store: the
/// sign-in ("neak/login": a token and the purses of "neak_purse"), submitting a report (NEAK gives
/// it a transaction id, the validation code, and the SHA-256 hash of what was submitted is kept),
/// and validating a submitted report with that code (a wrong code, or a report changed since,
/// is refused) by NEAK's formal or content check, whose errors the report keeps.
/// </summary>
public static class FinanceEndpoints
{
    private const string Prescriptions = "prescription";
    private const string Reports = "finance_report";
    private const string Purses = "neak_purse";
    private const string NeakLogins = "neak_login";
    private const string Submissions = "neak_submission";

    private static readonly string[] Editable = { "Open", "Returned", "Rejected", "PartiallyRejected" };

    private static readonly string[] Catalogues = { "NeakDocumentCode", "NeakLegalType", "NeakFinancialCode", "NeakMagistralFeeClass" };

    private static readonly (string Name, string Text)[] FinanceFields =
    {
        ("DoctorStampNumber", "the doctor's stamp number"), ("DoctorPraxisOrganizationCode", "the doctor's praxis code"),
        ("PatientSsn", "the patient's identifier"), ("PatientDocumentCode", "the patient's document type"),
        ("PatientCitizenshipCode", "the patient's citizenship"), ("PatientBirthDate", "the patient's birth date")
    };

    private static readonly (string Name, string Text)[] ProductFields =
    {
        ("NeakLegalType", "the NEAK legal type"), ("NeakFinancialCode", "the NEAK financial code"),
        ("NeakMagistralFeeClass", "the magistral fee class"), ("FinancialInfo", "the prices")
    };

    public static void MapEndpoints(WebApplication app)
    {
        foreach (var catalogue in Catalogues)
            app.MapCollection("base/" + catalogue);

        MapFinance(app);
        MapReports(app);
        MapNeak(app);
    }

    // ---- financing data of a dispensed prescription ----

    private static void MapFinance(WebApplication app)
    {
        // The financing data, and each dispensed product's NEAK codes and prices (by EntryId).
        app.MapPost("/prescription/{id:int}/finance", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body || body.Prop("FinanceData") is not JObject finance)
                return Api.SyntaxError("A JSON object {FinanceData, Products} was expected.");
            lock (store.Lock)
            {
                if (store.Live(Prescriptions, id) is not { } row)
                    return Api.NotFound("Prescription", id);
                if (row.Prop("DispensedProducts") is not JArray { Count: > 0 } dispensed)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicNotFoundError, new() { [ApiResultParameter.EntityType] = "Dispense" });
                if (row.Prop("FinanceData") is JObject)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.EntityId] = id });
                row.Set("FinanceData", finance.DeepClone());
                foreach (var product in ((body.Prop("Products") as JArray) ?? new JArray()).OfType<JObject>())
                    if (dispensed.OfType<JObject>().FirstOrDefault(x => (int?)x.Prop("EntryId") == (int?)product.Prop("EntryId")) is { } line)
                        foreach (var name in ProductFields.Select(x => x.Name).Append("ProductLicenseNumber").Append("Substitutable"))
                            line.Set(name, product.Prop(name)?.DeepClone());
                return Api.Ok(true);
            }
        });

        app.MapPatch("/prescription/{id:int}/finance", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            lock (store.Lock)
            {
                if (store.Live(Prescriptions, id) is not { } row)
                    return Api.NotFound("Prescription", id);
                if (row.Prop("FinanceData") is not JObject finance)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicNotFoundError, new() { [ApiResultParameter.EntityType] = "FinanceData" });
                foreach (var (name, value) in body)
                    finance.Set(name, value?.DeepClone());
                return Api.Ok(true);
            }
        });

        // The period's dispensed prescriptions whose financing data lacks something, and what.
        app.MapGet("/finance/invalid", (DateTime start, DateTime end, HttpContext ctx, Store store) =>
        {
            List<JObject> rows;
            lock (store.Lock)
                rows = Dispensed(store, start, end).Select(row => (row, messages: Problems(row))).Where(x => x.messages.Any)
                    .Select(x => new JObject
                    {
                        ["EntryId"] = x.row.Prop("EntryId")!.DeepClone(),
                        ["PrescriptionId"] = x.row.Prop("EntryId")!.DeepClone(),
                        ["Messages"] = new JArray(x.messages.Prescription),
                        ["InvalidProducts"] = new JArray(x.messages.Products.Select(p => new JObject
                        {
                            ["Ttt"] = p.Product.Prop("Ttt")?.DeepClone(),
                            ["DispenseTitle"] = p.Product.Prop("DispenseTitle")?.DeepClone(),
                            ["Amount"] = p.Product.Prop("Amount")?.DeepClone(),
                            ["Messages"] = new JArray(p.Messages)
                        }))
                    }).ToList();
            return store.Query(rows, ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : Api.SyntaxError("The filter parameter is not a valid filter list.");
        });

        // The period's complete ones: not in any report yet, or (reported=true) reported already.
        app.MapGet("/finance/valid", (DateTime start, DateTime end, bool? reported, HttpContext ctx, Store store) =>
        {
            List<JObject> rows;
            lock (store.Lock)
                rows = Dispensed(store, start, end).Where(row => !Problems(row).Any)
                    .Select(row => (row, reports: store.Collection(Reports).Where(r => LinesOf(r).Any(l => LineOf(l, row))).ToList()))
                    .Where(x => x.reports.Any(r => LinesOf(r).Any(l => LineOf(l, x.row) && (string?)l.Prop("Type") == "Normal")) == (reported == true))
                    .Select(x => new JObject
                    {
                        ["PrescriptionId"] = x.row.Prop("EntryId")!.DeepClone(),
                        ["EesztId"] = x.row.At("PrescriptionData.EesztId")?.DeepClone(),
                        ["NeakId"] = x.row.At("PrescriptionData.NeakId")?.DeepClone(),
                        ["PatientName"] = x.row.At("PrescriptionData.Patient.FullName")?.DeepClone(),
                        ["DispenseTimestamp"] = x.row.At("DispenseData.DispenseTimestamp")?.DeepClone(),
                        ["Products"] = x.row.Prop("DispensedProducts")!.DeepClone(),
                        ["ReportIds"] = new JArray(x.reports.Select(r => r.Prop("EntryId")!.DeepClone()))
                    }).ToList();
            return store.Query(rows, ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : Api.SyntaxError("The filter parameter is not a valid filter list.");
        });
    }

    /// <summary>What the prescription's financing data and each dispensed product lack.</summary>
    private static (List<string> Prescription, List<(JObject Product, List<string> Messages)> Products, bool Any) Problems(JObject row)
    {
        var messages = new List<string>();
        if (row.Prop("FinanceData") is not JObject finance)
            messages.Add("The NEAK financing data has not been entered.");
        else
            messages.AddRange(FinanceFields.Where(f => Missing(finance.Prop(f.Name))).Select(f => $"{Capital(f.Text)} is missing."));

        var products = new List<(JObject, List<string>)>();
        foreach (var product in ((row.Prop("DispensedProducts") as JArray) ?? new JArray()).OfType<JObject>())
        {
            var lacks = ProductFields.Where(f => Missing(product.Prop(f.Name))).Select(f => $"{Capital(f.Text)} is missing.").ToList();
            if ((bool?)product.Prop("IsInvalid") == true)
                lacks.Add("The product is marked invalid.");
            if (lacks.Count > 0)
                products.Add((product, lacks));
        }
        return (messages, products, messages.Count > 0 || products.Count > 0);
    }

    private static IEnumerable<JObject> Dispensed(Store store, DateTime start, DateTime end)
        => store.Collection(Prescriptions).Where(row => row.Prop("DispensedProducts") is JArray { Count: > 0 }
            && Rows.Date(row.At("DispenseData.DispenseTimestamp")) is { } at && at.LocalDateTime.Date >= start.Date && at.LocalDateTime.Date <= end.Date);

    // ---- finance reports ----

    private static void MapReports(WebApplication app)
    {
        app.MapGet("/finance_report", (HttpContext ctx, Store store) =>
            store.Query(Headers(store), ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : Api.SyntaxError("The filter parameter is not a valid filter list."));

        app.MapGet("/finance_report/count", (HttpContext ctx, Store store) =>
            store.Query(Headers(store), ctx.Request.Query) is { } r ? Api.Ok(r.Count) : Api.SyntaxError("The filter parameter is not a valid filter list."));

        // A new open report of the period, with a normal line for each chosen prescription.
        app.MapPost("/finance_report", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body || Rows.Date(body.Prop("StartDate")) is not { } start || Rows.Date(body.Prop("EndDate")) is not { } end)
                return Api.SyntaxError("A JSON object {IncludedProducts, Description, StartDate, EndDate} was expected.");
            if (end < start || body.Prop("IncludedProducts") is not JArray { Count: > 0 } included)
                return Api.Fail(ApiResponseResult.ValidationError, ApiResultType.Error);
            lock (store.Lock)
            {
                var lines = new JArray();
                foreach (var chosen in included.OfType<JObject>())
                {
                    if (NewLine(store, chosen, "Normal") is not { } line)
                        return Unreportable(chosen);
                    lines.Add(line);
                }
                var report = new JObject
                {
                    ["StartDate"] = body.Prop("StartDate")!.DeepClone(),
                    ["EndDate"] = body.Prop("EndDate")!.DeepClone(),
                    ["Description"] = body.Prop("Description")?.DeepClone(),
                    ["State"] = "Open",
                    ["TransactionId"] = null,
                    ["ShaCode"] = null,
                    ["Lines"] = lines,
                    ["ValidationErrors"] = new JArray()
                };
                report["ReportSumFinancialInfo"] = Sums(lines);
                return Api.Ok(Header(store.Create(Reports, report, ctx.CallerId())));
            }
        });

        // The header: description and period, while the report can be edited.
        app.MapPatch("/finance_report/{id:int}", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            lock (store.Lock)
            {
                if (EditableReport(store, id, out var report) is { } refused)
                    return refused;
                foreach (var name in new[] { "Description", "StartDate", "EndDate" })
                    if (body.Prop(name) is { } value)
                        report!.Set(name, value.DeepClone());
                return Api.Ok(Header(report!));
            }
        });

        app.MapGet("/finance_report/{id:int}/prescription", (int id, HttpContext ctx, Store store) =>
            Lines(store, id, ctx.Request.Query) is not { } r ? Api.NotFound("FinanceReport", id) : Api.Ok(new JObject { ["Prescriptions"] = new JArray(r.Rows) }));

        app.MapGet("/finance_report/{id:int}/prescription/count", (int id, HttpContext ctx, Store store) =>
            Lines(store, id, ctx.Request.Query) is not { } r ? Api.NotFound("FinanceReport", id) : Api.Ok(r.Count));

        // Normal lines for prescriptions not in the report yet; storno lines for prescriptions
        // reported in another report.
        app.MapPost("/finance_report/{id:int}/prescription", async (int id, string? type, HttpContext ctx, Store store) =>
        {
            if (type is not ("Normal" or "Storno") || await Api.ReadArray(ctx.Request) is not { Count: > 0 } chosen)
                return Api.SyntaxError("A type (Normal or Storno) and a JSON array of {PrescriptionId, ProductIds} were expected.");
            lock (store.Lock)
            {
                if (EditableReport(store, id, out var report) is { } refused)
                    return refused;
                var lines = LinesOf(report!);
                var added = new List<JObject>();
                foreach (var item in chosen.OfType<JObject>())
                {
                    var prescriptionId = (int?)item.Prop("PrescriptionId") ?? 0;
                    var reportedElsewhere = store.Collection(Reports).Any(r => r != report && LinesOf(r).Any(l => (int?)l.Prop("PrescriptionEntryId") == prescriptionId && (string?)l.Prop("Type") == "Normal"));
                    if (lines.Concat(added).Any(l => (int?)l.Prop("PrescriptionEntryId") == prescriptionId && (string?)l.Prop("Type") == type)
                        || (type == "Storno" && !reportedElsewhere))
                        return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.EntityId] = prescriptionId });
                    if (NewLine(store, item, type) is not { } line)
                        return Unreportable(item);
                    added.Add(line);
                }
                var all = new JArray(lines.Concat(added));
                report!.Set("Lines", all);
                report.Set("ReportSumFinancialInfo", Sums(all));
                return Api.Ok(true);
            }
        });

        // Removes the prescription's lines; the last prescription of a report stays.
        app.MapDelete("/finance_report/{id:int}/prescription/{prescriptionId:int}", (int id, int prescriptionId, Store store) =>
        {
            lock (store.Lock)
            {
                if (EditableReport(store, id, out var report) is { } refused)
                    return refused;
                var lines = LinesOf(report!);
                if (!lines.Any(l => (int?)l.Prop("PrescriptionEntryId") == prescriptionId))
                    return Api.NotFound("FinanceReportPrescription", prescriptionId);
                if (lines.All(l => (int?)l.Prop("PrescriptionEntryId") == prescriptionId))
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.EntityId] = prescriptionId });
                var kept = new JArray(lines.Where(l => (int?)l.Prop("PrescriptionEntryId") != prescriptionId));
                report!.Set("Lines", kept);
                report.Set("ReportSumFinancialInfo", Sums(kept));
                return Api.Ok(true);
            }
        });
    }

    private static List<JObject> LinesOf(JObject report) => ((report.Prop("Lines") as JArray) ?? new JArray()).OfType<JObject>().ToList();

    private static bool LineOf(JObject line, JObject row) => (int?)line.Prop("PrescriptionEntryId") == (int?)row.Prop("EntryId");

    private static JObject Header(JObject report)
    {
        var header = (JObject)report.DeepClone();
        header.Remove("Lines");
        header.Remove("ValidationErrors");
        return header;
    }

    private static List<JObject> Headers(Store store)
    {
        lock (store.Lock)
            return store.Collection(Reports).Select(Header).ToList();
    }

    /// <summary>Null when the report exists and can be edited; otherwise the refusal.</summary>
    private static IResult? EditableReport(Store store, int id, out JObject? report)
    {
        report = store.Live(Reports, id);
        if (report == null)
            return Api.NotFound("FinanceReport", id);
        if (!Editable.Contains((string?)report.Prop("State")))
            return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.EntityId] = id });
        return null;
    }

    private static IResult Unreportable(JObject chosen)
        => Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicNotFoundError,
            new() { [ApiResultParameter.EntityType] = "FinanceData", [ApiResultParameter.EntityId] = (int?)chosen.Prop("PrescriptionId") ?? 0 });

    /// <summary>
    /// A report line from the prescription as it stands (null when it isn't complete): its chosen
    /// products (all when none are named), a storno's prices negated.
    /// </summary>
    private static JObject? NewLine(Store store, JObject chosen, string type)
    {
        if (store.Live(Prescriptions, (int?)chosen.Prop("PrescriptionId") ?? 0) is not { } row || row.Prop("DispensedProducts") is not JArray { Count: > 0 } || Problems(row).Any)
            return null;
        var ids = ((chosen.Prop("ProductIds") as JArray) ?? new JArray()).Select(x => (int?)x).ToHashSet();
        var sign = type == "Storno" ? -1m : 1m;
        JToken Price(JObject product, string name) => product.At("FinancialInfo." + name) is { Type: JTokenType.Integer or JTokenType.Float } p ? sign * (decimal)p : JValue.CreateNull();
        return new JObject
        {
            ["Type"] = type,
            ["PrescriptionEntryId"] = row.Prop("EntryId")!.DeepClone(),
            ["ProductTypeId"] = row.At("PrescriptionData.ProductType.Id")?.DeepClone(),
            ["PrescriptionIdentity"] = (string?)row.At("PrescriptionData.EesztId") ?? (string?)row.At("PrescriptionData.NeakId") ?? $"{row.Prop("EntryId")}",
            ["DoctorStampNumber"] = row.At("FinanceData.DoctorStampNumber")?.DeepClone(),
            ["PatientSsn"] = row.At("FinanceData.PatientSsn")?.DeepClone(),
            ["PatientBirthDate"] = row.At("FinanceData.PatientBirthDate")?.DeepClone(),
            ["PrescriptionCreateDate"] = row.At("PrescriptionData.PrescriptionTimestamp")?.DeepClone(),
            ["PrescriptionRedeemDate"] = row.At("DispenseData.DispenseTimestamp")?.DeepClone(),
            ["Products"] = new JArray(((JArray)row.Prop("DispensedProducts")!).OfType<JObject>()
                .Where(p => ids.Count == 0 || ids.Contains((int?)p.Prop("EntryId")))
                .Select(p => new JObject
                {
                    ["DispensedTtt"] = p.Prop("Ttt")?.DeepClone(),
                    ["MagistralFeeClass"] = p.Prop("NeakMagistralFeeClass")?.DeepClone(),
                    ["FinancialCode"] = p.Prop("NeakFinancialCode")?.DeepClone(),
                    ["LegalType"] = p.Prop("NeakLegalType")?.DeepClone(),
                    ["DispensedQuantity"] = p.At("Amount.Amount")?.DeepClone(),
                    ["GrossProductPrice"] = Price(p, "TotalPrice"),
                    ["NeakGrossProductPrice"] = Price(p, "TotalPrice"),
                    ["NeakGrossSubsidization"] = Price(p, "Subsidization"),
                    ["PayablePrice"] = Price(p, "ChargeFee"),
                    ["QuasiPayablePrice"] = Price(p, "QuasiChargeFee")
                }))
        };
    }

    private static JObject Sums(JArray lines)
    {
        var products = lines.OfType<JObject>().SelectMany(l => ((l.Prop("Products") as JArray) ?? new JArray()).OfType<JObject>()).ToList();
        decimal Sum(string name) => products.Sum(p => (decimal?)p.Prop(name) ?? 0m);
        return new JObject
        {
            ["TotalPrice"] = Sum("GrossProductPrice"),
            ["Subsidization"] = Sum("NeakGrossSubsidization"),
            ["ChargeFee"] = Sum("PayablePrice"),
            ["QuasiChargeFee"] = Sum("QuasiPayablePrice")
        };
    }

    /// <summary>
    /// The report's lines filtered and paged; the filters "neakLegalTypeId" and
    /// "neakFinancialCodeId" (and the parameters productTypeId, neakLegalTypeId) keep lines with
    /// such a product (type). Null when the report doesn't exist.
    /// </summary>
    private static (List<JObject> Rows, long Count)? Lines(Store store, int id, IQueryCollection query)
    {
        List<JObject> lines;
        lock (store.Lock)
        {
            if (store.Live(Reports, id) is not { } report)
                return null;
            lines = LinesOf(report).Select(l => (JObject)l.DeepClone()).ToList();
        }

        var filters = Rows.ParseFilters(query[QueryObject.FILTER_PARAM]) ?? new();
        var byProduct = new Dictionary<string, string> { ["neakLegalTypeId"] = "LegalType.Id", ["neakFinancialCodeId"] = "FinancialCode.Id" };
        var wanted = filters.Where(f => byProduct.ContainsKey(f.Property ?? "")).Select(f => (byProduct[f.Property], f.Value)).ToList();
        if (int.TryParse(query["neakLegalTypeId"], out var legalTypeId))
            wanted.Add(("LegalType.Id", new JValue(legalTypeId)));
        lines = lines.Where(l => wanted.All(w => ((l.Prop("Products") as JArray) ?? new JArray()).OfType<JObject>().Any(p => Rows.Equal(p.At(w.Item1), w.Item2)))
            && (!int.TryParse(query["productTypeId"], out var productTypeId) || (int?)l.Prop("ProductTypeId") == productTypeId)).ToList();

        var rest = query.ToDictionary(x => x.Key, x => x.Value);
        rest[QueryObject.FILTER_PARAM] = JsonConvert.SerializeObject(filters.Where(f => !byProduct.ContainsKey(f.Property ?? "")), Api.JsonSettings);
        return store.Query(lines, new QueryCollection(rest));
    }

    // ---- NEAK (outside; answered from the stand-in's store) ----

    private static void MapNeak(WebApplication app)
    {
        // Signs the caller in with the organisation's NEAK account; the token lasts an hour.
        app.MapPost("/neak/login", (HttpContext ctx, Store store) =>
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            store.Create(NeakLogins, new JObject { ["Token"] = token, ["ValidBy"] = DateTimeOffset.Now.AddHours(1).ToString("o") }, ctx.CallerId());
            lock (store.Lock)
                return Api.Ok(new JObject
                {
                    ["LoginToken"] = token,
                    ["ReportPurses"] = new JArray(store.Collection(Purses).Select(p => p.DeepClone()))
                });
        });

        app.MapPost("/finance_report/{id:int}/neak/submit", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object {PurseCode, ReportTypeCode, LoginToken} was expected.");
            lock (store.Lock)
            {
                if (!SignedIn(store, ctx, body))
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.InvalidLogin);
                var purse = store.Collection(Purses).FirstOrDefault(p => (string?)p.Prop("PurseCode") == (string?)body.Prop("PurseCode"));
                if (purse == null || !((purse.Prop("PurseReportTypes") as JArray) ?? new JArray()).OfType<JObject>().Any(t => (string?)t.Prop("ReportTypeCode") == (string?)body.Prop("ReportTypeCode")))
                    return Api.Fail(ApiResponseResult.ValidationError, ApiResultType.Error, new() { [ApiResultParameter.PropertyName] = "ReportTypeCode" });
                if (EditableReport(store, id, out var report) is { } refused)
                    return refused;

                var transactionId = $"NEAK-{DateTime.Now:yyyyMMdd}-{RandomNumberGenerator.GetInt32(100000, 1000000)}";
                var sha = Sha(report!, transactionId);
                store.Create(Submissions, new JObject
                {
                    ["ReportId"] = id,
                    ["PurseCode"] = body.Prop("PurseCode")!.DeepClone(),
                    ["ReportTypeCode"] = body.Prop("ReportTypeCode")!.DeepClone(),
                    ["TransactionId"] = transactionId,
                    ["ShaCode"] = sha
                }, ctx.CallerId());
                report!.Set("State", "Submitted");
                report.Set("TransactionId", transactionId);
                report.Set("ShaCode", sha);
                report.Set("ValidationErrors", new JArray());
                return Api.Ok(Header(report));
            }
        });

        app.MapPost("/finance_report/{id:int}/neak/validate", async (int id, HttpContext ctx, Store store) =>
        {
            var body = await Api.ReadBody(ctx.Request);
            var type = (string?)body?.Prop("ValidationType");
            if (body == null || type is not ("Formal" or "Content"))
                return Api.SyntaxError("A JSON object {ValidationType (Formal or Content), ValidationCode, LoginToken} was expected.");
            lock (store.Lock)
            {
                if (!SignedIn(store, ctx, body))
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.InvalidLogin);
                if (store.Live(Reports, id) is not { } report)
                    return Api.NotFound("FinanceReport", id);
                var submission = store.Collection(Submissions).LastOrDefault(s => (int?)s.Prop("ReportId") == id);
                if ((string?)report.Prop("State") != "Submitted" || submission == null)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.EntityId] = id });
                // The code must be the one NEAK gave, and the report must hash as it did then.
                var code = (string?)body.Prop("ValidationCode") ?? "";
                if (code != (string?)submission.Prop("TransactionId") || Sha(report, code) != (string?)submission.Prop("ShaCode"))
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicForbiddenError, new() { [ApiResultParameter.PropertyName] = "ValidationCode" });

                var lines = LinesOf(report);
                var errors = lines.Select(l => (line: l, errors: type == "Formal" ? FormalErrors(l) : ContentErrors(l))).Where(x => x.errors.Count > 0).ToList();
                report.Set("ValidationErrors", new JArray(errors.SelectMany(x => x.errors.Select(e => $"{x.line.Prop("PrescriptionEntryId")} ({x.line.Prop("PrescriptionIdentity")}): {e}"))));
                report.Set("State", errors.Count == 0 ? (type == "Formal" ? "Submitted" : "Accepted")
                    : type == "Formal" ? "Returned"
                    : errors.Count == lines.Count ? "Rejected" : "PartiallyRejected");
                return Api.Ok(true);
            }
        });

        app.MapGet("/finance_report/{id:int}/neak/errors", (int id, Store store) =>
        {
            lock (store.Lock)
                return store.Live(Reports, id) is { } report ? Api.Ok(report.Prop("ValidationErrors")?.DeepClone() ?? new JArray()) : Api.NotFound("FinanceReport", id);
        });
    }

    private static bool SignedIn(Store store, HttpContext ctx, JObject body)
        => store.Collection(NeakLogins).Any(l => (string?)l.Prop("Token") == (string?)body.Prop("LoginToken")
            && (int?)l.Prop("OwnerId") == ctx.CallerId() && Rows.Date(l.Prop("ValidBy")) > DateTimeOffset.Now);

    /// <summary>The SHA-256 (hex) of what is submitted: the period, the lines and NEAK's code.</summary>
    private static string Sha(JObject report, string transactionId)
    {
        var content = new JObject
        {
            ["ReportId"] = report.Prop("EntryId")?.DeepClone(),
            ["StartDate"] = report.Prop("StartDate")?.DeepClone(),
            ["EndDate"] = report.Prop("EndDate")?.DeepClone(),
            ["Lines"] = report.Prop("Lines")?.DeepClone(),
            ["TransactionId"] = transactionId
        };
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(content.ToString(Formatting.None)))).ToLowerInvariant();
    }

    /// <summary>NEAK's formal check: the line names the doctor and patient and has products.</summary>
    private static List<string> FormalErrors(JObject line)
    {
        var errors = new List<string>();
        if (Missing(line.Prop("DoctorStampNumber")))
            errors.Add("The doctor's stamp number is missing.");
        if (Missing(line.Prop("PatientSsn")) || Missing(line.Prop("PatientBirthDate")))
            errors.Add("The patient's identifier or birth date is missing.");
        if (line.Prop("Products") is not JArray { Count: > 0 })
            errors.Add("The line has no products.");
        return errors;
    }

    /// <summary>NEAK's content check: each product's codes, and its price is subsidy plus charge.</summary>
    private static List<string> ContentErrors(JObject line)
    {
        var errors = new List<string>();
        foreach (var product in ((line.Prop("Products") as JArray) ?? new JArray()).OfType<JObject>())
        {
            var ttt = product.At("DispensedTtt.Code");
            if (new[] { "LegalType", "FinancialCode", "MagistralFeeClass" }.Any(x => Missing(product.Prop(x))))
                errors.Add($"{ttt}: a NEAK code is missing.");
            var total = (decimal?)product.Prop("GrossProductPrice") ?? 0m;
            var parts = ((decimal?)product.Prop("NeakGrossSubsidization") ?? 0m) + ((decimal?)product.Prop("PayablePrice") ?? 0m);
            if (Math.Abs(total - parts) > 0.01m)
                errors.Add($"{ttt}: the gross price {total} is not the subsidy plus the charge ({parts}).");
        }
        return errors;
    }

    // ---- helpers ----

    private static bool Missing(JToken? token)
        => token == null || token.Type is JTokenType.Null or JTokenType.Undefined || (token.Type == JTokenType.String && string.IsNullOrWhiteSpace((string?)token));

    private static string Capital(string text) => char.ToUpperInvariant(text[0]) + text[1..];

}
