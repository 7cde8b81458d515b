namespace Velranex.Prescription.Shared.Common
{
    /// <summary>
    /// Where a finance report stands at NEAK. Open, Returned (formal errors), Rejected and
    /// PartiallyRejected reports can be edited and submitted (again); a Submitted one awaits
    /// validation; an Accepted one is done.
    /// </summary>
    public enum FinanceReportSubMissionState
    {
        Open,
        Submitted,
        Returned,
        Rejected,
        PartiallyRejected,
        Accepted
    }
}
