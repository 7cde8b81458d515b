/*
 * One report type within a purse, given by name, code and ReportType enum value.
 */
using Velranex.Core.Shared.Neak;

namespace Velranex.Core.Dtos.Neak;

public class PurseReportTypeResponse
{
    public string? ReportTypeName { get; set; }
    public string? ReportTypeCode { get; set; }
    public ReportType ReportType { get; set; }
}
