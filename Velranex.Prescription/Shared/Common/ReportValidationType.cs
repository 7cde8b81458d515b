namespace Velranex.Prescription.Shared.Common
{
    /// <summary>
    /// The check NEAK runs on a submitted report: Formal (every line's data is there; errors
    /// return the report) or Content (the financing of every product; errors reject the lines).
    /// </summary>
    public enum ReportValidationType
    {
        Formal,
        Content
    }
}
