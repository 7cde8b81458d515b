namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// NEAK finance reports. Its calls come with the report screens (the finance part of the
    /// module).
    /// </summary>
    public interface IFinanceReportService
    {
    }
}
