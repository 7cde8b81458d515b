/*
 * Pairs an optional login token with report purses, each holding its own counts and report types.
 */
namespace Velranex.Core.Dtos.Neak;

public class NeakLoginResponse
{
    public string? LoginToken { get; set; }
    public IEnumerable<ReportPurseResponse>? ReportPurses { get; set; }
}
