namespace Velranex.Communication.Shared
{
    /// <summary>
    /// One finding of a template check: its text and where in the template text it is.
    /// </summary>
    public class TemplateValidationMessage
    {
        public string Message { get; set; }
        public int? Line { get; set; }
        public int? Column { get; set; }
    }
}
