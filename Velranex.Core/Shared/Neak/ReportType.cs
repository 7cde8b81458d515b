namespace Velranex.Core.Shared.Neak
{
    /// <summary>
    /// Kind of report submitted to the health insurer (NEAK).
    /// </summary>
    public enum ReportType
    {
        Prescription,
        Dispense,
        Finance
    }
}
