namespace Velranex.Communication.Dtos.Request
{
    /// <summary>
    /// One external recipient: an e-mail address, a phone number or both.
    /// </summary>
    public class EmailAddressPhoneNumberPairRequest
    {
        public string RecipientEmailAddress { get; set; }
        public string RecipientPhoneNumber { get; set; }
    }
}
