using Velranex.Communication.Shared;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Communication.Models
{
    /// <summary>
    /// Header for one send operation; its parts hold the per-recipient results.
    /// </summary>
    public class SentNotification : EntityBase
    {
        public int SenderId { get; set; }
        public Velranex.Core.Models.User.UserBaseData Sender { get; set; } 
        // if owner is null the entry can be invisible for the sender
        public Velranex.Core.Models.User.UserBaseData Owner { get; set; }
        // notification can be send without a template
        public int? TemplateId { get; set; }
        public bool TrackingRequired { get; set; }
        /// <summary>
        /// SentSuccessful and SentUnsuccessful count outcomes out of SentCount.
        /// </summary>
        public int SentCount { get; set; }
        public int SentSuccessful { get; set; }
        public int SentUnsuccessful { get; set; }
        /// <summary>
        /// Nullable, so a missing count can be told apart from zero.
        /// </summary>
        public int? Seen { get; set; } // how many times was notification seen
        public int? Unseen { get; set; } // how many times was notification unseen
        public NotificationTargetType NotificationTargetType { get; set; }

        /// <summary>
        /// Query keys for looking up sent notifications by recipient id, e-mail or phone.
        /// </summary>
        public const string GET_QUERY_RECIPIENT_ID = "RecipientId";
        public const string GET_QUERY_EMAIL = "Email";
        public const string GET_QUERY_PHONE = "Phone";
    }
}
