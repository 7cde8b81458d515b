namespace Velranex.Core.Models.Neak
{
    /// <summary>
    /// A NEAK purse (kassza) the organisation reports to, and the report types it takes.
    /// </summary>
    public class ReportPurse
    {
        public string? PurseName { get; set; }

        public string? PurseCode { get; set; }

        public IEnumerable<PurseReportType>? PurseReportTypes { get; set; }
    }
}
