namespace Velranex.Core.Models.User.Profile.EesztElements
{
    /// <summary>
    /// An organisation and, optionally, its unit the user works for in the national e-health
    /// service.
    /// </summary>
    public class EesztOrganizationAndUnit
    {
        public string Nickname { get; set; }

        public string OrganizationEesztId { get; set; }

        public string OrganizationNnkId { get; set; }

        public string OrganizationName { get; set; }

        public string OrganizationUnitEesztId { get; set; }

        public string OrganizationUnitNnkId { get; set; }

        public string OrganizationUnitName { get; set; }

        public string PhoneNumber { get; set; }

        public string Address { get; set; }
    }
}
