namespace Velranex.Core.Models.Authentication
{
    /// <summary>
    /// The token the backend issues at sign-in.
    /// </summary>
    public class LoginToken
    {
        public string Value { get; set; } = string.Empty;

        public DateTimeOffset IssuedAt { get; set; }

        public DateTimeOffset ValidBy { get; set; }

        public TimeSpan MaxValidity { get; set; }

        public bool IsValid() => !string.IsNullOrEmpty(Value) && ValidBy > DateTimeOffset.Now;
    }
}
