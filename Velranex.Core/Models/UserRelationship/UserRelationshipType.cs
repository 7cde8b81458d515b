using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.UserRelationship
{
    /// <summary>
    /// A kind of relationship between two users, with a name for each end.
    /// </summary>
    public class UserRelationshipType : DescribedEntity
    {
        public LocalizedString UpperName { get; set; }

        public LocalizedString LowerName { get; set; }
    }
}
