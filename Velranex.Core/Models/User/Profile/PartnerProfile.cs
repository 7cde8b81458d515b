using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.User.Profile
{
    /// <summary>
    /// Workplace data of a partner company's employee.
    /// </summary>
    public class PartnerProfile
    {
        public string Position { get; set; }

        public string CompanyName { get; set; }

        public string DepartmentName { get; set; }

        public Address Address { get; set; }
    }
}
