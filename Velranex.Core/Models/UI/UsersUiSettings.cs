namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// Settings of the user pages: the user list, the own and others' profiles, registration and
    /// relationships.
    /// </summary>
    public class UsersUiSettings
    {
        public PageUiSettings UserList { get; set; }

        public ProfileUiSettings OwnProfile { get; set; }

        public ProfileUiSettings OthersProfile { get; set; }

        public RegistrationUiSettings Registration { get; set; }

        public RelationshipsUiSettings Relationships { get; set; }
    }
}
