namespace Velranex.Communication.Models.Language
{
    /// <summary>
    /// Column, filter and statistics texts of the sent notification list; defaults are the
    /// property names, followed by the values for the texts that take some.
    /// </summary>
    public class SentNotificationList
    {
        public string Identifier { get; set; } = nameof(Identifier);
        public string Sender { get; set; } = nameof(Sender);
        public string Timestamp { get; set; } = nameof(Timestamp);
        public string NotificationTargetType { get; set; } = nameof(NotificationTargetType);
        public string Pieces { get; set; } = nameof(Pieces);
        public string Statistics { get; set; } = nameof(Statistics);
        public string SuccessCount { get; set; } = nameof(SuccessCount) + ": {0}";
        public string UnSuccessCount { get; set; } = nameof(UnSuccessCount) + ": {0}";
        public string SeenCount { get; set; } = nameof(SeenCount) + ": {0}/{1}";
        public string OpeningRate { get; set; } = nameof(OpeningRate) + ": {0}%";
        public string RecipientUser { get; set; } = nameof(RecipientUser);
        public string RecipientEmail { get; set; } = nameof(RecipientEmail);
        public string RecipientPhone { get; set; } = nameof(RecipientPhone);
    }
}
