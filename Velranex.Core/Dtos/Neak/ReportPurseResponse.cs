/*
 * One purse with its name and code, counts of wrong and replaceable reports, and the report types
 * it offers.
 */
namespace Velranex.Core.Dtos.Neak;

public class ReportPurseResponse
{
    public string? PurseName { get; set; }
    public string? PurseCode { get; set; }
    public int WrongReportCount { get; set; }
    public int ReplaceableReportCount { get; set; }
    public IEnumerable<PurseReportTypeResponse>? PurseReportTypes { get; set; }
}
