using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Backend;

/// <summary>
/// The Prescription module's paths. Stored medical-device prescriptions ("prescription") with
/// their product lines, booking and dispensing; EESZT, an outside system, is answered from the
/// stand-in's own store "eeszt_prescription" (a patient's prescriptions to list, read, import,
/// import and book; booking and dispensing move their status on); the eSzig card sign-in
/// (a state opened here, and the token the card-client stand-in hands back for it); the
/// catalogues the forms search ("base/&lt;Name&gt;"); subsidy categories per device; and the
/// dispense receipt, a PDF written here from the dispense's data.
/// </summary>
public static class PrescriptionEndpoints
{
    private const string Prescriptions = "prescription";
    private const string Eeszt = "eeszt_prescription";
    private const string Subsidizations = "medical_device_subsidization";
    private const string EszigLogins = "eszig_login";

    /// <summary>The token the card-client stand-in returns is this prefix and the sign-in's state.</summary>
    public const string EszigTokenPrefix = "eszig-";

    private static readonly string[] Catalogues =
    {
        "EesztBno10", "EesztPrescriptionType", "EesztProductType", "EesztLegalType", "EesztDosageType", "EesztIso",
        "EesztMedicalDevice", "EesztPrescriptionCategory", "EesztPatientIdentifierType", "EesztSex", "EesztCountry",
        "EesztPublicDoctor", "EesztPuphaxDoctor", "EesztLicensedHealthCareOrganisation", "NeakOrganization"
    };

    public static void MapEndpoints(WebApplication app)
    {
        foreach (var catalogue in Catalogues)
            app.MapCollection("base/" + catalogue);

        MapPrescriptions(app);
        MapEeszt(app);
        MapDispense(app);
    }

    // ---- stored prescriptions ----

    private static void MapPrescriptions(WebApplication app)
    {
        app.MapGet("/prescription", (HttpContext ctx, Store store) =>
            store.Query(Prescriptions, ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : Api.SyntaxError("The filter parameter is not a valid filter list."));

        app.MapGet("/prescription/count", (HttpContext ctx, Store store) =>
            store.Query(Prescriptions, ctx.Request.Query) is { } r ? Api.Ok(r.Count) : Api.SyntaxError("The filter parameter is not a valid filter list."));

        app.MapGet("/prescription/{id:int}", (int id, Store store) =>
            store.Find(Prescriptions, id) is { } row ? Api.Ok(row) : Api.NotFound("Prescription", id));

        // A 43-character prescription barcode names an EESZT prescription; the stored copy comes
        // with it once imported.
        app.MapGet("/prescription/barcode/{barcode}", (string barcode, Store store) =>
        {
            lock (store.Lock)
            {
                var eeszt = store.Collection(Eeszt).FirstOrDefault(x => (string?)x.Prop("Barcode") == barcode);
                var stored = store.Collection(Prescriptions).FirstOrDefault(x =>
                    (string?)x.Prop("Barcode") == barcode || (eeszt != null && (string?)x.At("PrescriptionData.EesztId") == (string?)eeszt.Prop("EesztId")));
                if (eeszt == null && stored == null)
                    return Api.NotFound("Barcode", barcode);
                return Api.Ok(new JObject
                {
                    ["Barcode"] = barcode,
                    ["EesztId"] = eeszt?.Prop("EesztId")?.DeepClone() ?? stored!.At("PrescriptionData.EesztId")?.DeepClone(),
                    ["NeakId"] = eeszt?.Prop("NeakId")?.DeepClone() ?? stored!.At("PrescriptionData.NeakId")?.DeepClone(),
                    ["Prescription"] = stored?.DeepClone()
                });
            }
        });

        app.MapPost("/prescription", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body || body.Prop("PrescriptionData") is not JObject data)
                return Api.SyntaxError("A JSON object {PrescriptionData, Products} was expected.");
            var products = body.Prop("Products") as JArray ?? new JArray();
            if (products.Count == 0)
                return Api.Fail(ApiResponseResult.ValidationError, ApiResultType.Error);
            return Api.Ok(store.Create(Prescriptions, NewPrescription(data, products), ctx.CallerId()));
        });

        // Replaces the top-level values given, e.g. {"PrescriptionData": {...}} or {"Remark": "..."}.
        app.MapPatch("/prescription/{id:int}", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var changes = new JObject(body.Properties().Where(p => p.Name is "PrescriptionData" or "Remark"));
            return store.Patch(Prescriptions, id, changes) is { } row ? Api.Ok(row) : Api.NotFound("Prescription", id);
        });

        MapLines(app, "/prescription/{id:int}/product", row => row.Prop("Products") as JArray);
    }

    /// <summary>
    /// Add (array of lines), edit (array of {EntryId, Changes}) and delete (?ids=1,2) of a list of
    /// lines inside a stored prescription; each line gets an EntryId of its own.
    /// </summary>
    private static void MapLines(WebApplication app, string pattern, Func<JObject, JArray?> lines)
    {
        app.MapPost(pattern, async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadArray(ctx.Request) is not { } added)
                return Api.SyntaxError("A JSON array of lines was expected.");
            return Change(store, id, lines, list =>
            {
                foreach (var line in added.OfType<JObject>())
                    list.Add(WithId(line, list));
            });
        });

        app.MapPatch(pattern, async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadArray(ctx.Request) is not { } edits)
                return Api.SyntaxError("A JSON array of {EntryId, Changes} was expected.");
            return Change(store, id, lines, list =>
            {
                foreach (var edit in edits.OfType<JObject>())
                    if (list.OfType<JObject>().FirstOrDefault(x => (int?)x.Prop("EntryId") == (int?)edit.Prop("EntryId")) is { } line
                        && edit.Prop("Changes") is JObject changes)
                        foreach (var (name, value) in changes)
                            if (name != "EntryId")
                                line.Set(name, value?.DeepClone());
            });
        });

        app.MapDelete(pattern, (int id, string? ids, Store store) =>
        {
            var removed = (ids ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => int.TryParse(x, out var n) ? n : -1).ToHashSet();
            return Change(store, id, lines, list =>
            {
                foreach (var line in list.OfType<JObject>().Where(x => removed.Contains((int?)x.Prop("EntryId") ?? 0)).ToList())
                    list.Remove(line);
            });
        });
    }

    private static IResult Change(Store store, int id, Func<JObject, JArray?> lines, Action<JArray> change)
    {
        lock (store.Lock)
        {
            if (store.Live(Prescriptions, id) is not { } row)
                return Api.NotFound("Prescription", id);
            if (lines(row) is not { } list)
                return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicNotFoundError);
            change(list);
            return Api.Ok(true);
        }
    }

    private static JObject NewPrescription(JObject data, JArray products)
    {
        var lines = new JArray();
        foreach (var product in products.OfType<JObject>())
            lines.Add(WithId((JObject)product.DeepClone(), lines));
        return new JObject
        {
            ["PrescriptionData"] = data,
            ["Products"] = lines,
            ["DispenseData"] = null,
            ["DispensedProducts"] = new JArray(),
            ["Remark"] = null
        };
    }

    // ---- EESZT (outside; answered from the stand-in's store) ----

    private static void MapEeszt(WebApplication app)
    {
        // A patient's prescriptions written in the day range; status=true keeps the importable ones.
        app.MapGet("/eeszt/prescription", (int userId, DateTime from, DateTime to, string? eesztStatus, bool? status, Store store) =>
        {
            lock (store.Lock)
            {
                var headers = store.Collection(Eeszt)
                    .Where(x => (int?)x.Prop("PatientUserId") == userId)
                    .Where(x => Rows.Date(x.Prop("PrescriptionTimestamp")) is { } written && written.LocalDateTime.Date >= from.Date && written.LocalDateTime.Date <= to.Date)
                    .Where(x => eesztStatus == null || (string?)x.Prop("Status") == eesztStatus)
                    .Select(x => Header(store, x))
                    .Where(x => status != true || (bool)x["Importable"]!)
                    .ToList();
                return Api.Ok(headers);
            }
        });

        app.MapGet("/eeszt/prescription/{eesztId}", (string eesztId, Store store) =>
            EesztRecord(store, eesztId) is { } record ? Api.Ok(record.DeepClone()) : Api.NotFound("EesztPrescription", eesztId));

        app.MapPost("/eeszt/prescription/{eesztId}/import", (string eesztId, HttpContext ctx, Store store) =>
        {
            lock (store.Lock)
            {
                if (EesztRecord(store, eesztId) is not { } record)
                    return Api.NotFound("EesztPrescription", eesztId);
                if (!(bool)Header(store, record)["Importable"]!)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.EntityId] = eesztId });
                return Api.Ok(Import(store, record, ctx.CallerId()));
            }
        });

        // Imports (unless already stored) and books: the stored prescription gets its booking.
        app.MapPost("/eeszt/prescription/{eesztId}/import_dispense", (string eesztId, HttpContext ctx, Store store) =>
        {
            lock (store.Lock)
            {
                if (EesztRecord(store, eesztId) is not { } record)
                    return Api.NotFound("EesztPrescription", eesztId);
                var stored = StoredCopy(store, eesztId);
                var bookable = (string?)record.Prop("Status") == "Active" && !Expired(record) && stored?.Prop("DispenseData") is not JObject;
                if (!bookable)
                    return Api.Ok(new JObject { ["Result"] = "NotPresent", ["StatusMessages"] = new JArray(new JObject { ["Code"] = "NOT_BOOKABLE", ["Message"] = $"{eesztId} cannot be booked." }) });
                var row = stored != null ? store.Live(Prescriptions, (int)stored.Prop("EntryId")!)! : store.Live(Prescriptions, (int)Import(store, record, ctx.CallerId()).Prop("EntryId")!)!;
                Book(store, row, DateTimeOffset.Now, row.At("PrescriptionData.Patient")?.DeepClone());
                return Api.Ok(new JObject { ["Result"] = "Present", ["StatusMessages"] = new JArray() });
            }
        });

        // eSzig card sign-in: the returned address is relative to the card client, which sends the
        // browser back to RedirectUrl with the token.
        app.MapPost("/eeszt/eszig/init", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body || string.IsNullOrEmpty((string?)body.Prop("RedirectUrl")))
                return Api.SyntaxError("A JSON object {OrganizationNickname, RedirectUrl} was expected.");
            var state = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
            store.Create(EszigLogins, new JObject { ["State"] = state, ["OrganizationNickname"] = body.Prop("OrganizationNickname")?.DeepClone() }, ctx.CallerId());
            return Api.Ok(new JObject { ["RidRequestString"] = $"eszig/login?redirect_uri={Uri.EscapeDataString((string)body.Prop("RedirectUrl")!)}&state={state}" });
        });

        app.MapPost("/eeszt/eszig/login", async (HttpContext ctx, Store store) =>
        {
            var token = (string?)(await Api.ReadBody(ctx.Request))?.Prop("RidToken") ?? "";
            lock (store.Lock)
            {
                var login = store.Collection(EszigLogins).FirstOrDefault(x =>
                    token == EszigTokenPrefix + (string?)x.Prop("State") && (int?)x.Prop("OwnerId") == ctx.CallerId());
                if (login == null)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.InvalidLogin);
                store.Collection(EszigLogins).Remove(login);
                return Api.Ok(new JObject
                {
                    ["EesztUserId"] = $"EESZT-{ctx.CallerId()}",
                    ["OrganizationNickname"] = login.Prop("OrganizationNickname")?.DeepClone(),
                    ["ValidBy"] = DateTimeOffset.Now.AddHours(8).ToString("o")
                });
            }
        });
    }

    private static JObject? EesztRecord(Store store, string eesztId)
    {
        lock (store.Lock)
            return store.Collection(Eeszt).FirstOrDefault(x => (string?)x.Prop("EesztId") == eesztId);
    }

    private static JObject? StoredCopy(Store store, string? eesztId)
        => store.Collection(Prescriptions).FirstOrDefault(x => eesztId != null && (string?)x.At("PrescriptionData.EesztId") == eesztId);

    private static bool Expired(JObject record) => Rows.Date(record.Prop("ValidTo")) is { } validTo && validTo < DateTimeOffset.Now;

    /// <summary>A list line: importable while active, not expired and not stored yet.</summary>
    private static JObject Header(Store store, JObject record)
    {
        var expired = Expired(record);
        return new JObject
        {
            ["EesztId"] = record.Prop("EesztId")?.DeepClone(),
            ["NeakId"] = record.Prop("NeakId")?.DeepClone(),
            ["EesztStatus"] = record.Prop("Status")?.DeepClone(),
            ["Expired"] = expired,
            ["Importable"] = (string?)record.Prop("Status") == "Active" && !expired && StoredCopy(store, (string?)record.Prop("EesztId")) == null,
            ["PrescriptionTimestamp"] = record.Prop("PrescriptionTimestamp")?.DeepClone(),
            ["ValidTo"] = record.Prop("ValidTo")?.DeepClone(),
            ["Products"] = new JArray(((record.Prop("Products") as JArray) ?? new JArray()).OfType<JObject>()
                .Select(p => new JObject { ["ProductName"] = p.At("Ttt.Name")?.DeepClone() ?? p.At("Iso.Name")?.DeepClone() }))
        };
    }

    /// <summary>Stores the EESZT prescription as the client's PrescriptionData with its products.</summary>
    private static JObject Import(Store store, JObject record, int callerId)
    {
        var submitter = record.Prop("Submitter") as JObject;
        var data = new JObject
        {
            ["EesztId"] = record.Prop("EesztId")?.DeepClone(),
            ["NeakId"] = record.Prop("NeakId")?.DeepClone(),
            ["OutpatientLogNumber"] = record.Prop("OutpatientLogNumber")?.DeepClone(),
            ["Bno"] = record.Prop("Bno")?.DeepClone(),
            ["PrescriptionType"] = record.Prop("PrescriptionType")?.DeepClone(),
            ["ProductType"] = record.Prop("ProductType")?.DeepClone(),
            ["PrescriptionTimestamp"] = record.Prop("PrescriptionTimestamp")?.DeepClone(),
            ["PrescriptionValidFrom"] = record.Prop("ValidFrom")?.DeepClone(),
            ["PrescriptionValidTo"] = record.Prop("ValidTo")?.DeepClone(),
            ["SpecialistRecommendation"] = record.Prop("SpecialistRecommendation")?.DeepClone(),
            ["SpecialistRecommendationObjectId"] = record.Prop("SpecialistRecommendationObjectId")?.DeepClone(),
            ["Doctor"] = record.Prop("Doctor")?.DeepClone(),
            ["Patient"] = record.Prop("Patient")?.DeepClone(),
            ["Submitter"] = submitter == null ? null : new JObject
            {
                ["EesztId"] = submitter.Prop("UserId")?.DeepClone(),
                ["EesztUsername"] = submitter.Prop("UserName")?.DeepClone(),
                ["FullName"] = submitter.Prop("UserName")?.DeepClone(),
                ["OrganizationEesztId"] = submitter.Prop("OrganizationId")?.DeepClone(),
                ["OrganizationName"] = submitter.Prop("OrganizationName")?.DeepClone(),
                ["OrganizationUnitEesztId"] = submitter.Prop("OrganizationUnitId")?.DeepClone(),
                ["OrganizationUnitName"] = submitter.Prop("OrganizationUnitName")?.DeepClone()
            }
        };
        var row = NewPrescription(data, (record.Prop("Products") as JArray) ?? new JArray());
        row["Barcode"] = record.Prop("Barcode")?.DeepClone();
        return store.Create(Prescriptions, row, callerId);
    }

    /// <summary>Moves the EESZT copy of a stored prescription to the given status.</summary>
    private static void SetEesztStatus(Store store, JObject row, string status)
    {
        if (EesztRecord(store, (string?)row.At("PrescriptionData.EesztId") ?? "") is { } record)
            record.Set("Status", status);
    }

    // ---- booking and dispensing ----

    private static void MapDispense(WebApplication app)
    {
        // Booking: the release time and the patient; EESZT gives the dispense its id.
        app.MapPost("/prescription/{id:int}/dispense", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body || Rows.Date(body.Prop("DispenseTimestamp")) is not { } timestamp)
                return Api.SyntaxError("A JSON object {DispenseTimestamp, Patient} was expected.");
            lock (store.Lock)
            {
                if (store.Live(Prescriptions, id) is not { } row)
                    return Api.NotFound("Prescription", id);
                if (row.Prop("DispenseData") is JObject)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.EntityId] = id });
                Book(store, row, timestamp, body.Prop("Patient")?.DeepClone());
                return Api.Ok(row.Prop("DispenseData")!.DeepClone());
            }
        });

        // Dispensing a booked prescription: its products and the handover receipt.
        app.MapPost("/prescription/{id:int}/dispense/details", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object {Products, HandoverReceipt} was expected.");
            lock (store.Lock)
            {
                if (store.Live(Prescriptions, id) is not { } row)
                    return Api.NotFound("Prescription", id);
                if (row.Prop("DispenseData") is not JObject dispense)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicNotFoundError, new() { [ApiResultParameter.EntityType] = "Dispense" });
                var products = new JArray();
                foreach (var product in ((body.Prop("Products") as JArray) ?? new JArray()).OfType<JObject>())
                    products.Add(WithId((JObject)product.DeepClone(), products));
                row.Set("DispensedProducts", products);
                dispense.Set("HandoverReceipt", body.Prop("HandoverReceipt")?.DeepClone());
                SetEesztStatus(store, row, "Dispensed");
                return Api.Ok(dispense.DeepClone());
            }
        });

        app.MapPatch("/prescription/{id:int}/dispense", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            lock (store.Lock)
            {
                if (store.Live(Prescriptions, id) is not { } row)
                    return Api.NotFound("Prescription", id);
                if (row.Prop("DispenseData") is not JObject dispense)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicNotFoundError, new() { [ApiResultParameter.EntityType] = "Dispense" });
                foreach (var (name, value) in body)
                    if (name != "EesztId")
                        dispense.Set(name, value?.DeepClone());
                return Api.Ok(dispense.DeepClone());
            }
        });

        MapLines(app, "/prescription/{id:int}/dispense/product", row => row.Prop("DispensedProducts") as JArray);

        app.MapGet("/dispense/subsidization/{deviceId:int}", (int deviceId, Store store) =>
        {
            lock (store.Lock)
                return Api.Ok(store.Collection(Subsidizations).Where(x => (int?)x.Prop("MedicalDeviceEntryId") == deviceId).Select(x => x.DeepClone()).ToList());
        });

        app.MapGet("/prescription/{id:int}/dispense/receipt", (int id, Store store) => Receipt(store, new[] { id }));

        app.MapGet("/dispense/receipt", (string? ids, Store store) =>
            Receipt(store, (ids ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => int.TryParse(x, out var n) ? n : -1).ToArray()));
    }

    private static void Book(Store store, JObject row, DateTimeOffset timestamp, JToken? patient)
    {
        row.Set("DispenseData", new JObject
        {
            ["EesztId"] = "EK" + Convert.ToHexString(RandomNumberGenerator.GetBytes(5)),
            ["HandoverReceipt"] = null,
            ["DispenseTimestamp"] = timestamp.ToString("o"),
            ["Patient"] = patient
        });
        SetEesztStatus(store, row, "Booked");
    }

    /// <summary>One page per dispensed prescription; 404 when one of them is not dispensed.</summary>
    private static IResult Receipt(Store store, int[] ids)
    {
        var pages = new List<List<string>>();
        lock (store.Lock)
        {
            foreach (var id in ids)
            {
                if (store.Live(Prescriptions, id) is not { } row || row.Prop("DispenseData") is not JObject dispense
                    || row.Prop("DispensedProducts") is not JArray { Count: > 0 } products)
                    return Results.NotFound();
                var lines = new List<string>
                {
                    "Kiadasi igazolas / Dispense receipt",
                    "",
                    $"Prescription: {id}   EESZT: {row.At("PrescriptionData.EesztId")}   NEAK: {row.At("PrescriptionData.NeakId")}",
                    $"Dispense: {dispense.Prop("EesztId")}   Handover receipt: {dispense.Prop("HandoverReceipt")}",
                    $"Dispensed at: {Rows.Date(dispense.Prop("DispenseTimestamp"))?.LocalDateTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)}",
                    $"Patient: {dispense.At("Patient.FullName") ?? row.At("PrescriptionData.Patient.FullName")}   Identifier: {dispense.At("Patient.PatientIdentifierValue")}",
                    "",
                    "Products:"
                };
                foreach (var product in products.OfType<JObject>())
                {
                    lines.Add($"- {product.At("Ttt.Code")} {product.At("Ttt.Name")}: {product.At("Amount.Amount")} {product.At("Amount.Unit")}, serial number {product.At("SerialNumber")}");
                    lines.Add($"  total {product.At("FinancialInfo.TotalPrice")} Ft, subsidy {product.At("FinancialInfo.Subsidization")} Ft, charge {product.At("FinancialInfo.ChargeFee")} Ft");
                }
                pages.Add(lines);
            }
        }
        return Results.File(Pdf(pages), "application/pdf", "kiadas.pdf");
    }

    /// <summary>A plain PDF: each page's lines in Helvetica, top to bottom.</summary>
    private static byte[] Pdf(List<List<string>> pages)
    {
        var latin1 = Encoding.Latin1;
        var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", "", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
        var kids = new List<int>();
        foreach (var lines in pages)
        {
            var text = new StringBuilder("BT /F1 11 Tf 50 800 Td 14 TL\n");
            foreach (var line in lines)
                text.Append('(').Append(Escape(line)).Append(") Tj T*\n");
            text.Append("ET");
            objects.Add($"<< /Length {latin1.GetByteCount(text.ToString())} >>\nstream\n{text}\nendstream");
            objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count} 0 R >>");
            kids.Add(objects.Count);
        }
        objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => $"{k} 0 R"))}] /Count {kids.Count} >>";

        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Count; i++)
        {
            offsets.Add(latin1.GetByteCount(pdf.ToString()));
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = latin1.GetByteCount(pdf.ToString());
        pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return latin1.GetBytes(pdf.ToString());
    }

    /// <summary>Escapes PDF string delimiters; letters outside Latin-1 (ő, ű) become their nearest.</summary>
    private static string Escape(string text)
        => new string(text.Replace("ő", "ö").Replace("ű", "ü").Replace("Ő", "Ö").Replace("Ű", "Ü").Select(c => c > 255 ? '?' : c).ToArray())
            .Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");

    // ---- helpers ----

    private static JObject WithId(JObject line, JArray list)
    {
        line.Set("EntryId", list.OfType<JObject>().Select(x => (int?)x.Prop("EntryId") ?? 0).DefaultIfEmpty(0).Max() + 1);
        return line;
    }

}
