namespace Velranex.Communication.Models.Language
{
    /// <summary>
    /// Column, filter and statistics texts of the sent notification list; defaults are the
    /// property names.
    /// </summary>
    public class SentNotificationList
    {
        public string Identifier { get; set; } = nameof(Identifier);
        public string Sender { get; set; } = nameof(Sender);
        public string Timestamp { get; set; } = nameof(Timestamp);
        public string NotificationTargetType { get; set; } = nameof(NotificationTargetType);
        public string Pieces { get; set; } = nameof(Pieces);
        public string Statistics { get; set; } = nameof(Statistics);
        public string SuccessCount { get; set; } = nameof(SuccessCount);
        public string UnSuccessCount { get; set; } = nameof(UnSuccessCount);
        public string SeenCount { get; set; } = nameof(SeenCount);
        public string OpeningRate { get; set; } = nameof(OpeningRate);
        public string RecipientUser { get; set; } = nameof(RecipientUser);
        public string RecipientEmail { get; set; } = nameof(RecipientEmail);
        public string RecipientPhone { get; set; } = nameof(RecipientPhone);
    }
}
