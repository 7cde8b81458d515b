namespace Velranex.Core.Shared.Eeszt
{
    /// <summary>
    /// Outcome of a call to the national e-health service (EESZT).
    /// </summary>
    public enum EesztOperationResult
    {
        Success,
        Present,
        NotPresent,
        Error
    }
}
