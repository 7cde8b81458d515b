using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.User
{
    /// <summary>
    /// A role a user can have; Identifier is the key under which users and packages name it.
    /// </summary>
    public class UserRole : DescribedEntity
    {
        public string Identifier { get; set; }
    }
}
