/*
 * Declares the asynchronous calls the Prescription module uses for stored medical-device
 * prescriptions. Every call ends in the same four optional BackendResultDelegate parameters, each
 * defaulting to null, so a caller passes only the ones it wants. Reads take a QueryObject, and a
 * single record can be looked up by barcode. CreatePrescription hands back the new record as an
 * MdPrescriptionList. The edit and product-line calls address the prescription by its integer id.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// The stored medical-device prescriptions: list, count, barcode lookup, create, edit and
    /// their product lines.
    /// </summary>
    public interface IPrescriptionService
    {
        /// <summary>
        /// query defaults to null, so the call can be made with no arguments at all.
        /// GetPrescriptionCount takes the same QueryObject type with the same default.
        /// </summary>
        Task<List<MdPrescriptionList>> GetPrescription(QueryObject query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<int> GetPrescriptionCount(QueryObject query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<MdpBarcode> GetPrescriptionDataByBarcode(string barcode, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// The result is typed as a single MdPrescriptionList, the element type of
        /// GetPrescription's list, not as a bool like the edit calls.
        /// </summary>
        Task<MdPrescriptionList> CreatePrescription(PrescriptionData data, List<PrescriptionProduct> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Takes a PatchData. EditPrescriptionProducts instead takes a name-to-value Dictionary per
        /// line.
        /// </summary>
        Task<bool> EditPrescription(int prescriptionId, PatchData patchData, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> AddPrescriptionProducts(int prescriptionId, List<PrescriptionProduct> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// The tuple is unnamed, so its int and its Dictionary&lt;string, object&gt; are read as
        /// Item1 and Item2. The values are typed object, so value types such as int are boxed.
        /// </summary>
        Task<bool> EditPrescriptionProducts(int prescriptionId, List<(int, Dictionary<string, object>)> products, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> DeletePrescriptionProducts(int prescriptionId, List<int> productIds, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
