namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Contact details of a person or an institution; the address is optional.
    /// </summary>
    public class Contact
    {
        public string? Email { get; set; }

        public string? Phone { get; set; }

        public string? Website { get; set; }

        public string? OpeningHours { get; set; }

        public Address? Address { get; set; }
    }
}
