using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.General;
using Velranex.Tag.Shared;

namespace Velranex.Tag.Models
{
    /// <summary>
    /// A tag that can be put on users and relationships: a name per language and a colour
    /// (a CSS colour code).
    /// </summary>
    public class Tag : EntityBase
    {
        public LocalizedString Name { get; set; } = new();

        public TagType Type { get; set; }

        public string ColorCode { get; set; }
    }
}
