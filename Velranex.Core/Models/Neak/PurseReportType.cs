namespace Velranex.Core.Models.Neak
{
    /// <summary>
    /// A report type a NEAK purse takes.
    /// </summary>
    public class PurseReportType
    {
        public string? ReportTypeName { get; set; }

        public string? ReportTypeCode { get; set; }
    }
}
