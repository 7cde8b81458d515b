using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.General.BaseClasses
{
    /// <summary>
    /// A stored model with a localized name.
    /// </summary>
    public class NamedEntity : EntityBase
    {
        public LocalizedString Name { get; set; }
    }
}
