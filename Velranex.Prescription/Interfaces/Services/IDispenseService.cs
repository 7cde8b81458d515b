using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// Booking and dispensing of a stored prescription: the booking, the dispensed products, the
    /// subsidy categories of a device and the dispense receipt.
    /// </summary>
    public interface IDispenseService
    {
        Task<DispenseData> CreateDispense(int prescriptionId, Dispense dispense, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<DispenseData> CreateDispenseDetails(int prescriptionId, DispenseDetails dispenseDetails, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task EditDispense(int prescriptionId, Dictionary<string, object> changes, BackendResultDelegate onSuccess, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> EditDispense(int prescriptionId, Dictionary<string, object> changes);

        Task<bool> AddDispenseProducts(int prescriptionId, List<DispenseProduct> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> EditDispenseProducts(int prescriptionId, List<(int, Dictionary<string, object>)> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> DeleteDispenseProducts(int prescriptionId, List<int> productIds, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<List<Subsidization>> GetDispenseSubsidization(int medicalDeviceEntryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// The dispense receipt of the prescription as a PDF, or null.
        /// </summary>
        Task<Stream> GetDispenseReceipt(int prescriptionId);

        /// <summary>
        /// The dispense receipts of the prescriptions in one PDF, or null.
        /// </summary>
        Task<Stream> GetDispenseReceipt(List<int> prescriptionIds);
    }
}
