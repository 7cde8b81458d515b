using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// Settings of user registration: which user fields the relationship partner selector shows.
    /// </summary>
    public class RegistrationUiSettings
    {
        public List<UserDisplayProperty> RelationshipUserSelectorProperties { get; set; }
    }
}
