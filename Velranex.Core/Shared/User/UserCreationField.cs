namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// Data fields a user creation package can ask for at registration.
    /// </summary>
    public enum UserCreationField
    {
        Name,
        UserName,
        PartnerSystemIdentifier,
        HomeAddress,
        Address,
        PhoneNumber,
        Email,
        BirthDate,
        StudentIdCardNumber,
        StudentIdValidBy,
        SocialSecurityNumber
    }
}
