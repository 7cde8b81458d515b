namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// Submitting and validating finance reports at NEAK. Its calls come with the report screens
    /// (the finance part of the module).
    /// </summary>
    public interface IFinanceReportNeakService
    {
    }
}
