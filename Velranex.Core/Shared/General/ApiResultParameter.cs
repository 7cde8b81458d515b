namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Keys of the parameters a backend result carries to explain itself.
    /// </summary>
    public enum ApiResultParameter
    {
        ErrorMessageKey,
        PropertyName,
        EntityType,
        EntityId
    }
}
