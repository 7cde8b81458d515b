namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// What a scanned prescription barcode identifies: the EESZT prescription and, when it has
    /// been imported, the stored prescription.
    /// </summary>
    public class MdpBarcode
    {
        public string Barcode { get; set; }

        public string EesztId { get; set; }

        public string NeakId { get; set; }

        public MdPrescriptionList Prescription { get; set; }
    }
}
