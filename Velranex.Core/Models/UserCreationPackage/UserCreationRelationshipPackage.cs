namespace Velranex.Core.Models.UserCreationPackage
{
    /// <summary>
    /// A relationship a user creation package creates for the registered user, with the number of
    /// partners allowed.
    /// </summary>
    public class UserCreationRelationshipPackage : TaggedPackageBase
    {
        public int TypeId { get; set; }

        public bool RegisteredUserIsLower { get; set; } = true;

        public int? MinCount { get; set; }

        public int? MaxCount { get; set; }
    }
}
