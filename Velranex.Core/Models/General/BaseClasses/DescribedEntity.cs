using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.General.BaseClasses
{
    /// <summary>
    /// A stored model with a localized name and description.
    /// </summary>
    public class DescribedEntity : NamedEntity
    {
        public LocalizedString Description { get; set; }
    }
}
