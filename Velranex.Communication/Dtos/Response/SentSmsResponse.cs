using Velranex.Core.Dtos.General;

namespace Velranex.Communication.Dtos.Response
{
    /// <summary>
    /// The SMS as sent to one number, with its outcome.
    /// </summary>
    public class SentSmsResponse
    {
        public string Text { get; set; }
        public string PhoneNumber { get; set; }
        public BackendResultResponse Result { get; set; }
    }
}
