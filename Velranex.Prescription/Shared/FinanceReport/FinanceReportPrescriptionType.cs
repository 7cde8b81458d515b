namespace Velranex.Prescription.Shared.FinanceReport
{
    /// <summary>
    /// A report line: a prescription reported (Normal), or the reversal of one reported earlier
    /// (Storno, with negated prices).
    /// </summary>
    public enum FinanceReportPrescriptionType
    {
        Normal,
        Storno
    }
}
