/*
 * Checks the prescription rules in two layers. Validator and diff tests build plain objects and
 * need no app. Service tests start a TestApp, sign in and drive the EESZT, prescription and
 * dispense services against the in-process backend. The validator tests change one object between
 * assertions, so each assertion sees the changes made before it. The service tests depend on the
 * seeded data and on call order, because import and booking change state that the later calls
 * read.
 */
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.Eeszt;
using Velranex.Core.Shared.General;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Shared.Common;
using Velranex.Prescription.Validators;

namespace Velranex.Tests.Prescription;

/// <summary>
/// The rules the prescription jobs rest on: the validators, the edit diff, and the state changes
/// of import, booking and dispensing at the stand-in (seed.prescription.json: prescription 1 is
/// admin's, recorded; EESZT prescription GYSE2026000101 is doctor's, active).
/// </summary>
public class PrescriptionRuleTests
{
    /// <summary>
    /// One localization service is shared by all validator tests. The tests compare only property
    /// names, never message texts.
    /// </summary>
    private static readonly LocalizationService Localization = new();

    [Fact]
    public void APrescriptionNeedsItsDiagnosisAndDoctor()
    {
        var validator = new PrescriptionValidator(Localization);
        // Everything is filled in except the diagnosis, so the first validation should fail on Bno
        // alone.
        var data = new PrescriptionData
        {
            PrescriptionType = new CodeNamePair { Code = "1" },
            ProductType = new CodeNamePair { Code = "1" },
            PrescriptionTimestamp = DateTimeOffset.Now,
            Doctor = new Doctor { FullName = "Dr. Kovács Anna", StampNumber = "54321" }
        };

        // Comparing the whole list of property names also shows that no other rule fired, for
        // example none on the doctor while the stamp number is still set.
        Assert.Equal(new[] { nameof(PrescriptionData.Bno) }, validator.Validate(data).Errors.Select(x => x.PropertyName));

        data.Bno = new CodeNamePair { Code = "M17.0" };
        // With Bno filled and the stamp number cleared, the only error moves to the nested doctor
        // rule, whose property name carries the Doctor. prefix.
        data.Doctor.StampNumber = null;
        Assert.Equal(new[] { "Doctor.StampNumber" }, validator.Validate(data).Errors.Select(x => x.PropertyName));
    }

    [Fact]
    public void AProductLineNeedsADeviceOrIsoGroupUnlessItIsBeingDeleted()
    {
        var validator = new PrescriptionProductValidator(Localization);
        // A new line with a title and an amount, but with neither a device code nor an ISO group.
        var line = new ProductBase<PrescriptionProduct>(new PrescriptionProduct
        {
            PrescriptionTitle = new CodeNamePair { Code = "1" },
            Amount = new ProductAmount { Amount = 1, Unit = "pár" }
        }, ProductOperation.New);

        // The missing-device rule reports under Product.Ttt, although an Iso value alone also
        // satisfies it, as the next step shows.
        Assert.Equal(new[] { "Product.Ttt" }, validator.Validate(line).Errors.Select(x => x.PropertyName));

        line.Product.Iso = new CodeNamePair { Code = "04 06 06" };
        Assert.True(validator.Validate(line).IsValid);

        line.Product.Iso = null;
        // With the ISO group cleared again, only the DeleteProduct operation makes the line valid,
        // so the device rule is skipped for lines being deleted.
        line.Operation = ProductOperation.DeleteProduct;
        Assert.True(validator.Validate(line).IsValid);
    }

    [Fact]
    public void ABookingFallsBetweenWritingAndExpiry()
    {
        var written = new DateTimeOffset(2026, 10, 5, 9, 0, 0, TimeSpan.Zero);
        // The validator gets its window from the writing time and an expiry six months later.
        var validator = new PrescriptionBookValidator(Localization, written, written.AddMonths(6));

        // One day before writing and seven months after it fall outside the window; one day after
        // writing falls inside it.
        Assert.False(validator.Validate(new Dispense { DispenseTimestamp = written.AddDays(-1), Patient = new Patient() }).IsValid);
        Assert.False(validator.Validate(new Dispense { DispenseTimestamp = written.AddMonths(7), Patient = new Patient() }).IsValid);
        Assert.True(validator.Validate(new Dispense { DispenseTimestamp = written.AddDays(1), Patient = new Patient() }).IsValid);
    }

    [Fact]
    public void AnEditSendsOnlyTheChangedValues()
    {
        var original = new PrescriptionProduct { EntryId = 3, Size = "M", Amount = new ProductAmount { Amount = 1, Unit = "db" } };
        var changed = new PrescriptionProduct { EntryId = 3, Size = "L", Amount = new ProductAmount { Amount = 2, Unit = "db" } };

        // The two products are compared property by property. EntryId is equal, Size goes from M
        // to L, and Amount differs in its count, so only Size and Amount become keys.
        var diff = ObjectDiffGenerator.GetChangedProperties(original, changed);

        // Order() makes the check independent of the order in which the diff returns its keys.
        Assert.Equal(new[] { "Amount", "Size" }, diff.Keys.Order());
    }

    [Fact]
    public async Task ImportAndBookStoresTheEesztPrescriptionBookedOnce()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var eeszt = app.Context.Services.GetRequiredService<IEesztPrescriptionService>();
        var prescriptions = app.Context.Services.GetRequiredService<IPrescriptionService>();

        // The first import of the active EESZT prescription answers Present. The same call made
        // again answers NotPresent, because by then the prescription is booked.
        Assert.Equal(EesztOperationResult.Present, (await eeszt.EesztPrescriptionImportDispense("GYSE2026000101", "velranex"))!.Result);

        // The stored copy is looked up by its EESZT id, and Single() fails if the import stored it
        // twice or not at all.
        var stored = (await prescriptions.GetPrescription(new QueryObject().AddFilter<MdPrescriptionList>(x => x.PrescriptionData.EesztId, "GYSE2026000101"))).Single();
        // A dispense timestamp on the stored copy shows that the import also booked it.
        Assert.NotNull(stored.DispenseData?.DispenseTimestamp);
        Assert.Equal(EesztOperationResult.NotPresent, (await eeszt.EesztPrescriptionImportDispense("GYSE2026000101", "velranex"))!.Result);
        // The listing runs from two years back to today. The same prescription's header must
        // appear in it exactly once.
        var header = (await eeszt.EesztPrescriptionList(2, DateTime.Today.AddYears(-2), DateTime.Today, "velranex")).Single(x => x.EesztId == "GYSE2026000101");
        Assert.Equal((MedicalDevicePrescriptionStatus.Booked, false), (header.EesztStatus, header.Importable));
    }

    [Fact]
    public async Task OnlyABookedPrescriptionCanBeDispensedAndOnlyOnceBooked()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var dispense = app.Context.Services.GetRequiredService<IDispenseService>();
        // refusal keeps the last BackendResult passed to onLogicError, so the check after each
        // refused call reads that call's refusal.
        BackendResult? refusal = null;
        Task Refused(BackendResult r) { refusal = r; return Task.CompletedTask; }

        // Asking for details on prescription 1 before any booking is refused with
        // LogicNotFoundError, and the call returns null.
        Assert.Null(await dispense.CreateDispenseDetails(1, new DispenseDetails { Products = { new DispenseProduct() } }, onLogicError: Refused));
        Assert.Equal(ApiResultType.LogicNotFoundError, refusal?.Type);

        var booking = new Dispense { DispenseTimestamp = DateTimeOffset.Now, Patient = new Patient { PatientId = 1, FullName = "Admin User" } };
        // The first booking of prescription 1 succeeds. The identical booking sent again is
        // refused as a LogicConflict, so a prescription is booked only once.
        Assert.NotNull(await dispense.CreateDispense(1, booking));
        Assert.Null(await dispense.CreateDispense(1, booking, onLogicError: Refused));
        Assert.Equal(ApiResultType.LogicConflict, refusal?.Type);
        // After the booking, the dispense details are accepted. This call passes no onLogicError,
        // so refusal still holds the earlier conflict.
        Assert.NotNull(await dispense.CreateDispenseDetails(1, new DispenseDetails { HandoverReceipt = "ATV-1", Products = { new DispenseProduct() } }));
    }
}
