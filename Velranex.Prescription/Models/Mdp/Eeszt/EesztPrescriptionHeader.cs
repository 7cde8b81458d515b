using Velranex.Prescription.Shared.Common;

namespace Velranex.Prescription.Models.Mdp.Eeszt
{
    /// <summary>
    /// One line of a patient's EESZT prescription list: identity, status, dates, whether it can be
    /// imported, and the names of its products.
    /// </summary>
    public class EesztPrescriptionHeader
    {
        public string EesztId { get; set; }

        public string NeakId { get; set; }

        public MedicalDevicePrescriptionStatus EesztStatus { get; set; }

        public bool Expired { get; set; }

        public bool Importable { get; set; }

        public DateTimeOffset PrescriptionTimestamp { get; set; }

        public DateTimeOffset ValidTo { get; set; }

        public IEnumerable<ProductData> Products { get; set; } = new List<ProductData>();
    }
}
