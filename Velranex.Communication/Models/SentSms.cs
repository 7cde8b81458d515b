/*
 * Records one sent SMS and its result. Text starts empty, while PhoneNumber starts null.
 */
using Velranex.Core.Models.General;

namespace Velranex.Communication.Models
{
    public class SentSms
    {
        public string Text { get; set; } = string.Empty;
        public string PhoneNumber { get; set; }
        public BackendResult Result { get; set; }
    }
}
