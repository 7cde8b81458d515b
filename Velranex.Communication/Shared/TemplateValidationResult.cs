namespace Velranex.Communication.Shared
{
    /// <summary>
    /// Outcome of the backend's check of one template text.
    /// </summary>
    public enum TemplateValidationResult
    {
        Valid,
        Warning,
        Error
    }
}
