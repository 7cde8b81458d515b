using Velranex.Prescription.Interfaces.Services;

namespace Velranex.Prescription.Implementations.Services
{
    /// <summary>
    /// Client of the NEAK finance report endpoints; its calls come with the report screens.
    /// </summary>
    public class FinanceReportService : IFinanceReportService
    {
    }
}
