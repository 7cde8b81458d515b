/*
 * Tests the rules behind the finance and report pages without rendering, by calling the validator,
 * the AutoMapper profile and the finance, report and NEAK services directly. Helpers imported from
 * FinanceReportJobTests sign in, resolve services and prepare prescription 1, either dispensed
 * only or fully financed. Every finance query here uses the From to To period. Refusals are
 * captured through onLogicError callbacks and checked by their result type.
 */
using AutoMapper;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.General;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Models.MdpFinance;
using Velranex.Prescription.Models.MdpFinanceReportNeak;
using Velranex.Prescription.Shared.Common;
using Velranex.Prescription.Shared.FinanceReport;
using Velranex.Prescription.Validators;
using static Velranex.Tests.Prescription.FinanceReportJobTests;

namespace Velranex.Tests.Prescription;

/// <summary>
/// The rules the finance and report jobs rest on: the financing form's validator and pre-filling,
/// which prescriptions can be reported, the storno and removal rules of report lines, and NEAK's
/// sign-in and checks (seed: prescription 2 financed and in reports 1 and 2).
/// </summary>
public class FinanceReportRuleTests
{
    /// <summary>
    /// From is three months back and To is today, wide enough to include dispenses dated now.
    /// </summary>
    private static readonly DateTime From = DateTime.Today.AddMonths(-3), To = DateTime.Today;

    [Fact]
    public void FinancingDataNeedsDoctorAndPatientAndAPastBirthDate()
    {
        // Only the SSN pattern is configured; ^\d{9}$ accepts exactly nine digits.
        var settings = new ValidatorsSettings { CustomRegEx = new() { [PatientDataValidator.SSN_PATTERN] = @"^\d{9}$" } };
        var validator = new FinanceDataValidator(new LocalizationService(), settings);
        // This data passes although the SSN has five digits, so with document code 04 the SSN
        // pattern is not applied; a birth date of today is accepted.
        var data = new FinanceData { DoctorStampNumber = "54321", DoctorPraxisOrganizationCode = "N1234", PatientSsn = "12345", PatientDocumentCode = "04", PatientBirthDate = DateTime.Today };

        Assert.True(validator.Validate(data).IsValid);

        data.PatientDocumentCode = "01";
        data.PatientBirthDate = DateTime.Today.AddDays(1);
        data.DoctorStampNumber = "";
        // Code 01 brings the nine-digit SSN rule into force, a birth date of tomorrow fails and an
        // empty stamp number fails. Order sorts the property names so the check ignores the order
        // the validator reports them in.
        Assert.Equal(new[] { "DoctorStampNumber", "PatientBirthDate", "PatientSsn" }, validator.Validate(data).Errors.Select(x => x.PropertyName).Order());
    }

    [Fact]
    public async Task TheFormStartsFromThePrescriptionAndTheDispensesPatient()
    {
        await using var app = await SignedIn();
        var mapper = Service<IMapper>(app);
        var prescription = (await Service<IPrescriptionService>(app).GetPrescription(new QueryObject().AddFilter("EntryId", 2))).Single();

        // Maps the prescription first, then overlays a dispense; an empty DispenseData leaves the
        // prescription's patient values in place.
        var finance = mapper.Map<FinanceData>(prescription.PrescriptionData);
        mapper.Map(new DispenseData(), finance);
        Assert.Equal(("54321", "N1234", "222222220", new DateTime(1982, 11, 3)), (finance.DoctorStampNumber, finance.DoctorPraxisOrganizationCode, finance.PatientSsn, finance.PatientBirthDate));

        // A dispense patient replaces the SSN, while the doctor fields from the prescription stay.
        mapper.Map(new DispenseData { Patient = new Patient { PatientIdentifierValue = "333333330", BirthDate = new DateTime(1990, 1, 1) } }, finance);
        Assert.Equal(("54321", "333333330"), (finance.DoctorStampNumber, finance.PatientSsn));
    }

    [Fact]
    public async Task APrescriptionIsReportableOnceItsFinancingIsComplete()
    {
        await using var app = await SignedIn();
        var finance = Service<IFinanceService>(app);
        await DispensePrescription1(app, financed: false);

        // Without financing, prescription 1 is invalid with one message, and its product lacks
        // both NEAK codes.
        var invalid = (await finance.GetInvalidFinanceProducts(From, To, new QueryObject())).Single();
        Assert.Equal((1, "The NEAK financing data has not been entered."), (invalid.PrescriptionId, invalid.Messages.Single()));
        Assert.Equal(new[] { "The NEAK financial code is missing.", "The magistral fee class is missing." }, invalid.InvalidProducts.Single().Messages);
        // With the flag false only unreported prescriptions come back, and none of them is valid
        // yet.
        Assert.Empty(await finance.GetValidFinanceProducts(From, To, false, new QueryObject()));

        // Running the helper again with financed true adds the financing data, which makes
        // prescription 1 valid.
        await DispensePrescription1(app, financed: true);
        Assert.Empty(await finance.GetInvalidFinanceProducts(From, To, new QueryObject()));
        Assert.Equal(1, (await finance.GetValidFinanceProducts(From, To, false, new QueryObject())).Single().PrescriptionId);
        // With the flag true only reported prescriptions come back; prescription 2 lists both
        // reports that hold it.
        var reported = (await finance.GetValidFinanceProducts(From, To, true, new QueryObject())).Single();
        Assert.Equal((2, "1,2"), (reported.PrescriptionId, string.Join(",", reported.ReportIds)));
    }

    [Fact]
    public async Task AStornoNegatesAPrescriptionReportedElsewhereAndAReportKeepsItsLastLine()
    {
        await using var app = await SignedIn();
        var reports = Service<IFinanceReportService>(app);
        await DispensePrescription1(app, financed: true);
        // Creates report 3, holding prescription 1.
        await reports.CreateReport(new GeneratePrescriptionReport { StartDate = From, EndDate = To, IncludedProducts = { new FinancedProductIds { PrescriptionId = 1 } } });
        BackendResult? refusal = null;
        // Stores the refusal passed to onLogicError so its type can be checked.
        Task Refused(BackendResult r) { refusal = r; return Task.CompletedTask; }

        // Prescription 1 is reported only in this report, so a storno line for it is refused as a
        // logic conflict.
        Assert.False(await reports.ReportAddPrescription(3, FinanceReportPrescriptionType.Storno, new[] { new FinancedProductIds { PrescriptionId = 1 } }, onLogicError: Refused));
        Assert.Equal(ApiResultType.LogicConflict, refusal?.Type);
        // Prescription 2 is reported in reports 1 and 2, so it can be negated here.
        Assert.True(await reports.ReportAddPrescription(3, FinanceReportPrescriptionType.Storno, new[] { new FinancedProductIds { PrescriptionId = 2 } }));
        var storno = (await reports.GetReportPrescription(3, null, null, new QueryObject().AddFilter("PrescriptionEntryId", "2"))).Prescriptions.Single();
        // The storno line carries the negated subsidy, -7000.
        Assert.Equal(-7000, storno.Products.Single().NeakGrossSubsidization);
        // Report 3 sums 9000 from prescription 1 and -7000 from the storno, giving 2000.
        Assert.Equal(2000, (await reports.GetReports(new QueryObject().AddFilter("EntryId", 3))).Single().ReportSumFinancialInfo.Subsidization);

        refusal = null;
        // Report 1 holds only prescription 2, so removing that last line is refused and the count
        // stays 1.
        await reports.DeleteReportPrescription(1, 2, onLogicError: Refused);
        Assert.Equal(ApiResultType.LogicConflict, refusal?.Type);
        Assert.Equal(1, await reports.GetReportPrescriptionCount(1, null, null, null));
    }

    [Fact]
    public async Task NeakNeedsItsSignInAndRejectsLinesWhosePricesDoNotAddUp()
    {
        await using var app = await SignedIn();
        var neak = Service<IFinanceReportNeakService>(app);
        await DispensePrescription1(app, financed: true);
        // Raising TotalPrice to 20000 while subsidy and charge stay at 9000 each breaks the sum
        // NEAK checks: 9000 + 9000 = 18000.
        await Service<IDispenseService>(app).EditDispenseProducts(1, new() { (1, new Dictionary<string, object> { ["FinancialInfo"] = new FinancialInfo { TotalPrice = 20000, Subsidization = 9000, ChargeFee = 9000 } }) });
        // Report 3 holds both prescriptions, and only prescription 1 should fail the check.
        await Service<IFinanceReportService>(app).CreateReport(new GeneratePrescriptionReport { StartDate = From, EndDate = To, IncludedProducts = { new() { PrescriptionId = 1 }, new() { PrescriptionId = 2 } } });
        var submit = new SubmitReportToNeak { PurseCode = "GYSE", ReportTypeCode = "GYSE-HAVI", LoginToken = "not-a-token" };

        // An unknown login token gets no submission.
        Assert.Null(await neak.SubmitReport(3, submit));
        submit.LoginToken = (await Service<INeakAuthenticationService>(app).Login())!.LoginToken;
        var submitted = await neak.SubmitReport(3, submit);
        // Submitting the same report a second time also returns null.
        Assert.Null(await neak.SubmitReport(3, submit));

        // Content validation with the transaction id as code succeeds as a call even though one
        // line is rejected.
        Assert.True(await neak.ValidateReport(3, new ValidateSubmittedReport { ValidationType = ReportValidationType.Content, ValidationCode = submitted.TransactionId, LoginToken = submit.LoginToken }));
        var report = (await Service<IFinanceReportService>(app).GetReports(new QueryObject().AddFilter("EntryId", 3))).Single();
        // One rejected line out of two makes the report PartiallyRejected.
        Assert.Equal(FinanceReportSubMissionState.PartiallyRejected, report.State);
        Assert.Contains("1015000301: the gross price 20000 is not the subsidy plus the charge (18000).", (await neak.GetValidationErrors(3)).Single().ErrorMessage);
    }
}
