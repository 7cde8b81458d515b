namespace Velranex.Core.Models.User
{
    /// <summary>
    /// Data of a user created by an administrator.
    /// </summary>
    public class CreateUser
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string PersonName { get; set; }

        public string EmailAddress { get; set; }

        public string SocialSecurityNumber { get; set; }

    }
}
