using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;
using Velranex.Tag.Shared;

namespace Velranex.Tag.Dtos.Response
{
    /// <summary>
    /// A tag as the backend sends it.
    /// </summary>
    public class TagResponse : ResponseBase
    {
        public LocalizedString? Name { get; set; }
        public TagType Type { get; set; }
        public string? ColorCode { get; set; }
    }
}
