/*
 * Holds the doctor and their organisation as flat strings. The organisation and its unit each
 * carry a name plus a separate NnkId and NeakId, and the address is one FullAddress string, not a
 * structured Address. PrescriptionCategory is the only code pair.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// The prescribing doctor and the health-care organisation and unit the prescription was
    /// written in.
    /// </summary>
    public class Doctor
    {
        public string EesztId { get; set; }

        public string EesztUsername { get; set; }

        public string EnkkId { get; set; }

        public string StampNumber { get; set; }

        public string FullName { get; set; }

        public CodeNamePair PrescriptionCategory { get; set; }

        public string OrganizationName { get; set; }

        public string OrganizationNnkId { get; set; }

        public string OrganizationNeakId { get; set; }

        public string OrganizationUnitName { get; set; }

        public string OrganizationUnitNnkId { get; set; }

        public string OrganizationUnitNeakId { get; set; }

        public string Phone { get; set; }

        public string FullAddress { get; set; }
    }
}
