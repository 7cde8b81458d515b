namespace Velranex.Core.Models.Eeszt
{
    /// <summary>
    /// The EESZT session the backend opened for the user after an eSzig card sign-in.
    /// </summary>
    public class EesztUserToken
    {
        public string EesztUserId { get; set; }

        public string OrganizationNickname { get; set; }

        public DateTimeOffset ValidBy { get; set; }
    }
}
