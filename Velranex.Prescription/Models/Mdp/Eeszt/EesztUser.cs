namespace Velranex.Prescription.Models.Mdp.Eeszt
{
    /// <summary>
    /// An EESZT user (a prescribing doctor or a submitter) and their organisation and unit.
    /// </summary>
    public class EesztUser
    {
        public string UserName { get; set; }

        public string UserId { get; set; }

        public string OrganizationId { get; set; }

        public string OrganizationName { get; set; }

        public string OrganizationUnitId { get; set; }

        public string OrganizationUnitName { get; set; }
    }
}
