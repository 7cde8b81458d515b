namespace Velranex.Core.Models.General
{
    /// <summary>
    /// The values a PATCH request replaces, by property name.
    /// </summary>
    public class PatchData : Dictionary<string, object>
    {
    }
}
