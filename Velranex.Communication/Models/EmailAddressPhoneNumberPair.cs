namespace Velranex.Communication.Models
{
    /// <summary>
    /// usage example
    /// {
    ///   "RecipientAddressData": [
    ///     {
    ///       "recipientEmailAddress": "",
    ///       "recipientPhoneNumber": ""
    ///     }
    ///   ],
    ///   "preferredLanguage": "en",
    ///   "templateId": 1,
    ///   "emailAttachments": [
    ///     {
    ///       "mimeType": null,
    ///       "fileName": "",
    ///       "data": "string"
    ///     }
    ///   ],
    ///   "manualParameters": {
    ///     "property1": null,
    ///     "property2": null
    ///   },
    ///   "trackingRequired": true
    /// }
    /// </summary>
    public class EmailAddressPhoneNumberPair
    {
        /// <summary>
        /// Optional field for overriding recipient email address. 
        /// </summary>
        public string RecipientEmailAddress { get; set; }
        /// <summary>
        /// Optional field for overriding recipient phone number. 
        /// </summary>
        public string RecipientPhoneNumber { get; set; }
    }
}
