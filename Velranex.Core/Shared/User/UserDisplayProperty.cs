namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// A user base data field a list or card may show. The screens name some fields differently,
    /// so those names are aliases with the same value (Id = EntryId, Name = PersonName,
    /// Code = Ssn, ContactEmail = Email, ContactPhone = Phone).
    /// </summary>
    public enum UserDisplayProperty
    {
        EntryId,
        Id = EntryId,
        Username,
        PersonName,
        Name = PersonName,
        Ssn,
        Code = Ssn,
        DateOfBirth,
        Email,
        ContactEmail = Email,
        Phone,
        ContactPhone = Phone,
        PartnerSystemIdentifier
    }
}
