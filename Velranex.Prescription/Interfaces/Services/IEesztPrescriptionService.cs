using Velranex.Core.Dtos.Eeszt;
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Models.Mdp.Eeszt;
using Velranex.Prescription.Shared.Common;

namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// A patient's medical-device prescriptions in EESZT, reached through the backend in the name
    /// of one of the user's EESZT organisations (its nickname): list, read, and import into the
    /// stored prescriptions, with or without booking.
    /// </summary>
    public interface IEesztPrescriptionService
    {
        /// <summary>
        /// The patient's prescriptions written between from and to, optionally of one EESZT
        /// status; with status set, only those that can still be imported.
        /// </summary>
        Task<List<EesztPrescriptionHeader>> EesztPrescriptionList(int userId, DateTime from, DateTime to, string organizationNickname, MedicalDevicePrescriptionStatus? eesztStatus = null, bool status = false, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<EesztPrescription> EesztGetPrescription(string eesztId, string organizationNickname, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Stores the EESZT prescription; gives the stored prescription, or null on failure.
        /// </summary>
        Task<MdPrescriptionList> EesztPrescriptionImport(string eesztId, string organizationNickname, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Stores and books the EESZT prescription; Result is Present when the stored, booked
        /// prescription exists.
        /// </summary>
        Task<GetEesztStatusDto> EesztPrescriptionImportDispense(string eesztId, string organizationNickname, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
