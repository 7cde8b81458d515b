namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// The operator who submitted the prescription to EESZT, and their organisation and unit.
    /// </summary>
    public class Submitter
    {
        public string EesztId { get; set; }

        public string EnkkId { get; set; }

        public string EesztUsername { get; set; }

        public string FullName { get; set; }

        public string OrganizationEesztId { get; set; }

        public string OrganizationNnkId { get; set; }

        public string OrganizationName { get; set; }

        public string OrganizationUnitEesztId { get; set; }

        public string OrganizationUnitNnkId { get; set; }

        public string OrganizationUnitName { get; set; }
    }
}
