namespace Velranex.Core.Models.General.BaseClasses
{
    /// <summary>
    /// Root of models the backend computes rather than stores; they have no identity.
    /// </summary>
    public class ComputedModel
    {
    }
}
