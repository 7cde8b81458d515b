using Velranex.Prescription.Interfaces.Services;

namespace Velranex.Prescription.Implementations.Services
{
    /// <summary>
    /// Client of the NEAK financing data endpoints; its calls come with the finance screens.
    /// </summary>
    public class FinanceService : IFinanceService
    {
    }
}
