namespace Velranex.Core.Implementations.Settings
{
    /// <summary>
    /// The "Validators" configuration section: named regular expressions the validators use, such
    /// as "PasswordPattern" and "SsnPattern".
    /// </summary>
    public class ValidatorsSettings
    {
        public Dictionary<string, string> CustomRegEx { get; set; }
    }
}
