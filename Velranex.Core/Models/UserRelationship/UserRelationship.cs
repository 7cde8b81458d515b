using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.User;

namespace Velranex.Core.Models.UserRelationship
{
    /// <summary>
    /// A relationship of a given type between an upper and a lower user; the type and the users
    /// are filled in when the list loads them.
    /// </summary>
    public class UserRelationship : EntityBase
    {
        public int UpperId { get; set; }

        public int LowerId { get; set; }

        public int TypeId { get; set; }

        public List<int> TagIds { get; set; }

        public UserRelationshipType Type { get; set; }

        public UserBaseData UpperUser { get; set; }

        public UserBaseData LowerUser { get; set; }
    }
}
