using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Factoring
{
    /// <summary>
    /// A user of the factoring partner system; its type name is the entity type the backend
    /// reports.
    /// </summary>
    public class FpUser : EntityBase
    {
    }
}
