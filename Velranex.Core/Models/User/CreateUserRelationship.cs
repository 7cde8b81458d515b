namespace Velranex.Core.Models.User
{
    /// <summary>
    /// A relationship to create together with a new user; the new user fills the end left empty.
    /// </summary>
    public class CreateUserRelationship
    {
        public int? UpperId { get; set; }

        public int? LowerId { get; set; }

        public int TypeId { get; set; }

        public List<int> TagIds { get; set; }
    }
}
