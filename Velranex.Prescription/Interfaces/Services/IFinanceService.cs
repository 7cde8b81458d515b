using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Models.MdpFinance;

namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// NEAK financing data of dispensed prescriptions, and the dispensed prescriptions of a period
    /// that can or can't be reported yet.
    /// </summary>
    public interface IFinanceService
    {
        /// <summary>
        /// Records the prescription's financing data and its dispensed products' NEAK codes and prices.
        /// </summary>
        Task<bool> CreateFinance(int prescriptionId, FinanceData financeData, List<DispenseProduct> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> EditFinance(int prescriptionId, Dictionary<string, object> changes, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// The prescriptions dispensed between start and end whose financing data is incomplete.
        /// </summary>
        Task<List<InvalidPrescriptionForFinanceReport>> GetInvalidFinanceProducts(DateTime start, DateTime end, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// The prescriptions dispensed between start and end whose financing data is complete: not
        /// yet reported, or (reported) already in a report.
        /// </summary>
        Task<List<ValidPrescriptionForFinanceReport>> GetValidFinanceProducts(DateTime start, DateTime end, bool reported, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
